/*
 * One schema file name, added by a SchemaCollection child element of a Validate step.
 */
namespace BelveNex.Plugins.Xml.Data {
  public class SchemaData {
    public string FileName { get; set; }
  }
}
