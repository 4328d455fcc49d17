/*
 * XmlClient.Save uses the session's own file for Original and the given destination otherwise.
 */
namespace BelveNex.Plugins.Xml.Data {
  public enum SaveMode { Original, File, Variable }
}
