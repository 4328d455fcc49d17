/*
 * Signs the document through a client from GetXmlClient, using either a named key container or a
 * key pair file, as chosen by the binder's SignUsing mode. The container name is kept only in
 * ContainerName mode. In every other mode the key pair file must exist and a password is passed
 * only if it is not blank. The same mode test later picks which Sign overload is called.
 */
using System;
using System.IO;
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
  [ActivityRuntimeAttribute(Executes = typeof(SignActivity))]
  public class SignRuntime : XmlRuntime {
    protected override void ExecuteStep(ExecuteArgs args) {
      var Binder = args.Binder as SignBinder;

      var signUsing = Binder.SignUsing;

      string KeyContainerName;
      // The container level is read in every mode but is used only by the container overload.
      var KeyContainerLevel = Binder.KeyContainerLevel;
      if (signUsing == SignVerifyMode.ContainerName)
        KeyContainerName = Binder.KeyContainerName;
      else
        KeyContainerName = string.Empty;

      // Both values stay empty unless the mode is KeyPairFile.
      string KeyPair = string.Empty;
      string Password = string.Empty;
      if (signUsing == SignVerifyMode.KeyPairFile) {
        KeyPair = Binder.KeyPairFile;
        if (!File.Exists(KeyPair)) {
          throw new ActivityException(XmlErrors.XML_ERROR_FILE_NOT_EXIST, Resources.Plugins.Xml.R.ErrorFileNotExist_f, KeyPair);
        }

        // A blank password stays empty; for example, a value of three spaces is passed as an empty
        // string.
        if (!string.IsNullOrWhiteSpace(Binder.Password)) {
          Password = Binder.Password;
        }
      }

      Progress = 30;
      if (signUsing == SignVerifyMode.ContainerName)
        Log(Resources.Plugins.Xml.R.ActivityRunningXmlSignKeyContainer, KeyContainerName);
      else
        Log(Resources.Plugins.Xml.R.ActivityRunningXmlSignKeyPair, KeyPair);

      XmlClient client = GetXmlClient(Binder);

      Progress = 60;

      try {
        // ContainerName mode calls Sign with the container name and level. Any other mode calls
        // Sign with the key pair path and password.
        if (signUsing == SignVerifyMode.ContainerName)
          client.Sign(KeyContainerName, KeyContainerLevel);
        else
          client.Sign(KeyPair, Password);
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
