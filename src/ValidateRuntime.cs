/*
 * Validates a document against the binder's validation type and its expanded schema file paths. It
 * fails with XML_ERROR_VALIDATION_FAILED when Validate returns any text and logs a success message
 * otherwise.
 */
using System;
using System.Collections.Generic;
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
  [ActivityRuntimeAttribute(Executes = typeof(ValidateActivity))]
  public class ValidateRuntime : XmlRuntime {
    protected override void ExecuteStep(ExecuteArgs args) {
      var Binder = args.Binder as ValidateBinder;
      string SessionName = Binder.SessionName;

      ValidationMode type = Binder.ValidationType;

      // Only the FileName of each entry is used, and an empty collection passes an empty list.
      List<string> schemas = new List<string>();
      foreach (var pair in Binder.SchemaCollection) {
        schemas.Add(ExpandBelveNexString(pair.FileName));
      }

      Progress = 30;
      Log(Resources.Plugins.Xml.R.ActivityRunningXmlValidate, type);

      // Client creation sits inside the try, so its non-BelveNex failures are also reported as
      // XML_ERROR_FAILED.
      try {
        XmlClient smSession = GetXmlClient(Binder);

        Progress = 60;

        // A null or empty result means the document is valid. Any other string becomes the
        // argument of the error message.
        string err = smSession.Validate(type, schemas);
        if (!String.IsNullOrEmpty(err))
          throw new ActivityException(XmlErrors.XML_ERROR_VALIDATION_FAILED, Resources.Plugins.Xml.R.ErrorXmlValidationFailed_f, err);

        // This is reached only when validation produced no error text.
        Log(String.Format(Resources.Plugins.Xml.R.Valid, SessionName));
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
