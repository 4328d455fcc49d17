/*
 * One name and value pair; a step's child element sets both from its attributes.
 */
namespace BelveNex.Plugins.Xml.Data {
  public class NameValueData {
    public string Name { get; set; }
    public string Value { get; set; }
  }
}
