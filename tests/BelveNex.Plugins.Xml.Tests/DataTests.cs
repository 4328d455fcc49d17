/*
 * Tests the steps that move nodes between session s, other files and host datasets (Export,
 * Import, ExtractNode, DatasetToXml, NodeToDataset) and the error code each one fails with. Each
 * test opens a text as session s through Open and runs the steps through the base class's Run. It
 * then reads a file from the per-test folder or a table from host.Datasets, and Table flattens
 * that table to one string so it compares in a single assertion.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace BelveNex.Plugins.Xml.Tests {
  public class DataTests : TaskTest {
    /// <summary>
    /// The two people differ on purpose: only Ann has role and age, and only Bob has city, so the
    /// dataset tests show missing cells coming out empty.
    /// </summary>
    const string People = "<p><person id='1' role='dev'><name>Ann</name><age>30</age></person><person id='2'><name>Bob</name><city>Oslo</city></person></p>";

    [Fact]
    public void ExportWritesTheMatchedNodesUnderANewRoot() {
      // %d% expands to the per-test folder because Run stores that folder as variable d;
      // DisableFormatting keeps indentation in out.xml out of the comparison.
      Run(Open(People) + "<Export SessionName='s' RXPath='/p/person/name' RXmlDestination='%d%/out.xml' RExportRootNodeName='names'/>");
      Assert.Equal("<names><name>Ann</name><name>Bob</name></names>", XElement.Load(Path.Combine(Dir, "out.xml")).ToString(SaveOptions.DisableFormatting));
    }

    [Theory]
    [InlineData("XPath='/r/b' XPathFile='/c:c/c:i[2]'><NamespaceCollection Name='c' Value='urn:c'/></Import>", "<r><a /><b><i xmlns=\"urn:c\">2</i></b></r>")]
    [InlineData("/>", "<r><a /><b /><c xmlns=\"urn:c\"><i>1</i><i>2</i></c></r>")]
    public void ImportCopiesNodesOfAnotherFile(string settings, string expected) {
      Write("in.xml", "<c xmlns='urn:c'><i>1</i><i>2</i></c>");
      Assert.Equal(expected, After("<r><a/><b/></r>", "<Import SessionName='s' ExistingFile='%d%/in.xml' " + settings));
    }

    [Fact]
    public void ExtractedNodesTurnBackIntoXml() {
      var host = Run(Open(People) + "<ExtractNode SessionName='s' RXPath='/p/person/name' RResultDatset='names'/><DatasetToXml RDataset='names' RResultVariable='xml'/>");
      // ExtractNode gives one row per matched node, holding the node name, its text and its outer
      // XML.
      Assert.Equal("Name,Value,Xml|name,Ann,<name>Ann</name>|name,Bob,<name>Bob</name>", Table(host.Datasets["names"]));
      // DatasetToXml wraps the rows in BelveNexDataset, names each row element after the table and
      // escapes the markup in the Xml cell.
      Assert.Equal("<?xml version=\"1.0\" encoding=\"UTF-8\"?><BelveNexDataset><names><Name>name</Name><Value>Ann</Value><Xml>&lt;name&gt;Ann&lt;/name&gt;</Xml></names>"
        + "<names><Name>name</Name><Value>Bob</Value><Xml>&lt;name&gt;Bob&lt;/name&gt;</Xml></names></BelveNexDataset>", host.Variables["xml"]);
      // After the caption changes, the output must still use <Value>, so element names come from
      // column names. The same host is passed on, so the dataset survives into the second Run.
      host.Datasets["names"].Tables[0].Columns["Value"].Caption = "Text of the node";
      Assert.Contains("<Value>Ann</Value>", Run("<DatasetToXml RDataset='names' RResultVariable='xml'/>", host).Variables["xml"]);
    }

    [Theory]
    [InlineData("datasetType='ChildNodes'", "name,age,city|Ann,30,|Bob,,Oslo")]
    [InlineData("datasetType='Attributes'", "id,role|1,dev|2,")]
    [InlineData("datasetType='Attributes' AttrName='id'", "id|1|2")]
    public void NodeToDatasetMakesARowPerNode(string settings, string expected) {
      var host = Run(Open(People) + "<NodeToDataset SessionName='s' RXPath='/p/person' RDataset='people' " + settings + "/>");
      // There is one row per person. ChildNodes unites the child names of all nodes into columns,
      // while Attributes does the same for attributes, or keeps only the one named by AttrName.
      Assert.Equal(expected, Table(host.Datasets["people"]));
    }

    [Theory]
    [InlineData("<DatasetToXml RDataset='missing' RResultVariable='xml'/>", 6)]
    [InlineData("<Import SessionName='s' ExistingFile='%d%/missing.xml'/>", 5)]
    [InlineData("<Export SessionName='s' RXPath='/p' RXmlDestination='%d%/in.xml'/>", 3)]
    [InlineData("<ExtractNode SessionName='s' RXPath='/p/missing' RResultDatset='x'/>", 1)]
    public void DataStepsFailWithTheirErrorCode(string step, int code) {
      // in.xml exists before the steps run, so the Export case writes to a file that is already
      // there.
      Write("in.xml", "<p/>");
      Assert.Equal(code, Fails(Open(People) + step));
    }

    static string Table(DataSet dataset) {
      DataTable table = dataset.Tables[0];
      // The first part is the header of column names, then each row's cells follow. DBNull prints
      // as empty, so Bob's missing age gives "Bob,,Oslo".
      return string.Join("|", new[] { string.Join(",", table.Columns.Cast<DataColumn>()) }
        .Concat(table.Rows.Cast<DataRow>().Select(row => string.Join(",", row.ItemArray))));
    }
  }
}
