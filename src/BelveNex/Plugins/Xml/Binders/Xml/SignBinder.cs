/*
 * SignUsing takes ContainerName or KeyPairFile, matching the two XmlClient.Sign overloads: a
 * container name and level, or a file and password.
 */
using BelveNex.Plugins.Xml.Binders.Common;

namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class SignBinder : SessionControlBinder {
    public SignVerifyMode SignUsing { get; set; }
    public string KeyContainerName { get; set; }
    public KeyContainerLevel KeyContainerLevel { get; set; }
    public string KeyPairFile { get; set; }
    public string Password { get; set; }
  }
}
