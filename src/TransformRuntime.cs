/*
 * Applies an XSLT file to the document from GetXmlClient and writes the result to the binder's
 * HTML file. Both files are checked before any client is obtained: the stylesheet must exist, and
 * the output must not exist unless overwrite is set. The three processing flags and the expanded
 * parameter pairs are passed straight to XmlClient.Transform.
 */
using System;
using System.IO;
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
  [ActivityRuntimeAttribute(Executes = typeof(TransformActivity))]
  public class TransformRuntime : XmlRuntime {
    protected override void ExecuteStep(ExecuteArgs args) {
      var Binder = args.Binder as TransformBinder;
      string xsltfile = Binder.RXsltFile;

      if (!File.Exists(xsltfile)) {
        throw new ActivityException(XmlErrors.XML_ERROR_FILE_NOT_EXIST, Resources.Plugins.Xml.R.ErrorFileNotExist_f, xsltfile);
      }

      // The document-function, script and DTD switches are forwarded unchanged, and Transform
      // decides how each is applied.
      bool bEnableDocumentFunction = Binder.bEnableDocumentFunction;
      bool bEnableScript = Binder.bEnableScript;
      bool bParseDtd = Binder.bParseDtd;

      string htmlfile = Binder.RHtmlFile;
      if (!Binder.bOverwrite && File.Exists(htmlfile)) {
        throw new ActivityException(XmlErrors.XML_ERROR_FILE_ALREADY_EXIST, Resources.Plugins.Xml.R.ErrorFileAlreadyExist_f, htmlfile);
      }

      // Names and values are expanded, and a repeated name collects its values comma-joined, as
      // NameValueCollection.Add does.
      NameValueCollection customxsl = new NameValueCollection();
      foreach (var pair in Binder.XsltCollection) {
        customxsl.Add(ExpandBelveNexString(pair.Name), ExpandBelveNexString(pair.Value));
      }

      Progress = 30;
      Log(Resources.Plugins.Xml.R.ActivityRunningXmlTransform, htmlfile, xsltfile);

      // With the BuiltIn provider this builds a new document for this step. Otherwise it fetches
      // the registered session.
      XmlClient client = GetXmlClient(Binder);

      Progress = 60;

      try {
        client.Transform(xsltfile, htmlfile, bEnableDocumentFunction, bEnableScript, bParseDtd, customxsl);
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
