/*
 * VerifyUsing takes ContainerName or KeyPairFile, matching the two XmlClient.Verify overloads: a
 * container name and level, or a key file and password.
 */
using BelveNex.Plugins.Xml.Binders.Common;

namespace BelveNex.Plugins.Xml.Binders.Xml {
  public class VerifyBinder : SessionControlBinder {
    public SignVerifyMode VerifyUsing { get; set; }
    public string RKeyContainerName { get; set; }
    public KeyContainerLevel KeyContainerLevel { get; set; }
    public string RPublicKeyFile { get; set; }
    public string Password { get; set; }
  }
}
