namespace BelveNex.Plugins.Xml {
  /// <summary>
  /// The XML plug-in, as XmlPluginRuntime names it to the host.
  /// </summary>
  public class XmlPlugin {
  }
}
