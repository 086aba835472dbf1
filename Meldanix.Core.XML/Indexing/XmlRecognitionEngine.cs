using System.Collections.Generic;
using System.Xml;
using Meldanix.Core.XML.FormatProvider;
using XmlDocument = System.Xml.XmlDocument;
using Meldanix.Types;
using Meldanix;
namespace Meldanix.Core.XML.Indexing
{
  /// <summary>
  /// Matches XML documents to formats by their identifier XPaths and extracts document, file type
  /// and index values.
  /// </summary>
  public class XmlRecognitionEngine
  {
    private const string XMLFORMATUNKNOWNMESSAGE = "Unable to determine Xml Format Type.";
    private XmlUnknownFormatReturnType _unknownFormatReturnType;
    private Session _session;

    #region Constructor

    public XmlRecognitionEngine(Session session)
    {
      _session = session;
      // Without an explicit choice, an unmatched document yields index data with the unknown
      // format instead of an exception.
      _unknownFormatReturnType = XmlUnknownFormatReturnType.ReturnUnknownObject;
    }

    public XmlRecognitionEngine(Session session, XmlUnknownFormatReturnType returnType)
    {
      _session = session;
      _unknownFormatReturnType = returnType;
    }

    #endregion

    #region Public Methods


    /// <summary>
    /// This method evaluates all of the format identifiers specified within the
    /// formats passed, and returns the first format found in the xml document with
    /// all of it's identifiers matching. Null is returned if no format is found.
    /// </summary>
    /// <param name="xmlDoc">XmlDocument instance to evaluate</param>
    /// <param name="testFormats">XmlFormats to test the XmlDocument against.</param>
    /// <returns>Returns the first matching XmlFormat. Null if none are found.</returns>
    public XmlFormat GetFormat(XmlDocument xmlDoc, XmlFormatList testFormats)
    {
      // A null format list is treated as empty, so the result is null rather than an exception.
      int formatCount = 0;
      int i = 0;
      bool formatMatch = false;

      if (testFormats != null)
      {
        formatCount = testFormats.Count;
      }

      // Formats are tried in list order and the first full match wins, so list order sets
      // precedence when several match.
      while (!formatMatch && i < formatCount)
      {
        XmlFormat testFormat = testFormats[i];

        formatMatch = ValidateXmlFormat(xmlDoc, testFormat);

        if (formatMatch)
        {
          return testFormat;
        }
        i++;
      }
      return null;
    }

    /// <summary>
    /// This method evaluates all of the format identifiers specified within the
    /// formats passed, and returns a list of all of the formats found in the xml
    /// document with all of it's identifiers matching.
    /// </summary>
    /// <param name="xmlDoc">XmlDocument instance to evaluate</param>
    /// <param name="testFormats">XmlFormats to test the XmlDocument against.</param>
    /// <returns>Returns all matching XmlFormats. The list is empty if none are found.</returns>
    public XmlFormatList GetFormatList(XmlDocument xmlDoc, XmlFormatList testFormats)
    {
      // A null list gives an empty result; every matching format is returned, not just the first.
      int formatCount = 0;

      if (testFormats != null)
      {
        formatCount = testFormats.Count;
      }

      XmlFormatList foundFormats = new XmlFormatList();

      for (int i = 0; i < formatCount; i++)
      {
        XmlFormat testFormat = testFormats[i];

        if (ValidateXmlFormat(xmlDoc, testFormat))
        {
          foundFormats.Add(testFormat);
        }

      }

      return foundFormats;
    }

    /// <summary>
    /// This method performs all xpath operations for a document to get indexing information.
    /// </summary>
    /// <param name="xmlDoc">XmlDocument instance to apply xpaths to</param>
    /// <param name="format">XmlFormat that defines the data in the XmlDocument</param>
    /// <returns>Style containing all of the indexing information</returns>
    public XmlIndexData GetIndexData(XmlDocument xmlDoc, XmlFormat format)
    {
      return GetIndexData(xmlDoc, format, null);
    }

