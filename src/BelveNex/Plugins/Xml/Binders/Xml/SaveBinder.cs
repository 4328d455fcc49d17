/*
 * SaveMode takes Original, File or Variable; bOverwrite and bDecodeXml are converted from "true"
 * or "false" by Convert.ChangeType.
 */
using BelveNex.Plugins.Xml.Data;

namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class SaveBinder {
    public string SessionName { get; set; }
    public SaveMode SaveMode { get; set; }
    public string XmlDestination { get; set; }
    public bool bOverwrite { get; set; }
    public bool bDecodeXml { get; set; }
    public string RResultVariable { get; set; }
  }
}
