/*
 * Verifies the signature of the document in the binder's XML session, using either a named key
 * container or a public key file. ExecuteStep chooses the key source from the binder's mode and
 * checks that the key file exists when one is used. It logs which source applies, then calls the
 * matching Verify overload. A false result is logged and turned into an activity error that names
 * the session.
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
    /// Runtime class of .Xml verify, used to adapt VerifyBinder class
    /// </summary>
    [ActivityRuntime(Executes = typeof(VerifyActivity))]
    public class VerifyRuntime : XmlRuntime
    {

        protected override void ExecuteStep(ExecuteArgs args)
        {
            VerifyBinder config = args.Binder as VerifyBinder;
            string sessionName = config.SessionName;
            SignVerifyMode verifyUsing = config.VerifyUsing;

            string keyContainerName;
            KeyContainerLevel level = config.KeyContainerLevel;
            // The container name is read only in container mode and is left empty otherwise. The
            // level is read in every mode but used only by the container overload.
            if (verifyUsing == SignVerifyMode.ContainerName)
            {
                keyContainerName = config.RKeyContainerName;
            }
            else
            {
                keyContainerName = string.Empty;
            }
            string keyFile = string.Empty;
            string password = string.Empty;

            //-------------------keyPair------------------

            if (verifyUsing == SignVerifyMode.KeyPairFile)
            {
                // The public key file must exist before the session is fetched, so a wrong path
                // fails early with its own error code.
                keyFile = config.RPublicKeyFile;
                if (!File.Exists(keyFile))
                {
                    throw new ActivityException(XmlErrors.InvalidPublicKeyFile, R.ErrorFileNotExist_f, keyFile);
                }
                // A blank password is kept as the empty string.
                if (!string.IsNullOrWhiteSpace(config.Password))
                    password = config.Password;
            }

            Progress = 30;
            if (verifyUsing == SignVerifyMode.ContainerName)
                Log(R.ActivityRunningXmlVerifyKeyContainer, keyContainerName);
            else
                Log(R.ActivityRunningXmlVerifyKeyPair, keyFile);


            XmlClient session = GetXmlClient(config);
            Progress = 60;
            try
            {
                bool isVerified = false;

                // Any mode other than ContainerName takes the key file overload. keyFile and
                // password are filled only in KeyPairFile mode and stay empty otherwise.
                if (verifyUsing == SignVerifyMode.ContainerName)
                    isVerified = session.Verify(keyContainerName, level);
                else
                    isVerified = session.Verify(keyFile, password);

                if (isVerified)
                {
                    Log(R.DocVerified);
                }
                else
                {
                    Log(R.DocNotVerified);
                    // This error is thrown inside the try, so it passes through the catch blocks
                    // below like any other failure.
                    throw new ActivityException(XmlErrors.VerifyFailed, R.ErrorXmlVerificationFailed_f, sessionName);
                }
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
