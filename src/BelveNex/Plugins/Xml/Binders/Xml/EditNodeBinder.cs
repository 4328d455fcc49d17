/*
 * Settings of an EditNode step; the step's attribute must be spelled editMode, lower-case, to
 * reach its property.
 */
using BelveNex.Plugins.Xml.Activities;

namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class EditNodeBinder {
    public string SessionName { get; set; }
    public string RXPath { get; set; }
    public string AttrName { get; set; }
    public string RNewValue { get; set; }
    public bool bApplyToTextNode { get; set; }
    public EditMode editMode { get; set; }
  }
}
