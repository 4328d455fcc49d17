/*
 * Extracts what a checked XPath selects into a DataSet and stores it under the dataset variable
 * named by the binder. The client comes from GetXmlClient, so it is either a registered session or
 * a document built just for this step.
 */
using System;
using BelveNex.Plugins.Types;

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
  [ActivityRuntimeAttribute(Executes = typeof(ExtractNodeActivity))]

  public class ExtractNodeRuntime : XmlRuntime {
    protected override void ExecuteStep(ExecuteArgs args) {
      var Binder = args.Binder as ExtractNodeBinder;
      var xpath = Binder.RXPath;

      XmlClient.CheckXPath(xpath);

      // The variable name is read before extraction so it can appear in the log.
      string resultDatasetVariable = Binder.RResultDatset;

      Progress = 30;
      Log(Resources.Plugins.Xml.R.ActivityRunningXmlExtractNode, xpath, resultDatasetVariable);

      // With the BuiltIn provider this is a new client built from the binder's own source
      // settings, and it is not registered as a session.
      XmlClient client = GetXmlClient(Binder);

      Progress = 60;

      DataSet resultDS = null;
      // BelveNex exceptions pass through unchanged. Any other exception goes to GetException,
      // which always throws, so resultDS is only used after a successful extract.
      try {
        resultDS = client.ExtractNode(xpath);
      } catch (BelveNexException aex) {
        throw aex;
      } catch (Exception ex) {
        ErrorArgs errArgs = new ErrorArgs();
        GetException(ex, errArgs);
      }

      Progress = 80;

      // This runs only after a successful ExtractNode, so resultDS holds its result.
      CreateDataset(resultDatasetVariable, resultDS);

      Progress = 90;
    }
  }
}
