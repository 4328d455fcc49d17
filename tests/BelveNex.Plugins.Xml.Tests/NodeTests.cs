/*
 * Tests the node-level steps CreateNode, EditNode, DeleteNode, ReadNode and EvaluateXPath on small
 * documents opened as session s. Edits are compared on the serialized document that After saves to
 * variable xml, and reads on the host variables they fill. Steps that find nothing to work on must
 * fail with code 1. Prefix r works in the XPaths because Open binds it to urn:r.
 */
using System.Linq;
using Xunit;

namespace BelveNex.Plugins.Xml.Tests {
  public class NodeTests : TaskTest {
    [Theory]
    [InlineData("RXPath='/r:r' RNewNode='n' NewValue='v'><AttributeCollection Name='k' Value='1'/></CreateNode>", "<r xmlns=\"urn:r\"><a /><c /><n k=\"1\">v</n></r>")]
    [InlineData("RXPath='/r:r' RNewNode='n' DefaultNS='urn:o' DefaultNSPrefix='o'/>", "<r xmlns=\"urn:r\"><a /><c /><o:n xmlns:o=\"urn:o\" /></r>")]
    [InlineData("RXPath='/r:r' RNewNode='n' InsertAt='First'/>", "<r xmlns=\"urn:r\"><n /><a /><c /></r>")]
    [InlineData("RXPath='/r:r' RNewNode='n' InsertAt='Before' SpecifiedNode='c'/>", "<r xmlns=\"urn:r\"><a /><n /><c /></r>")]
    [InlineData("RXPath='/r:r' RNewNode='n' InsertAt='After' SpecifiedNode='a'/>", "<r xmlns=\"urn:r\"><a /><n /><c /></r>")]
    [InlineData("RXPath='/r:r' RNewNode='n' InsertAt='After' SpecifiedNode='x' SpecifiedNodeNotExist='First'/>", "<r xmlns=\"urn:r\"><n /><a /><c /></r>")]
    [InlineData("RXPath='/r:r' RNewNode='a' NewValue='v'/>", "<r xmlns=\"urn:r\"><a /><c /><a>v</a></r>")]
    [InlineData("RXPath='/r:r' RNewNode='a' NewValue='v' NodeExist='Overwrite'/>", "<r xmlns=\"urn:r\"><a>v</a><c /></r>")]
    [InlineData("RXPath='/r:r' RNewNode='a' NewValue='v' NodeExist='Skip'/>", "<r xmlns=\"urn:r\"><a /><c /></r>")]
    public void CreateNodePlacesTheNewElement(string settings, string expected) {
      Assert.Equal(expected, After("<r xmlns='urn:r'><a/><c/></r>", "<CreateNode SessionName='s' " + settings));
    }

    [Theory]
    [InlineData("RXPath='/r/a' AttrName='n' RNewValue='2'", "<r><a n=\"2\">x<b /></a></r>")]
    [InlineData("RXPath='/r/a' AttrName='m' RNewValue='2' editMode='Append'", "<r><a n=\"1\" m=\"2\">x<b /></a></r>")]
    [InlineData("RXPath='/r/a' RNewValue='y' bApplyToTextNode='true' editMode='Append'", "<r><a n=\"1\">xy<b /></a></r>")]
    [InlineData("RXPath='/r/a' RNewValue='&lt;c/&gt;'", "<r><a n=\"1\"><c /></a></r>")]
    [InlineData("RXPath='/r/a' RNewValue='&lt;c/&gt;' editMode='Append'", "<r><a n=\"1\">x<b /><c /></a></r>")]
    public void EditNodeChangesAttributeTextOrMarkup(string settings, string expected) {
      Assert.Equal(expected, After("<r><a n='1'>x<b/></a></r>", "<EditNode SessionName='s' " + settings + "/>"));
    }

    [Theory]
    [InlineData("RXPath='/r/a/b'", "<r><a n=\"1\">x</a></r>")]
    [InlineData("RXPath='/r/a' AttrName='n'", "<r><a>x<b /></a></r>")]
    [InlineData("RXPath='/r/a/@n'", "<r><a>x<b /></a></r>")]
    public void DeleteNodeRemovesNodesOrAttributes(string settings, string expected) {
      Assert.Equal(expected, After("<r><a n='1'>x<b/></a></r>", "<DeleteNode SessionName='s' " + settings + "/>"));
    }

    [Fact]
    public void ReadNodeAndEvaluateXPathFillVariables() {
      // Both ReadNode steps match two a elements and read only the first, giving text x and
      // attribute value 1.
      var host = Run(Open("<r xmlns='urn:r'><a n='1'>x</a><a>2.5</a></r>")
        + "<ReadNode SessionName='s' RXPath='/r:r/r:a' RResultVariable='text'/>"
        + "<ReadNode SessionName='s' RXPath='/r:r/r:a' AttrName='n' RResultVariable='attr'/>"
        + "<ReadNode Provider='BuiltIn' CreateSessionFrom='Text' XmlText='&lt;o&gt;one-off&lt;/o&gt;' RXPath='/o' RResultVariable='oneoff'/>"
        + "<EvaluateXPath SessionName='s' RXPath='count(//r:a)' RResultVariable='count'/>"
        + "<EvaluateXPath SessionName='s' RXPath='number(/r:r/r:a[2])' RResultVariable='number'/>"
        + "<EvaluateXPath SessionName='s' RXPath='count(//r:a) &gt; 1' RResultVariable='bool'/>"
        + "<EvaluateXPath SessionName='s' RXPath='concat(//r:a, \"!\")' RResultVariable='string'/>"
        + "<EvaluateXPath SessionName='s' RXPath='//r:a/@n' RResultVariable='nodes'/>");
      // Every result becomes text. count gives 2 with no decimals and the boolean comes out
      // lowercase. concat and the node-set both take the string value of the first node in
      // document order, giving x! and 1.
      Assert.Equal(new[] { "x", "1", "one-off", "2", "2.5", "true", "x!", "1" },
        new[] { "text", "attr", "oneoff", "count", "number", "bool", "string", "nodes" }.Select(name => host.Variables[name]));
    }

    [Theory]
    [InlineData("<ReadNode SessionName='s' RXPath='/r/missing' RResultVariable='v'/>")]
    [InlineData("<ReadNode SessionName='s' RXPath='/r/a' AttrName='missing' RResultVariable='v'/>")]
    [InlineData("<CreateNode SessionName='s' RXPath='/r' RNewNode='n' InsertAt='Before' SpecifiedNode='x' SpecifiedNodeNotExist='Error'/>")]
    public void NodeStepsWithNothingToWorkOnFail(string step) {
      // Each case must fail with code 1: there is no node at the XPath, no attribute of that name,
      // or no sibling x while SpecifiedNodeNotExist is Error.
      Assert.Equal(1, Fails(Open("<r><a/></r>") + step));
    }
  }
}
