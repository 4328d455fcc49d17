/*
 * Evaluates an XPath expression against the binder's XML session and stores the result in a
 * variable. The expression is validated before the session is fetched, so a malformed XPath fails
 * before any session work.
 */
using System;
using BelveNex.Plugins.Runtime;
using BelveNex.Plugins.Runtime.Argument;
using BelveNex.Plugins.Xml.Binders.Xml;
using BelveNex.Plugins.Xml.Client;
using BelveNex.Plugins.Xml.Activities.Xml;
using BelveNex.Plugins;
using BelveNex.Resources.Plugins.Xml;

namespace BelveNex.Plugins.Xml.Runtime.Activities.Xml
{
    /// <summary>
    /// Runtime class of .Xml evaluateXPath, used to adapt EvaluateXPathBinder class
    /// </summary>
    [ActivityRuntime(Executes = typeof(EvaluateXPathActivity))]
    public class EvaluateXPathRuntime : XmlRuntime
    {
        protected override void ExecuteStep(ExecuteArgs args)
        {
            EvaluateXPathBinder config = args.Binder as EvaluateXPathBinder;
            string XPath = config.RXPath;
            XmlClient.CheckXPath(XPath);
            string resultVar = config.RResultVariable;
            Progress = 30;
            Log(R.ActivityRunningXmlEvaluateXPath, XPath, resultVar);
            XmlClient session = GetXmlClient(config);
            Progress = 60;
            string evaluateResult = string.Empty;
            try
            {
                // Any failure here goes to GetException. If that returns without throwing, the
                // result variable still receives the empty string set above.
                evaluateResult = session.EvaluateXPath(XPath);
            }
            catch (Exception e)
            {
                ErrorArgs arg = new ErrorArgs();
                GetException(e, arg);
            }
            Progress = 80;
            UpdateVariable(resultVar, evaluateResult);
            Progress = 90;
        }
    }
}
