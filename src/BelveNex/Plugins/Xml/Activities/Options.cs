namespace BelveNex.Plugins.Xml.Activities {
  public enum Provider { Session, BuiltIn }

  /// <summary>
  /// File: an existing file. String: a new file. Text: XML text.
  /// </summary>
  public enum XmlSource { File, String, Text }

  public enum ExistMode { Create, Overwrite, Skip }

  public enum InsertMode { Last, First, Before, After }

  public enum NotExistMode { Last, First, Error }

  public enum EditMode { Replace, Append }

  public enum DatasetType { ChildNodes, Attributes }

  public enum ValidationMode { Schema, Dtd }
}