    /// <summary>
    /// This method performs all xpath operations for a document to get indexing information.
    /// </summary>
    /// <param name="xmlDoc">XmlDocument instance to apply xpaths to</param>
    /// <param name="format">XmlFormat that defines the data in the XmlDocument</param>
    /// <param name="document">
    /// If content is instead just referenced in the XML, pass instead the file
    /// as byte[] along with the expected document type for this format, and
    /// the XDC will build the indexdata with the correct file type
    /// </param>
    /// <returns>Style containing all of the indexing information</returns>
    public XmlIndexData GetIndexData(XmlDocument xmlDoc, XmlFormat format, byte[] document)
    {
      // Steps are independent; each reads the document with the format's own namespace manager.
      XmlIndexData styleData = new XmlIndexData();
      styleData.Format = format;
      // The file type is set even when no document is found, so Document is never null here.
      styleData.Document = GetDocument(xmlDoc, format.XPaths.Documents, format.XPaths.DocumentExtensions, document, format);
      styleData.Keywords = GetXmlIndexValues(xmlDoc, format.XPaths.Keywords, format.NamespaceManager);
      styleData.Attributes = GetXmlIndexValues(xmlDoc, format.XPaths.Attributes, format.NamespaceManager);
      styleData.KeyGroups = GetXmlKeysets(xmlDoc, format.XPaths.KeyGroups, format.NamespaceManager);
      styleData.AutoFillKeysets = GetXmlKeysets(xmlDoc, format.XPaths.AutoFillKeysets, format.NamespaceManager);
      // Only the first date XPath that matches is used.
      styleData.Date = GetXmlIndexValue(xmlDoc, format.XPaths.Dates, format.NamespaceManager);
      styleData.DateFormat = GetDateFormat(xmlDoc, format);
      return styleData;
    }

    /// <summary>
    /// This method performs all xpath operations for a document to get indexing information.
    /// </summary>
    /// <param name="xmlDoc">XmlDocument instance to apply xpaths to</param>
    /// <param name="testFormats">XmlFormats to test the XmlDocument against.</param>
    /// <returns>Style containing all of the indexing information</returns>
    public XmlIndexData GetIndexData(XmlDocument xmlDoc, XmlFormatList testFormats)
    {
      return GetIndexData(xmlDoc, testFormats, null);
    }

    /// <summary>
    /// This method performs all xpath operations for a document to get indexing information.
    /// </summary>
    /// <param name="xmlDoc">XmlDocument instance to apply xpaths to</param>
    /// <param name="testFormats">XmlFormats to test the XmlDocument against.</param>
    /// <param name="document">
    /// If content is instead just referenced in the XML, pass instead the file
    /// as byte[] along with the expected document type for this format, and
    /// the XDC will build the indexdata with the correct file type
    /// </param>
    /// <returns>Style containing all of the indexing information</returns>
    public XmlIndexData GetIndexData(XmlDocument xmlDoc, XmlFormatList testFormats, byte[] document)
    {
      XmlFormat format = GetFormat(xmlDoc, testFormats);
      if (format != null)
      {
        return GetIndexData(xmlDoc, format, document);
      }
      else
      {
        // Reached when no format matches, including a null or empty format list.
        if (_unknownFormatReturnType == XmlUnknownFormatReturnType.ThrowXDCUnknownFormatException)
        {
          throw new XmlUnknownFormatException(XMLFORMATUNKNOWNMESSAGE);
        }
        else
        {
          XmlIndexData styleData = new XmlIndexData();
          // The unknown result carries only the format; document, keywords and other fields keep
          // their defaults.
          styleData.Format = XmlFormatProvider.UnknownFormat;
          return styleData;
        }
      }
    }

