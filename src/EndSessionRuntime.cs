/*
 * Ends the XmlClient registered under the binder's session name and then drops it from the
 * registered sessions.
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
using BelveNex.Plugins.Xml.Activities.Xml;

namespace BelveNex.Plugins.Xml.Runtime.Activities.Xml {
  [ActivityRuntimeAttribute(Executes = typeof(EndSessionActivity))]

  public class EndSessionRuntime : XmlRuntime {
    protected override void ExecuteStep(ExecuteArgs args) {
      var p = args.Parameters;
      var Binder = args.Binder as EndSessionBinder;
      var SessionName = Binder.SessionName;

      Progress = 30;

      Log(Resources.Plugins.Xml.R.ActivityRunningXmlEndSession, SessionName);

      // The cast yields null when the stored object is not an XmlClient.
      XmlClient smSession = GetSession(SessionName) as XmlClient;

      // A failing EndSession is rethrown by GetException as XML_ERROR_FAILED. RemoveSession is
      // then skipped and the name stays registered.
      try {
        smSession.EndSession();
      } catch (Exception e) {
        ErrorArgs errArgs = new ErrorArgs();
        GetException(e, errArgs);
      }
      RemoveSession(SessionName);

      Progress = 90;

    }
  }
}
