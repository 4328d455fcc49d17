/*
 * The step's attribute must be spelled datasetType, lower-case; it takes ChildNodes or Attributes.
 */
using BelveNex.Plugins.Xml.Activities;
using BelveNex.Plugins.Xml.Binders.Common;

namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class NodeToDatasetBinder : SessionControlBinder {
    public string RXPath { get; set; }
    public string RDataset { get; set; }
    public DatasetType datasetType { get; set; }
    public string AttrName { get; set; }
  }
}
