/*
 * Turns what a checked XPath selects into a DataSet through XmlClient.GetNodeDataset, using the
 * binder's attribute name and dataset type. The result is stored in the dataset variable the
 * binder names.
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
using BelveNex.Plugins.Types;

namespace BelveNex.Plugins.Xml.Runtime.Activities.Xml {
  [ActivityRuntimeAttribute(Executes = typeof(NodeToDatasetActivity))]

  public class NodeToDatasetRuntime : XmlRuntime {
    protected override void ExecuteStep(ExecuteArgs args) {
      var Binder = args.Binder as NodeToDatasetBinder;
      var xpath = Binder.RXPath;

      XmlClient.CheckXPath(xpath);

      string resultDatasetVariable = Binder.RDataset;

      // The dataset type is passed to GetNodeDataset and also written to the log.
      var datasetType = Binder.datasetType;
      string attribute = Binder.AttrName;

      Progress = 30;
      Log(Resources.Plugins.Xml.R.ActivityRunningXmlNodeToDataset, resultDatasetVariable, datasetType, xpath);

      // The client is either the registered session or, with the BuiltIn provider, a document
      // built from the binder for this step only.
      XmlClient client = GetXmlClient(Binder);

      Progress = 60;

      DataSet resultDS = null;
      
      // Only non-BelveNex failures reach GetException, which always throws, so CreateDataset never
      // receives the initial null.
      try {
        resultDS = client.GetNodeDataset(xpath, attribute, datasetType);
      } catch (BelveNexException aex) {
        throw aex;
      } catch (Exception ex) {
        ErrorArgs errArgs = new ErrorArgs();
        GetException(ex, errArgs);
      }
      
      Progress = 80;

      CreateDataset(resultDatasetVariable, resultDS);

      Progress = 90;
    }
  }
}
