/*
 * Holds the session name of an EndSession step.
 */
namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class EndSessionBinder {
    public string SessionName { get; set; }
  }
}
