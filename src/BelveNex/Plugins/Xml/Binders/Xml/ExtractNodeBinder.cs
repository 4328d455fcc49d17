/*
 * The inherited document settings plus an XPath and a result dataset name.
 */
using BelveNex.Plugins.Xml.Binders.Common;

namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class ExtractNodeBinder : SessionControlBinder {
    public string RXPath { get; set; }
    public string RResultDatset { get; set; }
  }
}