    /// <summary>
    /// This method performs all xpath operations for a document to get an array of indexing information for each format match.
    /// </summary>
    /// <param name="xmlDoc">XmlDocument instance to apply xpaths to</param>
    /// <param name="testFormats">XmlFormats to test the XmlDocument against.</param>
    /// <returns>Style containing all of the indexing information</returns>
    public XmlIndexData[] GetIndexDataList(XmlDocument xmlDoc, XmlFormatList testFormats)
    {
      return GetIndexDataList(xmlDoc, testFormats, null);
    }

    /// <summary>
    /// This method performs all xpath operations for a document to get an array of indexing information for each format match.
    /// </summary>
    /// <param name="xmlDoc">XmlDocument instance to apply xpaths to</param>
    /// <param name="testFormats">XmlFormats to test the XmlDocument against.</param>
    /// <param name="document">
    /// If content is instead just referenced in the XML, pass instead the file
    /// as byte[] along with the expected document type for this format, and
    /// the XDC will build the indexdata with the correct file type
    /// </param>
    /// <returns>Array of Styles containing all of the indexing information</returns>
    public XmlIndexData[] GetIndexDataList(XmlDocument xmlDoc, XmlFormatList testFormats, byte[] document)
    {
      XmlFormatList formats = GetFormatList(xmlDoc, testFormats);

      if (formats.Count > 0)
      {
        int formatCount = formats.Count;
        XmlIndexData[] styleData = new XmlIndexData[formatCount];

        for (int i = 0; i < formatCount; i++)
        {
          // The same passed-in document is used for every matching format.
          styleData[i] = GetIndexData(xmlDoc, formats[i], document);
        }

        return styleData;
      }

      if (_unknownFormatReturnType == XmlUnknownFormatReturnType.ThrowXDCUnknownFormatException)
      {
        throw new XmlUnknownFormatException(XMLFORMATUNKNOWNMESSAGE);
      }
      else
      {
        // Without throwing, the caller always gets at least one element, here the unknown format.
        XmlIndexData[] styleData = new XmlIndexData[1] { new XmlIndexData() };
        styleData[0].Format = XmlFormatProvider.UnknownFormat;
        return styleData;
      }
    }


    #endregion

    #region Private Methods


    /// <summary>
    /// Validates a xml format against an xml document, by determining if all
    /// xpath identifiers pointing to attribute or element nodes exist with
    /// the appropriate names in the document.
    /// </summary>
    /// <param name="xmlDoc">XmlDocument to validate format against</param>
    /// <param name="xmlFormat">XmlFormat containing identifiers that define the format and namespaces used to reference the elements/nodes in the passed XmlDocument</param>
    /// <returns>True if the format has identifiers and all of them are found</returns>
    private bool ValidateXmlFormat(XmlDocument xmlDoc, XmlFormat xmlFormat)
    {
      // A format with no identifiers never matches, since isAMatch stays false.
      bool isAMatch = false;
      foreach (string xpathIdentifier in xmlFormat.XPaths.Identifiers)
      {
        isAMatch = true;
        // Each identifier must select at least one node; the first miss ends the check.
        if (xmlDoc.SelectNodes(xpathIdentifier, xmlFormat.NamespaceManager).Count == 0)
        {
          return false;
        }
      }
      return isAMatch;
    }

    /// <summary>
    /// This method finds and returns the filename and file type matched to the
    /// found document.
    /// </summary>
    /// <param name="xmlDoc">XmlDocument that contains the data</param>
    /// <param name="docDefs">The document definitions with the document attribute located</param>
    /// <param name="extDefs">The document extension definitions we use to map file extensions with file types</param>
    /// <param name="format">XmlFormat to get default file type from.</param>
    /// <returns>XmlIndexValue that has the document and its file type location</returns>
    private XmlIndexValue GetDocument(XmlDocument xmlDoc, XmlIndexValue[] docDefs, XmlIndexValue[] extDefs, XmlFormat format)
    {
      return GetDocument(xmlDoc, docDefs, extDefs, null, format);
    }


