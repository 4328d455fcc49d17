using System.Collections.Generic;
using BelveNex.Plugins.Xml.Activities;
using BelveNex.Plugins.Xml.Data;

namespace BelveNex.Plugins.Xml.Binders.Common {
  /// <summary>
  /// The document a step works on: the named session, or with Provider.BuiltIn a one-off document
  /// built from these source settings.
  /// </summary>
  public class SessionControlBinder {
    public Provider Provider { get; set; }
    public string SessionName { get; set; }
    public XmlSource CreateSessionFrom { get; set; }
    public string File { get; set; }
    public bool bCtrlOverwrite { get; set; }
    public string RootNodeName { get; set; }
    public string RootNodeValue { get; set; }
    public string DefaultNS { get; set; }
    public string DefaultNSPrefix { get; set; }
    public string XmlText { get; set; }
    public List<NameValueData> AttributeCollection { get; set; } = new List<NameValueData>();
    public List<NameValueData> NamespaceCollection { get; set; } = new List<NameValueData>();
  }
}
