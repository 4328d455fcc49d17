/*
 * Settings of a CreateNode step, filled by Program.Set through properties whose names must match
 * the step's attributes exactly. NodeExist, InsertAt and SpecifiedNodeNotExist take the enum names
 * Create/Overwrite/Skip, Last/First/Before/After and Last/First/Error.
 */
using System.Collections.Generic;
using BelveNex.Plugins.Xml.Activities;
using BelveNex.Plugins.Xml.Data;

namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class CreateNodeBinder {
    public string SessionName { get; set; }
    public string RXPath { get; set; }
    public string RNewNode { get; set; }
    public string NewValue { get; set; }
    public ExistMode NodeExist { get; set; }
    public string DefaultNS { get; set; }
    public string DefaultNSPrefix { get; set; }
    public InsertMode InsertAt { get; set; }
    public string SpecifiedNode { get; set; }
    public NotExistMode SpecifiedNodeNotExist { get; set; }
    /// <summary>
    /// Initialised so that Program.Run can Add child items without creating the list.
    /// </summary>
    public List<NameValueData> AttributeCollection { get; set; } = new List<NameValueData>();
    public List<NameValueData> NamespaceCollection { get; set; } = new List<NameValueData>();
  }
}
