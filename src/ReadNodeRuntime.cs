/*
 * Reads a string from the node at a checked XPath, passing the binder's attribute name to
 * ReadNode, and writes it to the binder's result variable through UpdateVariable.
 */
using System;
using System.Reflection;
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
  [ActivityRuntimeAttribute(Executes = typeof(ReadNodeActivity))]
  public class ReadNodeRuntime : XmlRuntime {
    protected override void ExecuteStep(ExecuteArgs args) {
      var Binder = args.Binder as ReadNodeBinder;
      string xpath = Binder.RXPath;
      XmlClient.CheckXPath(xpath);

      string attribute = Binder.AttrName;
      string resultVariable = Binder.RResultVariable;

      Progress = 30;
      Log(Resources.Plugins.Xml.R.ActivityRunningXmlReadNode, xpath, resultVariable);

      // The client is either the registered session or, with the BuiltIn provider, a document
      // built from the binder for this step only.
      XmlClient client = GetXmlClient(Binder);

      Progress = 60;

      // The variable starts empty, but since GetException always throws, UpdateVariable only ever
      // receives a value that ReadNode returned.
      string resultstring = string.Empty;
      try {
        resultstring = client.ReadNode(xpath, attribute);
      } catch (BelveNexException aex) {
        throw aex;
      } catch (Exception ex) {
        ErrorArgs errArgs = new ErrorArgs();
        GetException(ex, errArgs);
      }

      Progress = 80;

      UpdateVariable(resultVariable, resultstring);

      Progress = 90;
    }
  }
}
