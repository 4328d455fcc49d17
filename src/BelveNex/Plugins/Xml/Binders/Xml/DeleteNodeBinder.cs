/*
 * Settings of a DeleteNode step, set from its attributes.
 */
namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class DeleteNodeBinder {
    public string SessionName { get; set; }
    public string RXPath { get; set; }
    public string AttrName { get; set; }
  }
}
