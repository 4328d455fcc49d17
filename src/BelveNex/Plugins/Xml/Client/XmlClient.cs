/*
 * Holds one XmlDocument described by an XmlConstruct and runs the plug-in's XML operations against
 * it. CreateSession must run first: it fills the document from a file, a newly written file or
 * text, and the other methods use it until EndSession clears it. Node operations go through
 * Select, which resolves XPath with a namespace manager built from the construct's table and fails
 * the step when nothing matches, so an edit never runs on zero nodes. File and XPath syntax
 * problems raise ActivityException with an XmlErrors code; other failures raise
 * InvalidOperationException or the framework's own exceptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using BelveNex.Plugins.Xml.Actions;
using BelveNex.Plugins.Xml.Activities;
using BelveNex.Plugins.Xml.Binders.Xml;
using BelveNex.Plugins.Xml.Constructs;
using BelveNex.Plugins.Xml.Data;
using BelveNex.Resources.Plugins.Xml;
using DataSet = BelveNex.Plugins.Types.DataSet;

namespace BelveNex.Plugins.Xml.Client {
  /// <summary>
  /// An open XML document: a named session, or a one-off document for a single step. Every XPath
  /// resolves with the construct's namespace table (prefix to URI).
  /// </summary>
  public class XmlClient {
    readonly XmlConstruct construct;
    /// <summary>
    /// Null before CreateSession and after EndSession; the methods that use it then throw
    /// NullReferenceException.
    /// </summary>
    XmlDocument document;

    public XmlClient(XmlConstruct construct) {
      this.construct = construct;
    }

    /// <summary>
    /// Compiles the expression only to check its syntax; a syntax error becomes ActivityException
    /// code 1 with the parser's message in the {0} of ErrorXmlFailed_f.
    /// </summary>
    public static void CheckXPath(string xpath) {
      try {
        XPathExpression.Compile(xpath);
      } catch (Exception e) {
        throw new ActivityException(XmlErrors.XML_ERROR_FAILED, R.ErrorXmlFailed_f, e.Message);
      }
    }

    public void CreateSession() {
      document = new XmlDocument();
      // File: the file must exist (code 2) and is loaded as it is.
      if (construct.Source == XmlSource.File) {
        if (!File.Exists(construct.FileName))
          throw new ActivityException(XmlErrors.XML_ERROR_FILE_NOT_EXIST, R.ErrorFileNotExist_f, construct.FileName);
        document.Load(construct.FileName);
      } else if (construct.Source == XmlSource.String) {
        // String: a new document with a declaration and root element is written at once, refusing
        // an existing file (code 3) unless Overwrite is set; later edits change only the in-memory
        // copy.
        if (!construct.Overwrite && File.Exists(construct.FileName))
          throw new ActivityException(XmlErrors.XML_ERROR_FILE_ALREADY_EXIST, R.ErrorFileAlreadyExist_f, construct.FileName);
        document.AppendChild(document.CreateXmlDeclaration("1.0", "UTF-8", null));
        // The document is the parent here; its prefix and namespace are empty, so the root goes in
        // no namespace unless DefaultNameSpace is set.
        document.AppendChild(NewElement(construct.RootNode, construct.RootNodeValue, construct, document));
        document.Save(construct.FileName);
      } else {
        // Text: FileName plays no part, which is why Save refuses Original for these sessions.
        document.LoadXml(construct.Text);
      }
    }

    public void EndSession() {
      // The document is dropped without saving, so unsaved edits are lost.
      document = null;
    }

    public string GetInnerXml() {
      return document.InnerXml;
    }

    /// <summary>
    /// Original writes back to the construct's file, for a String session the file CreateSession
    /// wrote; any other mode writes to destination as given.
    /// </summary>
    public void Save(string destination, SaveMode mode) {
      if (mode == SaveMode.Original) {
        if (construct.Source == XmlSource.Text)
          throw new InvalidOperationException("A session opened from XML text has no original file.");
        destination = construct.FileName;
      }
      document.Save(destination);
    }

    public void CreateNode(CreateNodeConstruct node) {
      // Namespaces of both the construct and the node are registered. Each matched parent is
      // decided on its own, so one can be skipped while another gets a new child.
      foreach (XmlNode parent in Select(document, node.XPath, Namespaces(document, construct.NameSpace, node.NameSpace))) {
        // The element is built first so that its local name and namespace can be compared with the
        // existing children.
        XmlElement element = NewElement(node.NodeName, node.NodeValue, node, parent);
        List<XmlElement> children = parent.ChildNodes.OfType<XmlElement>().ToList();
        // A child counts as existing only with the same local name and namespace URI, so a:item
        // and b:item bound to different URIs are different nodes.
        XmlElement existing = children.FirstOrDefault(e => e.LocalName == element.LocalName && e.NamespaceURI == element.NamespaceURI);
        if (existing != null && node.ExistMode == ExistMode.Skip)
          continue;
        // Overwrite updates the first matching child in place and discards the new element: its
        // text changes only when NodeValue is non-empty, the given attributes are set and its
        // others stay. With Create a second child of the same name is added.
        if (existing != null && node.ExistMode == ExistMode.Overwrite) {
          SetContent(existing, node.NodeValue, node.Attributes);
          continue;
        }

        InsertMode mode = node.InsertMode;
        // The reference child is matched by qualified Name, such as "p:item", not by namespace
        // URI.
        XmlElement specified = children.FirstOrDefault(e => e.Name == node.SpecifiedNodeName);
        // Before or After with no reference child falls back per NotExistMode: InsertAt After,
        // SpecifiedNodeName "b", children a and c, mode Last gives a, c, new; Error throws.
        if ((mode == InsertMode.Before || mode == InsertMode.After) && specified == null) {
          if (node.NotExistMode == NotExistMode.Error)
            throw new InvalidOperationException("No child '" + node.SpecifiedNodeName + "' under '" + node.XPath + "'.");
          mode = node.NotExistMode == NotExistMode.First ? InsertMode.First : InsertMode.Last;
        }
        if (mode == InsertMode.First)
          parent.PrependChild(element);
        else if (mode == InsertMode.Before)
          parent.InsertBefore(element, specified);
        else if (mode == InsertMode.After)
          parent.InsertAfter(element, specified);
        else
          parent.AppendChild(element);
      }
    }

    public void DeleteNode(string xpath, string attrName) {
      // All matches are collected before removal begins. With attrName each match must be an
      // element, else InvalidCastException, and a missing attribute is ignored; without it an
      // attribute match leaves its element and any other node leaves its parent.
      foreach (XmlNode node in Select(xpath)) {
        if (!String.IsNullOrEmpty(attrName))
          ((XmlElement)node).RemoveAttribute(attrName);
        else if (node is XmlAttribute attribute)
          attribute.OwnerElement.RemoveAttributeNode(attribute);
        else
          node.ParentNode.RemoveChild(node);
      }
    }

    public void EditNode(string xpath, string attribute, string newValue, bool applyToTextNode, EditMode mode) {
      bool append = mode == EditMode.Append;
      foreach (XmlNode node in Select(xpath)) {
        // With attribute set each match must be an element; Append joins the old value, "" when
        // absent, with newValue.
        if (!String.IsNullOrEmpty(attribute)) {
          var element = (XmlElement)node;
          element.SetAttribute(attribute, (append ? element.GetAttribute(attribute) : "") + newValue);
        } else if (applyToTextNode) {
          // Only the node's own text changes; its child elements stay.
          List<XmlText> texts = node.ChildNodes.OfType<XmlText>().ToList();
          texts.ForEach(text => node.RemoveChild(text));
          // Example: <p>Hi <b>x</b> there</p> with Append and "!" becomes <p>Hi
          // there!<b>x</b></p>; all direct text is merged into one leading node.
          node.PrependChild(document.CreateTextNode((append ? String.Concat(texts.Select(text => text.Value)) : "") + newValue));
        } else {
          // InnerXml parses newValue as markup, so "<a/>" adds an element and a bare < throws
          // XmlException; Replace also drops every existing child.
          node.InnerXml = (append ? node.InnerXml : "") + newValue;
        }
      }
    }

    public string ReadNode(string xpath, string attribute) {
      // Only the first match is read; Select has already failed the step when there is none.
      XmlNode node = Select(xpath)[0];
      // InnerText joins the text of every descendant, so <p>a<b>c</b></p> reads as "ac".
      if (String.IsNullOrEmpty(attribute))
        return node.InnerText;
      // Attributes is null for non-element nodes such as text, which then also ends in the error
      // below.
      XmlAttribute found = node.Attributes?[attribute];
      if (found == null)
        throw new InvalidOperationException("'" + xpath + "' has no attribute '" + attribute + "'.");
      return found.Value;
    }

    public string EvaluateXPath(string xpath) {
      // Evaluate, unlike Select, accepts an empty node set, giving "" rather than an error; only
      // the construct's namespaces apply here.
      object result = document.CreateNavigator().Evaluate(xpath, Namespaces(document, construct.NameSpace));
      // A node set gives the string value of its first node only.
      if (result is XPathNodeIterator nodes)
        return nodes.MoveNext() ? nodes.Current.Value : "";
      // Written lower-case as in XPath, where bool.ToString would give "True".
      if (result is bool flag)
        return flag ? "true" : "false";
      // Numbers and strings remain: a count of 3 gives "3" and 0.5 gives "0.5" in any locale,
      // through the invariant culture.
      return Convert.ToString(result, CultureInfo.InvariantCulture);
    }

    public void ExportNode(string xpath, string file, string rootName) {
      // Deep copies of the matches go under a new root named rootName in a separate document,
      // leaving the session's document unchanged; Save replaces a file already at that path.
      var export = new XmlDocument();
      export.AppendChild(export.CreateXmlDeclaration("1.0", "UTF-8", null));
      XmlNode root = export.AppendChild(export.CreateElement(rootName));
      foreach (XmlNode node in Select(xpath))
        root.AppendChild(export.ImportNode(node, true));
      export.Save(file);
    }

    public void ImportNode(string xpath, string file, string fileXPath, NameValueCollection namespaces) {
      var source = new XmlDocument();
      source.Load(file);
      // An empty fileXPath takes the file's whole root element; otherwise fileXPath is resolved
      // only with the given namespaces and must match something in the file.
      List<XmlNode> nodes = String.IsNullOrWhiteSpace(fileXPath) ? new List<XmlNode> { source.DocumentElement } : Select(source, fileXPath, Namespaces(source, namespaces));
      // An empty xpath targets the session's root element.
      List<XmlNode> targets = String.IsNullOrWhiteSpace(xpath) ? new List<XmlNode> { document.DocumentElement } : Select(xpath);
      // Every source node is copied under every target: 2 source nodes and 3 targets append 6
      // copies. ImportNode is needed because the nodes belong to another document.
      foreach (XmlNode target in targets) {
        foreach (XmlNode node in nodes)
          target.AppendChild(document.ImportNode(node, true));
      }
    }

    public DataSet ExtractNode(string xpath) {
      // One table with columns Name, Value (InnerText) and Xml (OuterXml), and a row per match in
      // document order.
      var dataset = new DataSet();
      DataTable table = dataset.Tables.Add();
      table.Columns.Add("Name");
      table.Columns.Add("Value");
      table.Columns.Add("Xml");
      foreach (XmlNode node in Select(xpath))
        table.Rows.Add(node.Name, node.InnerText, node.OuterXml);
      return dataset;
    }

    /// <summary>
    /// A row per matched node and a column per child element (ChildNodes) or attribute name
    /// (Attributes; only the named one when attribute is given). Missing cells stay empty.
    /// </summary>
    public DataSet GetNodeDataset(string xpath, string attribute, DatasetType type) {
      var dataset = new DataSet();
      DataTable table = dataset.Tables.Add();
      foreach (XmlNode node in Select(xpath)) {
        // ChildNodes keeps only element children, skipping text; Attributes keeps all attributes,
        // or just the one named.
        IEnumerable<XmlNode> cells = type == DatasetType.ChildNodes
          ? node.ChildNodes.OfType<XmlElement>().Cast<XmlNode>()
          : node.Attributes.Cast<XmlAttribute>().Where(a => String.IsNullOrEmpty(attribute) || a.Name == attribute);
        // The row is added before its cells, so a node with no cells still gives an all-empty row.
        DataRow row = table.Rows.Add();
        foreach (XmlNode cell in cells) {
          // Columns appear in the order first seen: <r><a>1</a></r> and <r><b>2</b></r> give
          // columns a, b and rows (1, empty), (empty, 2). A name repeated within one node keeps
          // its last value.
          if (!table.Columns.Contains(cell.Name))
            table.Columns.Add(cell.Name);
          row[cell.Name] = cell.InnerText;
        }
      }
      return dataset;
    }

    public void Transform(string xsltFile, string outputFile, bool enableDocumentFunction, bool enableScript, bool parseDtd, NameValueCollection parameters) {
      // The in-memory document is transformed, so unsaved edits are included.
      var transform = new XslCompiledTransform();
      // With parseDtd false a DTD in the stylesheet is ignored rather than parsed.
      var settings = new XmlReaderSettings { DtdProcessing = parseDtd ? DtdProcessing.Parse : DtdProcessing.Ignore };
      using (XmlReader reader = XmlReader.Create(xsltFile, settings))
        transform.Load(reader, new XsltSettings(enableDocumentFunction, enableScript), new XmlUrlResolver());
      var arguments = new XsltArgumentList();
      foreach (string name in parameters)
        arguments.AddParam(name, "", parameters[name]);
      // File.Create truncates an existing output file.
      using (Stream output = File.Create(outputFile))
        transform.Transform(document, arguments, output);
    }

    /// <summary>
    /// Returns "" for a valid document, else its validation messages, one a line. A DTD is the
    /// document's internal subset or a file beside the session's file.
    /// </summary>
    public string Validate(ValidationMode mode, List<string> schemas) {
      var settings = new XmlReaderSettings {
        ValidationType = mode == ValidationMode.Dtd ? ValidationType.DTD : ValidationType.Schema,
        DtdProcessing = DtdProcessing.Parse,
        XmlResolver = new XmlUrlResolver()
      };
      foreach (string schema in schemas)
        settings.Schemas.Add(null, schema);
      var messages = new List<string>();
      // With a handler set, validation errors are collected instead of thrown, so all of them are
      // reported.
      settings.ValidationEventHandler += (sender, e) => messages.Add(e.Message);
      // The base URI is the session file's absolute URI, so a relative DTD or schema location
      // resolves beside that file; with no FileName it is empty.
      string baseUri = String.IsNullOrEmpty(construct.FileName) ? "" : new Uri(Path.GetFullPath(construct.FileName)).AbsoluteUri;
      // The document is serialised and read again, since editing an XmlDocument does not validate
      // it; the empty loop reads to the end so every message is collected.
      using (XmlReader reader = XmlReader.Create(new StringReader(document.OuterXml), settings, baseUri)) {
        while (reader.Read()) {
        }
      }
      return String.Join(Environment.NewLine, messages);
    }

    public void Sign(string containerName, KeyContainerLevel level) {
      SignWith(ContainerKey(containerName, level));
    }

    public void Sign(string keyPairFile, string password) {
      // The file is opened with its password and its private key signs.
      SignWith(new X509Certificate2(keyPairFile, password).PrivateKey);
    }

    public bool Verify(string containerName, KeyContainerLevel level) {
      return VerifyWith(ContainerKey(containerName, level));
    }

    public bool Verify(string keyFile, string password) {
      // Only the public key of the file is used here.
      return VerifyWith(new X509Certificate2(keyFile, password).PublicKey.Key);
    }

    /// <summary>
    /// An enveloped signature over the whole document, appended to its document element.
    /// </summary>
    void SignWith(AsymmetricAlgorithm key) {
      var signed = new SignedXml(document) { SigningKey = key };
      var reference = new Reference("");
      // The enveloped transform leaves the Signature element out of the digest, so appending it to
      // the same document afterwards keeps the signature valid.
      reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
      signed.AddReference(reference);
      signed.ComputeSignature();
      // GetXml builds the Signature in its own document, so ImportNode copies it into the
      // session's document before it is appended.
      document.DocumentElement.AppendChild(document.ImportNode(signed.GetXml(), true));
    }

    bool VerifyWith(AsymmetricAlgorithm key) {
      XmlNodeList signatures = document.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
      // An unsigned document gives false rather than an error.
      if (signatures.Count == 0)
        return false;
      var signed = new SignedXml(document);
      // Only the first Signature in the document is checked.
      signed.LoadXml((XmlElement)signatures[0]);
      return signed.CheckSignature(key);
    }

    /// <summary>
    /// The RSA key container of that name, made when it does not exist yet.
    /// </summary>
    static RSA ContainerKey(string name, KeyContainerLevel level) {
      var parameters = new CspParameters { KeyContainerName = name };
      // Without the Machine level the user's key store is used, so the same name at the two levels
      // refers to two different containers.
      if (level == KeyContainerLevel.Machine)
        parameters.Flags = CspProviderFlags.UseMachineKeyStore;
      return new RSACryptoServiceProvider(parameters);
    }

    /// <summary>
    /// A new element in the construct's default namespace when it has one, else in the parent's.
    /// </summary>
    XmlElement NewElement(string name, string value, XmlConstruct settings, XmlNode parent) {
      // Example: DefaultNameSpace "urn:x", prefix "p", name "item" gives <p:item xmlns:p="urn:x">;
      // a null prefix gives <item xmlns="urn:x">; with no DefaultNameSpace a child of <p:list>
      // becomes <p:item> in the list's namespace.
      XmlElement element = String.IsNullOrEmpty(settings.DefaultNameSpace)
        ? document.CreateElement(parent.Prefix, name, parent.NamespaceURI)
        : document.CreateElement(settings.DefaultNameSpacePrefix ?? "", name, settings.DefaultNameSpace);
      SetContent(element, value, settings.Attributes);
      return element;
    }

    static void SetContent(XmlElement element, string value, NameValueCollection attributes) {
      // A null or empty value leaves the content alone, so Overwrite with no NodeValue keeps the
      // old text; a non-empty one replaces all children, elements included.
      if (!String.IsNullOrEmpty(value))
        element.InnerText = value;
      // A null collection sets nothing; attributes are set without a namespace and replace
      // same-named ones.
      foreach (string name in attributes ?? new NameValueCollection())
        element.SetAttribute(name, attributes[name]);
    }

    List<XmlNode> Select(string xpath) {
      // Only the construct's namespaces apply here; CreateNode adds the node's own.
      return Select(document, xpath, Namespaces(document, construct.NameSpace));
    }

    /// <summary>
    /// The nodes that xpath matches; none fails the step.
    /// </summary>
    static List<XmlNode> Select(XmlDocument owner, string xpath, XmlNamespaceManager namespaces) {
      // ToList takes every match before the caller changes the document.
      List<XmlNode> nodes = owner.SelectNodes(xpath, namespaces).Cast<XmlNode>().ToList();
      // This is an InvalidOperationException, so the host prints no error code for it.
      if (nodes.Count == 0)
        throw new InvalidOperationException("No node matches '" + xpath + "'.");
      return nodes;
    }

    static XmlNamespaceManager Namespaces(XmlDocument owner, params NameValueCollection[] tables) {
      var manager = new XmlNamespaceManager(owner.NameTable);
      // Tables are registered in order and null ones skipped.
      foreach (NameValueCollection table in tables.Where(t => t != null)) {
        foreach (string prefix in table)
          manager.AddNamespace(prefix ?? "", table[prefix]);
      }
      return manager;
    }
  }
}
