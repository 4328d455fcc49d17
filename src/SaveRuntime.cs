/*
 * Writes the named session's XML either into a result variable or, through XmlClient.Save, to a
 * destination using the binder's save mode. File mode refuses an existing destination unless
 * overwrite is set, and that check runs before the session is fetched. In Variable mode the inner
 * XML can be HTML-decoded first, and the string is stored only when a result variable name is
 * present.
 */
using System;
using System.IO;
using BelveNex.Plugins;
using BelveNex.Plugins.Runtime;
using BelveNex.Plugins.Xml.Actions;
using BelveNex.Plugins.Xml.Client;
using BelveNex.Plugins.Xml.Data;
using BelveNex.Plugins.Xml.Binders.Xml;
using BelveNex.Plugins.Xml.Binders.Common;
using BelveNex.Plugins.Xml.Activities.Xml;
using R = BelveNex.Resources.Plugins.Xml.R;

namespace BelveNex.Plugins.Xml.Runtime.Activities.Xml {
  [ActivityRuntimeAttribute(Executes = typeof(SaveActivity))]
  public class SaveRuntime : XmlRuntime {
    protected override void ExecuteStep(ExecuteArgs args) {
      var Binder = args.Binder as SaveBinder;
      var SessionName = Binder.SessionName;

      SaveMode SaveMode = Binder.SaveMode;

      // The destination stays empty in every mode except File; those modes reach Save with an
      // empty destination.
      string XmlDestination = String.Empty;

      if (SaveMode == SaveMode.File) {
        XmlDestination = Binder.XmlDestination;
        if (!Binder.bOverwrite && File.Exists(XmlDestination)) {
          throw new ActivityException(XmlErrors.XML_ERROR_FILE_ALREADY_EXIST, Resources.Plugins.Xml.R.ErrorFileAlreadyExist_f, XmlDestination);
        }
      }

      bool decodeUnicode = Binder.bDecodeXml;
      string resultVariable;
      // Outside Variable mode the name stays empty, which the check after the try uses to skip
      // UpdateVariable.
      if (SaveMode == SaveMode.Variable) 
        resultVariable = Binder.RResultVariable;
      else
        resultVariable = String.Empty;

      Progress = 30;

      if (SaveMode == SaveMode.Variable)
        Log(Resources.Plugins.Xml.R.ActivityRunningXmlSaveVariable, SessionName, resultVariable);
      else
        Log(Resources.Plugins.Xml.R.ActivityRunningXmlSave, SessionName, SaveMode.ToString().ToLower(), XmlDestination);

      XmlClient smSession = GetSession(SessionName) as XmlClient;

      Progress = 60;

      string resultString = String.Empty;
      try {
        if (SaveMode == SaveMode.Variable) {

          // HtmlDecode turns entity references back into characters; for example, a&lt;b becomes
          // a<b.
          if (decodeUnicode)
            resultString = System.Web.HttpUtility.HtmlDecode(smSession.GetInnerXml()).Replace("'", "'");
          else
            resultString = smSession.GetInnerXml();
        } else
          smSession.Save(XmlDestination, SaveMode);
      } catch (BelveNexException aex) {
        throw aex;
      } catch (Exception ex) {
        ErrorArgs errArgs = new ErrorArgs();
        GetException(ex, errArgs);
      }

      Progress = 80;

      // This is true only in Variable mode with a non-empty name, so file saves never touch a
      // variable.
      if (!String.IsNullOrEmpty(resultVariable))
        UpdateVariable(resultVariable, resultString);

      Progress = 90;
    }
  }
}
