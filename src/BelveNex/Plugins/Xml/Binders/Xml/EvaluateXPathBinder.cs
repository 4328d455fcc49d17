/*
 * The inherited document settings plus an XPath and a result variable name.
 */
using BelveNex.Plugins.Xml.Binders.Common;

namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class EvaluateXPathBinder : SessionControlBinder {
    public string RXPath { get; set; }
    public string RResultVariable { get; set; }
  }
}
