/*
 * Runs the create-node activity. It checks the XPath, then copies the binder's node name, value,
 * existence and insert modes, namespace defaults and specified-node settings into a
 * CreateNodeConstruct. Attribute and namespace pairs are expanded into it, and the construct is
 * handed to the XmlClient registered under the binder's session name. Progress moves through 30,
 * 60 and 90, and a failing CreateNode stops the step before 90.
 */
using System;
using System.Collections.Specialized;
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
  [ActivityRuntimeAttribute(Executes = typeof(CreateNodeActivity))]
  public class CreateNodeRuntime : XmlRuntime {
    protected override void ExecuteStep(ExecuteArgs args) {
      CreateNodeConstruct construct = new CreateNodeConstruct();

      var Binder = args.Binder as CreateNodeBinder;
      string SessionName = Binder.SessionName;

      // The XPath is checked first, before the construct is filled or the session is fetched.
      XmlClient.CheckXPath(Binder.RXPath);
      
      construct.XPath = Binder.RXPath;
      construct.NodeName = Binder.RNewNode;
      construct.NodeValue = Binder.NewValue;

      construct.ExistMode = Binder.NodeExist;
      construct.DefaultNameSpace = Binder.DefaultNS;
      construct.DefaultNameSpacePrefix = Binder.DefaultNSPrefix;
      construct.InsertMode = Binder.InsertAt;
      construct.SpecifiedNodeName = Binder.SpecifiedNode;
      construct.NotExistMode = Binder.SpecifiedNodeNotExist;

      // Each run starts from a fresh collection, so pairs from an earlier run never carry over.
      construct.Attributes = new NameValueCollection();
      // Names and values are expanded with ExpandBelveNexString. A repeated attribute name is kept
      // once, with its values joined by a comma.
      foreach (var attribute in Binder.AttributeCollection) {
        construct.Attributes.Add(ExpandBelveNexString(attribute.Name), ExpandBelveNexString(attribute.Value));
      }

      construct.NameSpace = new NameValueCollection();
      // Namespace pairs are expanded in the same way, and a repeated prefix collects its values
      // comma-joined, as NameValueCollection.Add does.
      foreach (var ns in Binder.NamespaceCollection) {
        construct.NameSpace.Add(ExpandBelveNexString(ns.Name), ExpandBelveNexString(ns.Value));
      }

      Progress = 30;

      Log(Resources.Plugins.Xml.R.ActivityRunningXmlCreateNode, construct.NodeName, construct.NodeValue, construct.XPath);

      // The as cast yields null when the object stored under this name is not an XmlClient.
      XmlClient smSession = GetSession(SessionName) as XmlClient;

      Progress = 60;

      // BelveNex exceptions keep their own error codes. Everything else becomes XML_ERROR_FAILED.
      try {
        smSession.CreateNode(construct);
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
