/*
 * The inherited document settings plus the stylesheet, output file and flags of a Transform step;
 * XsltCollection child elements add name/value pairs, and the three b flags match the switches of
 * XmlClient.Transform.
 */
using System.Collections.Generic;
using BelveNex.Plugins.Xml.Data;
using BelveNex.Plugins.Xml.Binders.Common;

namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class TransformBinder : SessionControlBinder {
    public string RXsltFile { get; set; }
    public string RHtmlFile { get; set; }
    public bool bOverwrite { get; set; }
    public bool bEnableDocumentFunction { get; set; }
    public bool bEnableScript { get; set; }
    public bool bParseDtd { get; set; }
    public List<NameValueData> XsltCollection { get; set; } = new List<NameValueData>();
  }
}
