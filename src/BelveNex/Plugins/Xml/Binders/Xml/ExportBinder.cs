/*
 * The inherited document settings plus the XPath, destination, overwrite flag and root element
 * name of an Export step.
 */
using BelveNex.Plugins.Xml.Binders.Common;

namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class ExportBinder : SessionControlBinder {
    public string RXPath { get; set; }
    public string RXmlDestination { get; set; }
    public bool bExportOverwrite { get; set; }
    public string RExportRootNodeName { get; set; }
  }
}