    /// <summary>
    /// This method finds and returns the filename and file type matched to the
    /// found document.
    /// </summary>
    /// <param name="xmlDoc">XmlDocument that contains the data</param>
    /// <param name="docDefs">The document definitions with the document attribute located</param>
    /// <param name="extDefs">The document extension definitions we use to map file extensions with file types</param>
    /// <param name="document">passed in document</param>
    /// <param name="format">XmlFormat to get default file type from.</param>
    /// <returns>XmlIndexValue that has the document and its file type location</returns>
    private XmlIndexValue GetDocument(XmlDocument xmlDoc, XmlIndexValue[] docDefs, XmlIndexValue[] extDefs, byte[] document, XmlFormat format)
    {
      XmlIndexValue documentIndexValue = null;

      // we are expecting base 64 encoding unless a document was passed in
      if (document != null)
      {
        documentIndexValue = new XmlIndexValue();
        documentIndexValue.Value = document;
      }
      else
      {
        // Null when no document XPath matches; the file type is still resolved below.
        documentIndexValue = GetXmlIndexValue(xmlDoc, docDefs, format.NamespaceManager);

        if (documentIndexValue != null)
        {
          // the document is offered to us base64 encoded, so we must decode it
          byte[] outbound = System.Convert.FromBase64String(documentIndexValue.Value as string);

          // save the result
          documentIndexValue.Value = outbound;
        }
      }

      return GetFileFormat(xmlDoc, documentIndexValue, extDefs, format);
    }

    /// <summary>
    /// This method finds and returns the filefomat matching the extension of the found doc name.
    /// </summary>
    /// <param name="xmlDoc">XmlDocument that contains the data</param>
    /// <param name="document">The document index value definition containing the document to find matching file extensions</param>
    /// <param name="extDefs">The document extension definitions we use to map file extensions with file types</param>
    /// <param name="format">XmlFormat to get default file type from.</param>
    /// <returns>XmlIndexValue that has the document and its file type location</returns>
    private XmlIndexValue GetFileFormat(XmlDocument xmlDoc, XmlIndexValue document, XmlIndexValue[] extDefs, XmlFormat format)
    {
      // An empty value is created so a file type is returned even when no document was found.
      if (document == null)
        document = new XmlIndexValue();

      XmlIndexValue extension = GetXmlIndexValue(xmlDoc, extDefs, format.NamespaceManager);
      if (extension != null)
      {
        // A matched extension XPath overrides the format's default file type.
        document.ID = XmlFormatProvider.GetFileTypeID(_session.DataSourceName, extension.Value as string);
      }
      else
      {
        document.ID = format.DefaultFileTypeID;
      }

      return document;
    }

    /// <summary>
    /// This method retrieves the value from the first definition in the array that
    /// is found in the passed XmlDocument. If nothing is found, null is returned.
    /// </summary>
    /// <param name="xmlDoc">XmlDocument that contains the data</param>
    /// <param name="definitions">The index value definitions with the value attribute located</param>
    /// <param name="nsManager">The XmlNamespaceManager that contains our namespace information</param>
    /// <returns>XmlIndexValue that has the value and its keyword defintion data</returns>
    private XmlIndexValue GetXmlIndexValue(XmlDocument xmlDoc, XmlIndexValue[] definitions, XmlNamespaceManager nsManager)
    {
      XmlIndexValue val = null;

      // Definitions are tried in order and the first one that selects a node wins; later ones are
      // ignored.
      for (int i = 0, c = definitions.Length; i < c; i++)
      {
        XmlIndexValue definition = definitions[i];
        XmlNode found = xmlDoc.SelectSingleNode(definition.Value as string, nsManager);
        if (found != null)
        {
          val = new XmlIndexValue();
          val.ID = definition.ID;
          // Unlike the list version, this text is not trimmed.
          val.Value = found.InnerText;
          break;
        }
      }

      return val;
    }

