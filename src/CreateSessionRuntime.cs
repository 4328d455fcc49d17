/*
 * Opens an XML session. It fills an XmlConstruct from the create-session binder for one of three
 * sources, builds an XmlClient from it and registers it under the binder's session name for later
 * activities. File mode requires the file to exist. String mode builds a new document with a root
 * node, namespace defaults and attributes, and refuses an existing file unless overwrite is set.
 * Any other source uses inline XML text. Namespace pairs are collected for every source.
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
  [ActivityRuntimeAttribute(Executes = typeof(CreateSessionActivity))]
  public class CreateSessionRuntime : XmlRuntime {
    protected override void ExecuteStep(ExecuteArgs args) {
      XmlConstruct session = new XmlConstruct();
      var binder = args.Binder as CreateSessionBinder;
      var SessionName = binder.SessionName;

      Progress = 30;

      XmlSource XmlDocFrom = binder.XmlDocFrom;
      session.Source = XmlDocFrom;

      // The existence and overwrite checks run here, before any client is built, so a bad path
      // fails without creating a session.
      if (XmlDocFrom == XmlSource.File) {
        session.FileName = binder.RFile;
        Log(Resources.Plugins.Xml.R.ActivityRunningXmlCreateSessionFile, Resources.Plugins.Xml.R.Existing, session.FileName, SessionName);
        if (!File.Exists(session.FileName)) {
          throw new ActivityException(XmlErrors.XML_ERROR_FILE_NOT_EXIST, Resources.Plugins.Xml.R.ErrorFileNotExist_f, session.FileName);
        }
      } else if (XmlDocFrom == XmlSource.String) {
        // In String mode RFile names the file the new document is for, which is why the existence
        // check below is inverted.
        session.FileName = binder.RFile;
        Log(Resources.Plugins.Xml.R.ActivityRunningXmlCreateSessionFile, Resources.Plugins.Xml.R.New, session.FileName, SessionName);
        session.Overwrite = binder.bOverwrite;

        // Example: Overwrite false with the file present throws XML_ERROR_FILE_ALREADY_EXIST,
        // while Overwrite true skips the check.
        if (!session.Overwrite && File.Exists(session.FileName)) {
          throw new ActivityException(XmlErrors.XML_ERROR_FILE_ALREADY_EXIST, Resources.Plugins.Xml.R.ErrorFileAlreadyExist_f, session.FileName);
        }

        session.RootNode = binder.RootNodeName;
        session.RootNodeValue = binder.RootNodeValue;
        session.DefaultNameSpace = binder.DefaultNS;
        session.DefaultNameSpacePrefix = binder.DefaultNSPrefix;

        session.Attributes = new NameValueCollection();
        foreach (var attribute in binder.AttributeCollection) {
          session.Attributes.Add(ExpandBelveNexString(attribute.Name), ExpandBelveNexString(attribute.Value));
        }
      } else {
        // Every source other than File and String lands here, and FileName stays unset.
        session.Text = binder.RXmlText;
        Log(Resources.Plugins.Xml.R.ActivityRunningXmlCreateSessionText, SessionName);
      }

      session.NameSpace = new NameValueCollection();
      foreach (var ns in binder.NamespaceCollection) {
        session.NameSpace.Add(ExpandBelveNexString(ns.Name), ExpandBelveNexString(ns.Value));
      }

      Progress = 60;

      var smSession = new XmlClient(session);
      try {
        smSession.CreateSession();
      } catch (Exception e) {
        ErrorArgs errArgs = new ErrorArgs();
        GetException(e, errArgs);
      }
      // AddSession is reached only after CreateSession returned, because GetException always
      // throws.
      AddSession(SessionName, smSession, false);

      Progress = 90;
    }
  }
}
