/*
 * Numeric error codes: XmlClient passes 1, 2 and 3 as the first ActivityException argument, and
 * Program prints an ActivityException's Code after "Error".
 */
namespace BelveNex.Plugins.Xml.Actions {
  public static class XmlErrors {
    public const int XML_ERROR_FAILED = 1;
    public const int XML_ERROR_FILE_NOT_EXIST = 2;
    public const int XML_ERROR_FILE_ALREADY_EXIST = 3;
    public const int XML_ERROR_VALIDATION_FAILED = 4;
    public const int FileToImportNotExist = 5;
    public const int DatasetNotExist = 6;
    public const int InvalidPublicKeyFile = 7;
    public const int VerifyFailed = 8;
  }
}
