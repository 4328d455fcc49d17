/*
 * ValidationType takes Schema or Dtd; each SchemaCollection child element adds a SchemaData from
 * its FileName attribute.
 */
using System.Collections.Generic;
using BelveNex.Plugins.Xml.Activities;
using BelveNex.Plugins.Xml.Data;
using BelveNex.Plugins.Xml.Binders.Common;

namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class ValidateBinder : SessionControlBinder {
    public ValidationMode ValidationType { get; set; }
    public List<SchemaData> SchemaCollection { get; set; } = new List<SchemaData>();
  }
}
