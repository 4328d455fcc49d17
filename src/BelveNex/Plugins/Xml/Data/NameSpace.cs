namespace BelveNex.Plugins.Xml.Data {
  public class NameSpace {
    public string Prefix { get; set; }
    public string Uri { get; set; }
  }
}
