/*
 * Fixed English message texts for the plug-in's log lines and errors. Being const, their values
 * are copied into each assembly that uses them, so an edit takes effect only once those are
 * rebuilt. Placeholders are positional, so the argument order of each call must follow the numbers
 * rather than the reading order.
 */
namespace BelveNex.Resources.Plugins.Xml {
  /// <summary>
  /// The plug-in's strings. {n} places are filled by the Log and exception calls.
  /// </summary>
  public static class R {
    /// <summary>
    /// Words that fit the {0} place of ActivityRunningXmlCreateSessionFile, as in "on the new
    /// file".
    /// </summary>
    public const string Existing = "existing";
    public const string New = "new";
    public const string Valid = "The document of session '{0}' is valid.";
    public const string DocVerified = "The signature of the document is valid.";
    public const string DocNotVerified = "The signature of the document is not valid.";

    /// <summary>
    /// The session name is {2} though it is read first; the file kind is {0} and the path {1}.
    /// </summary>
    public const string ActivityRunningXmlCreateSessionFile = "Opening session '{2}' on the {0} file '{1}'.";
    public const string ActivityRunningXmlCreateSessionText = "Opening session '{0}' on XML text.";
    public const string ActivityRunningXmlEndSession = "Ending session '{0}'.";
    public const string ActivityRunningXmlSave = "Saving session '{0}' in {1} mode to '{2}'.";
    public const string ActivityRunningXmlSaveVariable = "Saving session '{0}' to variable '{1}'.";
    public const string ActivityRunningXmlCreateNode = "Creating node '{0}' with value '{1}' under '{2}'.";
    public const string ActivityRunningXmlDeleteNode = "Deleting '{0}'.";
    public const string ActivityRunningXmlEditNode = "Editing '{0}' with '{1}'.";
    public const string ActivityRunningXmlReadNode = "Reading '{0}' into variable '{1}'.";
    public const string ActivityRunningXmlEvaluateXPath = "Evaluating '{0}' into variable '{1}'.";
    public const string ActivityRunningXmlExport = "Exporting '{0}' to '{1}'.";
    public const string ActivityRunningXmlImport = "Importing from '{0}'.";
    public const string ActivityRunningXmlExtractNode = "Extracting '{0}' into dataset '{1}'.";
    public const string ActivityRunningXmlNodeToDataset = "Filling dataset '{0}' with the {1} of '{2}'.";
    public const string ActivityRunningXmlDatasetToXml = "Turning dataset '{0}' into XML in variable '{1}'.";
    public const string ActivityRunningXmlTransform = "Transforming into '{0}' with '{1}'.";
    public const string ActivityRunningXmlValidate = "Validating against the {0}.";
    public const string ActivityRunningXmlSignKeyContainer = "Signing with key container '{0}'.";
    public const string ActivityRunningXmlSignKeyPair = "Signing with key pair file '{0}'.";
    public const string ActivityRunningXmlVerifyKeyContainer = "Verifying with key container '{0}'.";
    public const string ActivityRunningXmlVerifyKeyPair = "Verifying with key file '{0}'.";

    /// <summary>
    /// Texts ending in _f are exception formats; XmlClient fills ErrorXmlFailed_f with the XPath
    /// parser's message and the two file texts with the file name.
    /// </summary>
    public const string ErrorXmlFailed_f = "XML activity failed: {0}";
    public const string ErrorFileNotExist_f = "The file '{0}' does not exist.";
    public const string ErrorFileAlreadyExist_f = "The file '{0}' already exists.";
    public const string ErrorXmlDatasetNotExist_f = "The dataset '{0}' does not exist.";
    public const string ErrorXmlValidationFailed_f = "The document is not valid: {0}";
    public const string ErrorXmlVerificationFailed_f = "The signature of session '{0}' could not be verified.";
  }
}
