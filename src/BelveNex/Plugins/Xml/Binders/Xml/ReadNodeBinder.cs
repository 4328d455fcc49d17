/*
 * The inherited document settings plus an XPath, an attribute name and a result variable name.
 */
using BelveNex.Plugins.Xml.Binders.Common;

namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class ReadNodeBinder : SessionControlBinder {
    public string RXPath { get; set; }
    public string AttrName { get; set; }
    public string RResultVariable { get; set; }
  }
}
