/*
 * Two names set from a DatasetToXml step's attributes.
 */
namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class DatasetToXmlBinder {
    public string RDataset { get; set; }
    public string RResultVariable { get; set; }
  }
}
