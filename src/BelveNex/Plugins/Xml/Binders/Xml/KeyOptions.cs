/*
 * Choose a named key container or a key pair file, and the container's store level.
 */
namespace BelveNex.Plugins.Xml.Binders.Xml {
  public enum SignVerifyMode { ContainerName, KeyPairFile }

  public enum KeyContainerLevel { User, Machine }
}
