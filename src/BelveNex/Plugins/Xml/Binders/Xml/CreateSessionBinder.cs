/*
 * Settings of a CreateSession step. XmlDocFrom takes File, String or Text; the child elements
 * AttributeCollection and NamespaceCollection add NameValueData items to the lists, which start
 * empty rather than null.
 */
using System.Collections.Generic;
using BelveNex.Plugins.Xml.Activities;
using BelveNex.Plugins.Xml.Data;

namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class CreateSessionBinder {
    public string SessionName { get; set; }
    public XmlSource XmlDocFrom { get; set; }
    public string RFile { get; set; }
    public bool bOverwrite { get; set; }
    public string RootNodeName { get; set; }
    public string RootNodeValue { get; set; }
    public string DefaultNS { get; set; }
    public string DefaultNSPrefix { get; set; }
    public string RXmlText { get; set; }
    public List<NameValueData> AttributeCollection { get; set; } = new List<NameValueData>();
    public List<NameValueData> NamespaceCollection { get; set; } = new List<NameValueData>();
  }
}
