/*
 * Tests the whole-document steps Transform, Validate, Sign and Verify. Passing cases are judged by
 * the output file or by lines added to host.Log. Failing cases are judged by the ActivityException
 * code: 4 for a document that does not validate and 8 for a signature that does not verify.
 */
using System;
using System.IO;
using Xunit;

namespace BelveNex.Plugins.Xml.Tests {
  public class DocumentTests : TaskTest {
    /// <summary>
    /// This folder next to the test binaries must hold signer.pfx, opened with the password secret,
    /// and the matching signer.cer for the key-pair cases.
    /// </summary>
    static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
    /// <summary>
    /// Root a must hold an int, so &lt;a&gt;1&lt;/a&gt; passes and &lt;a&gt;x&lt;/a&gt; fails.
    /// </summary>
    const string Xsd = "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='a' type='xs:int'/></xs:schema>";
    /// <summary>
    /// The internal subset requires a to contain exactly one empty b, so
    /// &lt;a&gt;&lt;b/&gt;&lt;/a&gt; passes and &lt;a&gt;&lt;c/&gt;&lt;/a&gt; fails.
    /// </summary>
    const string Dtd = "<!DOCTYPE a [<!ELEMENT a (b)><!ELEMENT b EMPTY>]>";

    [Fact]
    public void TransformWritesTheOutputWithAParameter() {
      Write("t.xsl", "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:output method='xml' omit-xml-declaration='yes'/>"
        + "<xsl:param name='p'/><xsl:template match='/'><out><xsl:value-of select='$p'/>-<xsl:value-of select='/a'/></out></xsl:template></xsl:stylesheet>");
      // The XsltCollection entry sets stylesheet parameter p, so the output is P, a hyphen, then
      // the value of /a. Trim lets surrounding whitespace in out.html pass.
      Run(Open("<a>1</a>") + "<Transform SessionName='s' RXsltFile='%d%/t.xsl' RHtmlFile='%d%/out.html'><XsltCollection Name='p' Value='P'/></Transform>");
      Assert.Equal("<out>P-1</out>", File.ReadAllText(Path.Combine(Dir, "out.html")).Trim());
    }

    [Fact]
    public void ValidateAcceptsValidDocuments() {
      Write("a.xsd", Xsd);
      // The second step needs no session: it validates a BuiltIn one-off document built from
      // escaped text, with the DTD declared inline.
      var host = Run(Open("<a>1</a>") + "<Validate SessionName='s'><SchemaCollection FileName='%d%/a.xsd'/></Validate>"
        + "<Validate Provider='BuiltIn' CreateSessionFrom='Text' XmlText='" + System.Security.SecurityElement.Escape(Dtd + "<a><b/></a>") + "' ValidationType='Dtd'/>");
      Assert.Equal(2, host.Log.FindAll(line => line.EndsWith("is valid.")).Count);
    }

    [Theory]
    [InlineData("<a>x</a>", "Schema")]
    [InlineData(Dtd + "<a><c/></a>", "Dtd")]
    public void ValidateRejectsInvalidDocuments(string xml, string mode) {
      Write("a.xsd", Xsd);
      // The Dtd case still lists a.xsd; code 4 is expected in either mode.
      Assert.Equal(4, Fails(Open(xml) + "<Validate SessionName='s' ValidationType='" + mode + "'><SchemaCollection FileName='%d%/a.xsd'/></Validate>"));
    }

    [Fact]
    public void SignedDocumentsVerify() {
      // Session s round-trips through a key container name. Session p is signed with the
      // private-key file and checked against the matching certificate.
      var host = Run(Open("<a>1</a>") + "<Sign SessionName='s' SignUsing='ContainerName' KeyContainerName='xml-plugin-tests'/>"
        + "<Verify SessionName='s' VerifyUsing='ContainerName' RKeyContainerName='xml-plugin-tests'/>"
        + "<CreateSession SessionName='p' XmlDocFrom='Text' RXmlText='&lt;a&gt;2&lt;/a&gt;'/>"
        + "<Sign SessionName='p' SignUsing='KeyPairFile' KeyPairFile='" + Data + "/signer.pfx' Password='secret'/>"
        + "<Verify SessionName='p' VerifyUsing='KeyPairFile' RPublicKeyFile='" + Data + "/signer.cer'/>");
      Assert.Equal(2, host.Log.FindAll(line => line == "The signature of the document is valid.").Count);
    }

    [Theory]
    [InlineData("<Sign SessionName='s' SignUsing='KeyPairFile' KeyPairFile='{0}/signer.pfx' Password='secret'/><EditNode SessionName='s' RXPath='/a' RNewValue='2' bApplyToTextNode='true'/>")]
    [InlineData("")]
    public void VerifyFailsForAChangedOrUnsignedDocument(string steps) {
      // In the first case the text of /a changes after signing, so the check must fail; the empty
      // case verifies a document that was never signed. string.Format fills {0} with the Data
      // folder and leaves the empty string empty.
      Assert.Equal(8, Fails(Open("<a>1</a>") + string.Format(steps, Data) + "<Verify SessionName='s' VerifyUsing='KeyPairFile' RPublicKeyFile='" + Data + "/signer.cer'/>"));
    }
  }
}
