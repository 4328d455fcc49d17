/*
 * Base class for the XML activity runtimes, giving them client lookup and error conversion.
 * GetXmlClient either builds a new XmlClient from the binder's own source settings, when the
 * provider is BuiltIn, or returns the session registered under the binder's session name.
 * GetException always throws, wrapping the message of any exception in an ActivityException with
 * XML_ERROR_FAILED.
 */
using System;
using System.Collections.Specialized;

using BelveNex.Plugins;
using IAM = BelveNex.Plugins.Runtime;
using BelveNex.Plugins.Xml.Actions;
using BelveNex.Plugins.Xml.Client;
using BelveNex.Plugins.Xml.Constructs;
using BelveNex.Plugins.Xml.Data;
using BelveNex.Plugins.Xml.Binders.Xml;
using BelveNex.Plugins.Xml.Binders.Common;
using BelveNex.Plugins.Xml.Activities;
using BelveNex.Resources.Plugins.Xml;

namespace BelveNex.Plugins.Xml.Runtime.Activities.Xml {
  public abstract class XmlRuntime : IAM.ActivityRuntime {
    #region Common Methods
    /// <summary>
    /// This follows CreateSessionRuntime's setup but reads the bCtrlOverwrite flag and skips
    /// namespace entries with empty names. The built client is never registered, so it lasts only
    /// for the calling step.
    /// </summary>
    protected XmlClient GetXmlClient(SessionControlBinder Binder) {
      XmlClient client = null;
      if (Binder.Provider == Provider.BuiltIn) {
        XmlConstruct session = new XmlConstruct();
        session.Source = Binder.CreateSessionFrom;

        // load from file
        if (session.Source == XmlSource.File) {
          session.FileName = Binder.File;
        } else if (session.Source == XmlSource.String) {
          session.FileName = Binder.File;
          session.Overwrite = Binder.bCtrlOverwrite;
          session.RootNode = Binder.RootNodeName;
          session.RootNodeValue = Binder.RootNodeValue;
          session.DefaultNameSpace = Binder.DefaultNS;
          session.DefaultNameSpacePrefix = Binder.DefaultNSPrefix;

          session.Attributes = new NameValueCollection();
          foreach (var attribute in Binder.AttributeCollection) {
            session.Attributes.Add(ExpandBelveNexString(attribute.Name), ExpandBelveNexString(attribute.Value));
          }
        } else {
          session.Text = Binder.XmlText;
        }

        session.NameSpace = new NameValueCollection();
        foreach (var ns in Binder.NamespaceCollection) {
          // Example: a namespace pair with an empty Name is dropped here, whereas
          // CreateSessionRuntime adds it.
          if (!String.IsNullOrEmpty(ns.Name)) {
            session.NameSpace.Add(ExpandBelveNexString(ns.Name), ExpandBelveNexString(ns.Value));
          }
        }

        client = new XmlClient(session);
        // CreateSession is not wrapped here, so any exception it throws reaches the caller
        // unchanged.
        client.CreateSession();
      } else {
        // get it from the named session
        client = GetSession(Binder.SessionName) as XmlClient;
      }
      return client;
    }

    /// <summary>
    /// This method never returns normally: e.Message becomes the format argument of
    /// ErrorXmlFailed_f, and callers rely on that to skip the code after their catch blocks.
    /// </summary>
    protected void GetException(Exception e, ErrorArgs args) {
      throw new ActivityException(Actions.XmlErrors.XML_ERROR_FAILED, Resources.Plugins.Xml.R.ErrorXmlFailed_f, e.Message);
    }
    #endregion
  }
}
