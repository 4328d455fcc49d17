using BelveNex.Plugins.Xml.Activities;

namespace BelveNex.Plugins.Xml.Constructs {
  /// <summary>
  /// A node to create under each node that XPath matches, with its namespace, attributes and
  /// placement.
  /// </summary>
  public class CreateNodeConstruct : XmlConstruct {
    public string XPath { get; set; }
    public string NodeName { get; set; }
    public string NodeValue { get; set; }
    public ExistMode ExistMode { get; set; }
    public InsertMode InsertMode { get; set; }
    public string SpecifiedNodeName { get; set; }
    public NotExistMode NotExistMode { get; set; }
  }
}
