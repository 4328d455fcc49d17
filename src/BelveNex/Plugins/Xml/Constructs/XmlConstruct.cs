using System.Collections.Specialized;
using BelveNex.Plugins.Xml.Activities;

namespace BelveNex.Plugins.Xml.Constructs {
  /// <summary>
  /// The settings of a session: where its document comes from and the namespace table (prefix to
  /// URI) that its XPaths resolve with.
  /// </summary>
  public class XmlConstruct {
    public XmlSource Source { get; set; }
    public string FileName { get; set; }
    public bool Overwrite { get; set; }
    public string Text { get; set; }
    public string RootNode { get; set; }
    public string RootNodeValue { get; set; }
    public string DefaultNameSpace { get; set; }
    public string DefaultNameSpacePrefix { get; set; }
    public NameValueCollection Attributes { get; set; }
    public NameValueCollection NameSpace { get; set; }
  }
}
