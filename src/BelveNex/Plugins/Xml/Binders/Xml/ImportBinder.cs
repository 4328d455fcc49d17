/*
 * Settings of an Import step; it does not inherit SessionControlBinder, and NamespaceCollection
 * takes NameValueData child items.
 */
using System.Collections.Generic;
using BelveNex.Plugins.Xml.Data;

namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class ImportBinder {
    public string SessionName { get; set; }
    public string XPath { get; set; }
    public string ExistingFile { get; set; }
    public string XPathFile { get; set; }
    public List<NameValueData> NamespaceCollection { get; set; } = new List<NameValueData>();
  }
}
