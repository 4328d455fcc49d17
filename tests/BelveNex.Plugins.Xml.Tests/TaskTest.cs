using System;
using System.IO;
using System.Security;
using System.Xml.Linq;
using BelveNex.Plugins;
using BelveNex.Plugins.Runtime;
using Xunit;

namespace BelveNex.Plugins.Xml.Tests {
  /// <summary>
  /// Runs task steps through the example host, as the start does, with %d% set to a fresh folder.
  /// </summary>
  public abstract class TaskTest : IDisposable {
    protected readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;

    protected Host Run(string steps, Host host = null) {
      host = host ?? new Host();
      host.Variables["d"] = Dir;
      XmlTask.Program.Run(host, XElement.Parse("<Task>" + steps + "</Task>"));
      return host;
    }

    protected int Fails(string steps) {
      return Assert.Throws<ActivityException>(() => Run(steps)).Code;
    }

    /// <summary>
    /// A CreateSession step named s on the XML text, with the namespace table prefix r for urn:r.
    /// </summary>
    protected static string Open(string xml) {
      return "<CreateSession SessionName='s' XmlDocFrom='Text' RXmlText='" + SecurityElement.Escape(xml) + "'><NamespaceCollection Name='r' Value='urn:r'/></CreateSession>";
    }

    /// <summary>
    /// The document of session s, opened on the XML text, after the steps.
    /// </summary>
    protected string After(string xml, string steps) {
      return Run(Open(xml) + steps + "<Save SessionName='s' SaveMode='Variable' RResultVariable='xml'/>").Variables["xml"];
    }

    protected string Write(string name, string text) {
      string path = Path.Combine(Dir, name);
      File.WriteAllText(path, text);
      return path;
    }

    public void Dispose() {
      Directory.Delete(Dir, true);
    }
  }
}
