/*
 * Edits the node selected by a checked XPath in the named session. The binder's attribute name,
 * new value, apply-to-text-node flag and edit mode are read up front and passed to
 * XmlClient.EditNode in a single call, with progress reported at 30, 60 and 90.
 */
using System;
using BelveNex.Plugins;
using BelveNex.Plugins.Runtime;
using BelveNex.Plugins.Xml.Actions;
using BelveNex.Plugins.Xml.Client;
using BelveNex.Plugins.Xml.Constructs;
using BelveNex.Plugins.Xml.Data;
using BelveNex.Plugins.Xml.Binders.Xml;
using BelveNex.Plugins.Xml.Binders.Common;
using BelveNex.Plugins.Xml.Activities;
using BelveNex.Plugins.Xml.Activities.Xml;

namespace BelveNex.Plugins.Xml.Runtime.Activities.Xml {
  [ActivityRuntimeAttribute(Executes = typeof(EditNodeActivity))]
  public class EditNodeRuntime : XmlRuntime {
    protected override void ExecuteStep(ExecuteArgs args) {
      var Binder = args.Binder as EditNodeBinder;
      string SessionName = Binder.SessionName;

      string xpath = Binder.RXPath;

      XmlClient.CheckXPath(xpath);

      string attribute = Binder.AttrName;

      string newValue = Binder.RNewValue;
      bool textApplyTo = Binder.bApplyToTextNode;
      EditMode editMode = Binder.editMode;

      Progress = 30;
      // Only the XPath and new value are logged; the attribute, text flag and mode are not.
      Log(Resources.Plugins.Xml.R.ActivityRunningXmlEditNode, xpath, newValue);

      // The session must already be registered under this name, for example by the create-session
      // activity.
      XmlClient smSession = GetSession(SessionName) as XmlClient;

      Progress = 60;

      // BelveNex exceptions propagate unchanged so their error codes survive. Other exceptions
      // become XML_ERROR_FAILED.
      try {
        smSession.EditNode(xpath, attribute, newValue, textApplyTo, editMode);
      } catch (BelveNexException aex) {
        throw aex;
      } catch (Exception ex) {
        ErrorArgs errArgs = new ErrorArgs();
        GetException(ex, errArgs);
      }

      Progress = 90;
    }
  }
}
