/*
 * Declares the COM-visible runtime class of the XML plugin. It has a fixed GUID, an auto-dual
 * class interface and a PluginAttribute that ties it to XmlPlugin. An empty constructor is its
 * only member, so all of its behavior comes from AmRuntime.
 */
using System;
using System.Runtime.InteropServices;
using System.Resources;
using BelveNex.Plugins;
using BelveNex.Plugins.Runtime;
using BelveNex.Plugins.Xml.Actions;
using BelveNex.Plugins.Xml.Client;
using BelveNex.Plugins.Xml.Constructs;
using BelveNex.Plugins.Xml.Data;
using BelveNex.Plugins.Xml.Binders.Xml;
using BelveNex.Plugins.Xml.Binders.Common;
using BelveNex.Plugins.Xml.Activities.Xml;

namespace BelveNex.Plugins.Xml.Runtime {
  [Guid("290B6D80-9C6E-4827-9227-6D240DA6C5F8")]
  [ClassInterface(ClassInterfaceType.AutoDual)]
  [PluginAttribute(DefinedBy = typeof(XmlPlugin))]
  public class XmlPluginRuntime : AmRuntime {
    public XmlPluginRuntime() {
    }
  }
}
