/*
 * Imports nodes from an existing XML file into a named session, at an optional target XPath. The
 * inputs are validated first: the target XPath when it is not blank, the source file's existence,
 * and the source XPath when it is not empty. Namespace name and value pairs are expanded and
 * collected, then passed with the other inputs to the session's ImportNode.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using BelveNex.Plugins.Runtime;
using BelveNex.Plugins.Runtime.Argument;
using BelveNex.Plugins.Xml.Binders.Xml;
using BelveNex.Plugins.Xml.Client;
using BelveNex.Plugins.Xml.Data;
using BelveNex.Plugins.Xml.Actions;
using BelveNex.Plugins.Xml.Activities.Xml;
using BelveNex.Plugins;
using BelveNex.Resources.Plugins.Xml;

namespace BelveNex.Plugins.Xml.Runtime.Activities.Xml
{
    /// <summary>
    /// Runtime class of .Xml import, used to adapt ImportBinder class
    /// </summary>
    [ActivityRuntime(Executes = typeof(ImportActivity))]
    public class ImportRuntime : XmlRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            ImportBinder config = args.Binder as ImportBinder;

            string sessionName = config.SessionName;
            string XPath = config.XPath;
            // A blank target XPath skips validation but is still passed to ImportNode as given.
            if (!string.IsNullOrWhiteSpace(config.XPath))
            {
                XmlClient.CheckXPath(XPath);
            }

            string importFrom = config.ExistingFile;
            if (!File.Exists(importFrom))
            {
                throw new ActivityException(XmlErrors.FileToImportNotExist, R.ErrorFileNotExist_f, importFrom);
            }

            

            string importXPath = config.XPathFile;
            if(!string.IsNullOrEmpty(importXPath))
                XmlClient.CheckXPath(importXPath);

            // Both names and values go through ExpandBelveNexString before they are added.
            // NameValueCollection.Add keeps duplicate names under one key and joins their values
            // with commas when they are read.
            NameValueCollection nameSpaceCollection = new NameValueCollection();
            foreach (NameValueData nameSpaceData in config.NamespaceCollection)
            {
                nameSpaceCollection.Add(ExpandBelveNexString(nameSpaceData.Name), ExpandBelveNexString(nameSpaceData.Value));
            }

            Progress = 30;
            Log(R.ActivityRunningXmlImport, importFrom);
            // The session is looked up by name here rather than through GetXmlClient. The as cast
            // yields null if the named session is not an XmlClient.
            XmlClient session = GetSession(sessionName) as XmlClient;
            Progress = 60;
            try
            {
                session.ImportNode(XPath, importFrom, importXPath, nameSpaceCollection);
            }
            catch (BelveNexException exception)
            {
                throw exception;
            }
            catch (Exception e)
            {
                ErrorArgs arg = new ErrorArgs();
                GetException(e, arg);
            }
            Progress = 90;
        }
    }
}
