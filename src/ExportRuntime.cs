/*
 * Exports the nodes selected by an XPath from the binder's XML session to a file, under a
 * configured root node name. The XPath and the destination are checked before the session is
 * fetched, so bad input fails without touching the session.
 */
using System;
using System.IO;
using BelveNex.Plugins.Runtime;
using BelveNex.Plugins.Runtime.Argument;
using BelveNex.Plugins.Xml.Binders.Xml;
using BelveNex.Plugins.Xml.Client;
using BelveNex.Plugins.Xml.Actions;
using BelveNex.Plugins.Xml.Activities.Xml;
using BelveNex.Plugins;
using BelveNex.Resources.Plugins.Xml;

namespace BelveNex.Plugins.Xml.Runtime.Activities.Xml
{
    /// <summary>
    /// Runtime class of .Xml export, used to adapt ExportBinder class
    /// </summary>
    [ActivityRuntime(Executes = typeof(ExportActivity))]
    public class ExportRuntime : XmlRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            ExportBinder config = args.Binder as ExportBinder;
            string XPath = config.RXPath;
            XmlClient.CheckXPath(XPath);
            string exportTo = config.RXmlDestination;
            // With overwrite off, an existing destination file stops the step with an error. With
            // overwrite on, the path is passed to ExportNode unchanged.
            if (!config.bExportOverwrite && File.Exists(exportTo))
            {
                throw new ActivityException(XmlErrors.XML_ERROR_FILE_ALREADY_EXIST, R.ErrorFileAlreadyExist_f, exportTo);
            }

            string exportRootNodeName = config.RExportRootNodeName;
            Progress = 30;
            Log(R.ActivityRunningXmlExport, XPath, exportTo);
            XmlClient session = GetXmlClient(config);
            Progress = 60;
            try
            {
                session.ExportNode(XPath, exportTo, exportRootNodeName);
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