    /// <summary>
    /// This method retrieves all available values from nodes selected using all of the passed definitions.
    /// </summary>
    /// <param name="xmlDoc">XmlDocument that contains the data</param>
    /// <param name="definitions">The index value definitions with the value attribute located</param>
    /// <param name="nsManager">The XmlNamespaceManager that contains our namespace information</param>
    /// <returns>Array of XmlIndexValue containing all matches for the passed definitions</returns>
    private XmlIndexValue[] GetXmlIndexValues(XmlDocument xmlDoc, XmlIndexValue[] definitions, XmlNamespaceManager nsManager)
    {
      List<XmlIndexValue> vals = new List<XmlIndexValue>();

      for (int i = 0, c = definitions.Length; i < c; i++)
      {
        XmlIndexValue definition = definitions[i];
        XmlNodeList foundNodes = xmlDoc.SelectNodes(definition.Value as string, nsManager);
        // Every node matched by every definition adds a value, so one definition can give several
        // values with the same ID.
        for (int x = foundNodes.Count, y = 0; y < x; y++)
        {
          XmlNode node = foundNodes[y];
          XmlIndexValue val = new XmlIndexValue();
          val.ID = definition.ID;
          val.Value = node.InnerText.Trim();
          vals.Add(val);
        }
      }

      return vals.ToArray();
    }

    /// <summary>
    /// Retrieves a list of keyset record that contain the definition location, and all field data for each record.
    /// </summary>
    /// <param name="xmlDoc">XmlDocument that contains the data</param>
    /// <param name="definitions">The keyset definitions we are searching for</param>
    /// <param name="nsManager">The XmlNamespaceManager that contains our namespace information</param>
    /// <returns>Array of XmlKeyset that has all of the record data</returns>
    private XmlKeysetValues[] GetXmlKeysets(XmlDocument xmlDoc, XmlKeysetValues[] definitions, XmlNamespaceManager nsManager)
    {
      List<XmlKeysetValues> vals = new List<XmlKeysetValues>();

      if (definitions.Length != 0)
      {
        foreach (XmlKeysetValues definition in definitions)
        {
          XmlNodeList foundNodes = xmlDoc.SelectNodes(definition.XPath, nsManager);

          foreach (XmlNode node in foundNodes)
          {
            XmlKeysetValues keyset = new XmlKeysetValues();

            keyset.KeysetTypeID = definition.KeysetTypeID;
            keyset.ProcessorID = definition.ProcessorID;

            // Each found node is loaded into its own document so record XPaths are evaluated
            // relative to that node alone. Example: 3 matched nodes produce 3 keysets.
            XmlDocument subDoc = new XmlDocument();
            Meldanix.SecureXmlDocument.SecureLoadXml(subDoc, node.OuterXml);

            keyset.Records = GetXmlIndexValues(subDoc, definition.Records, nsManager);

            // if they passed in a reference node, then search for it with the node
            // from above that we just found.
            if (definition.PrimaryValue != null && definition.PrimaryValue.Length > 0)
            {
              // A primary XPath that matches nothing leaves primaryNode null and the primary value unset.
              XmlNode primaryNode = subDoc.SelectSingleNode(definition.PrimaryValue, nsManager);
              if (primaryNode != null)
                keyset.PrimaryValue = primaryNode.InnerText.Trim();
            }

            vals.Add(keyset);
          }
        }
      }
      return vals.ToArray();
    }

    /// <summary>
    /// Gets the date format to use for a document
    /// </summary>
    /// <param name="xmlDoc">XmlDocument to use to determine format</param>
    /// <param name="format">XmlFormat to use to determine format</param>
    /// <returns>XmlIndexValue containing the date format</returns>
    private XmlIndexValue GetDateFormat(XmlDocument xmlDoc, XmlFormat format)
    {
      XmlIndexValue val = GetXmlIndexValue(xmlDoc, format.XPaths.DateFormats, format.NamespaceManager);

      // An XPath match takes precedence over the format default; with neither, the result is null.
      if (val == null && format.DefaultDateFormat.Length > 0)
      {
        val = new XmlIndexValue();
        val.Value = format.DefaultDateFormat;
      }

      return val;
    }
    #endregion
  }
}
