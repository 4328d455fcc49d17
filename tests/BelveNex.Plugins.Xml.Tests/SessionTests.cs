/*
 * Tests sessions created from a new document, an existing file or text, saved in the Original,
 * File and Variable modes, and ended, plus the code that a failed create or save gives. Later
 * steps pass on the host from the first Run, which keeps session s alive between runs.
 */
using System.IO;
using System.Xml.Linq;
using Xunit;

namespace BelveNex.Plugins.Xml.Tests {
  public class SessionTests : TaskTest {
    /// <summary>
    /// String mode builds a new document at new.xml: root o:order in urn:o, with attribute id 7 and
    /// text open.
    /// </summary>
    const string NewFile = "<CreateSession SessionName='s' XmlDocFrom='String' RFile='%d%/new.xml' RootNodeName='order' RootNodeValue='open' DefaultNS='urn:o' DefaultNSPrefix='o'><AttributeCollection Name='id' Value='7'/></CreateSession>";

    [Fact]
    public void NewFileSessionIsWrittenSavedInOriginalAndVariableModeAndEnded() {
      var host = Run(NewFile);
      string document = "<o:order id=\"7\" xmlns:o=\"urn:o\">open</o:order>";
      // The file exists right after CreateSession. Deleting it lets the next Run show that Save in
      // Original mode writes it back.
      Assert.Contains(document, File.ReadAllText(Path.Combine(Dir, "new.xml")));
      File.Delete(Path.Combine(Dir, "new.xml"));
      Run("<Save SessionName='s' SaveMode='Original'/><Save SessionName='s' SaveMode='Variable' RResultVariable='xml'/><EndSession SessionName='s'/>", host);
      Assert.Contains(document, File.ReadAllText(Path.Combine(Dir, "new.xml")));
      // Variable mode puts the UTF-8 declaration in front of the document with no whitespace
      // between.
      Assert.Equal("<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + document, host.Variables["xml"]);
      // EndSession must leave no session in the host.
      Assert.Empty(host.Sessions);
    }

    [Fact]
    public void ExistingFileSessionSavesTheSameDocumentToAnotherFile() {
      Write("in.xml", "<a><b x='1'>t</b></a>");
      Run("<CreateSession SessionName='s' XmlDocFrom='File' RFile='%d%/in.xml'/><Save SessionName='s' SaveMode='File' XmlDestination='%d%/out.xml'/>");
      Assert.True(XNode.DeepEquals(XElement.Load(Path.Combine(Dir, "in.xml")), XElement.Load(Path.Combine(Dir, "out.xml"))));
    }

    [Fact]
    public void TextSessionSavesToAVariable() {
      // With no steps, a text session comes back as written and without an XML declaration, unlike
      // the new-file session saved to a variable above.
      Assert.Equal("<a><b /></a>", After("<a><b/></a>", ""));
    }

    [Theory]
    [InlineData(NewFile, 3)]
    [InlineData("<ReadNode Provider='BuiltIn' CreateSessionFrom='String' File='%d%/new.xml' RootNodeName='r' RXPath='/r' RResultVariable='v'/>", 3)]
    [InlineData("<CreateSession SessionName='s' XmlDocFrom='File' RFile='%d%/missing.xml'/>", 2)]
    [InlineData("<ReadNode Provider='BuiltIn' CreateSessionFrom='File' File='%d%/missing.xml' RXPath='/r' RResultVariable='v'/>", 2)]
    [InlineData("<CreateSession SessionName='s' XmlDocFrom='Text' RXmlText='&lt;a/&gt;'/><Save SessionName='s' SaveMode='Original'/>", 1)]
    [InlineData("<ReadNode SessionName='s' RXPath='' RResultVariable='v'/>", 1)]
    public void FailingStepsStopWithTheirErrorCode(string steps, int code) {
      // new.xml exists first, so both String cases meet an existing file and fail with 3, and a
      // missing input gives 2. Saving a text session in Original mode gives 1. So does the
      // ReadNode that runs with no session s and an empty XPath.
      Write("new.xml", "<r/>");
      Assert.Equal(code, Fails(steps));
    }
  }
}
