/*
 * Deletes what the checked XPath selects in the named XmlClient session, passing the binder's
 * attribute name to DeleteNode. It logs the XPath and reports progress at 30, 60 and 90.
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
  [ActivityRuntimeAttribute(Executes = typeof(DeleteNodeActivity))]
  public class DeleteNodeRuntime : XmlRuntime {
    protected override void ExecuteStep(ExecuteArgs args) {
      var Binder = args.Binder as DeleteNodeBinder;
      var SessionName = Binder.SessionName;

      string xpath = Binder.RXPath;

      XmlClient.CheckXPath(xpath);

      // The attribute name is passed unchanged to DeleteNode. How an empty name is handled is
      // decided there.
      string attrName = Binder.AttrName;

      Progress = 30;
      Log(Resources.Plugins.Xml.R.ActivityRunningXmlDeleteNode, xpath);

      // The session must already be registered under this name, for example by the create-session
      // activity.
      XmlClient smSession = GetSession(SessionName) as XmlClient;

      Progress = 60;

      // BelveNex exceptions keep their codes. Any other failure is rethrown by GetException as
      // XML_ERROR_FAILED.
      try {
        smSession.DeleteNode(xpath, attrName);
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
