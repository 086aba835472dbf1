using System;
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using FenteLor;

namespace Meldanix.Configuration.XmlConnector
{
  /// <summary>
  /// Class used to support configuration of the XML Connector.
  /// This class does the actual insert/updates to the database and can be used
  /// by custom interface implementations
  /// </summary>
  public class XmlConfigurationManager
  {
    #region Private Members

    /// <summary>
    /// Only the data source name is kept; each method opens its own DataAccess, so no connection
    /// outlives a call.
    /// </summary>
    private string _dataSource;

    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    public XmlConfigurationManager(string dataSource)
    {
      _dataSource = dataSource;
    }

    /// <summary>
    /// Retrieves a single XML Format record based on the passed identifier.
    /// </summary>
    /// <param name="id">Identifier of the XML Format to retrieve</param>
    /// <returns>The record found</returns>
    public obxmlformat GetXmlFormat(long id)
    {
      DataAccess dao = new DataAccess(_dataSource);
      return dao.GetXmlFormat(id);
    }

    /// <summary>
    /// This method is used to create a new XML Format in the database.
    /// This record will track the document type, file type and date format
    /// for the format, as well as where to find each of these.
    /// </summary>
    /// <param name="name">Name of the new XML Format</param>
    /// <param name="docTypeID">Document Type identifier for documents found in this format</param>
    /// <param name="fileTypeID">Default File Type identifier for documents found in this format</param>
    /// <param name="dateFormat">Default Date Format to use to index date values</param>
    /// <returns>The inserted XML Format record</returns>
    public obxmlformat CreateFormat(string name, long docTypeID, long fileTypeID, string dateFormat)
    {
      // The record number is not set here; the Insert call is expected to fill it, and the
      // returned object is the one passed to Insert.
      obxmlformat xmlFormat = new obxmlformat();
      xmlFormat.itemtypenum = docTypeID;
      xmlFormat.filetypenum = fileTypeID;
      xmlFormat.ediname = name;
      xmlFormat.xmldateformat = dateFormat;

      DataAccess dao = new DataAccess(_dataSource);
      dao.Insert(xmlFormat);
      return xmlFormat;
    }

    /// <summary>
    /// This method is used to index a document date value. The expected XPath value
    /// should be an absolute reference to an XML attribute reference.
    /// </summary>
    /// <param name="xmlFormat">XmlFormat to add document date definition for</param>
    /// <param name="xpath">XPath string to determine the location of the date in the XML</param>
    public void AddDocumentDateDefinition(obxmlformat xmlFormat, string xpath)
    {
      // Tag type 3 marks a document date definition; both tag numbers stay 0 because a date has no
      // keyword type.
      xmlformatdef record = new xmlformatdef();
      record.xmlformatnum = xmlFormat.xmlformatnum;
      record.tagtype = 3;
      record.tagnum1 = 0;
      record.tagnum2 = 0;
      record.xpath = xpath;

      DataAccess dao = new DataAccess(_dataSource);
      dao.Insert(record);
    }

    /// <summary>
    /// Adds a keyword index type and corresponding XPath to the XML Format definitions.
    /// The XPath should be an absolute reference to an XML attribute
    /// </summary>
    /// <param name="xmlFormat">XmlFormat to add keyword definition to</param>
    /// <param name="kwdTypeID">Keyword Type ID to define</param>
    /// <param name="xpath">XPath string to determine the keyword value from in the XML</param>
    public void AddKeywordDefinition(obxmlformat xmlFormat, long kwdTypeID, string xpath)
    {
      // Record type 0 marks a standalone keyword that belongs to no keyword record.
      xmlformatdef record = createKeywordDef(xmlFormat, 0, kwdTypeID, xpath);

      DataAccess dao = new DataAccess(_dataSource);
      dao.Insert(record);
    }

    /// <summary>
    /// Adds a keyword record index type and corresponding XPath to the XML Format definitions.
    /// The XPath should be an absolute reference to an XML node. 
    /// All child node keywords will be indexed under the keyword record.
    /// </summary>
    /// <param name="xmlFormat">XmlFormat to add keyword record definition to</param>
    /// <param name="krTypeID">Keyword Type ID to define</param>
    /// <param name="xpath">XPath string to determine the keyword value from in the XML</param>
    /// <param name="recKwdTypes">Keywords to index when the found XPath is encountered</param>
    public void AddKeywordRecordDefinition(
        obxmlformat xmlFormat, 
        long krTypeID, 
        string xpath,
        List<KeyValuePair<long, string>> recKwdTypes)
    {
      // Tag type 4 marks the keyword record itself, with its type in tagnum1; the child keywords
      // below point back to it through tagnum2.
      xmlformatdef recordDef = new xmlformatdef();
      recordDef.xmlformatnum = xmlFormat.xmlformatnum;
      recordDef.tagtype = 4;
      recordDef.tagnum1 = krTypeID;
      recordDef.tagnum2 = 0;
      recordDef.xpath = xpath;

      // The record row is inserted before its keywords; the rows are separate inserts, so a
      // failure partway leaves the record with only some keywords.
      DataAccess dao = new DataAccess(_dataSource);
      dao.Insert(recordDef);

      //Now loop through all the rec kwd defs and save as 1 record per keyword.
      foreach (KeyValuePair<long, string> kwdTypeValue in recKwdTypes)
      {
        // Each pair is keyword type id and XPath; the keyword record type goes into tagnum2 to tie
        // it to the record above.
        xmlformatdef kwdDef = createKeywordDef(xmlFormat, krTypeID, kwdTypeValue.Key, kwdTypeValue.Value);
        dao.Insert(kwdDef);
      }
    }

    /// <summary>
    /// Creates XmlFormatDef record for the keyword passed in.
    /// </summary>
    /// <param name="xmlFormat">XML Format object to create the definition for</param>
    /// <param name="kwdRecTypeID">Keyword Record Type ID to define. Use 0 for non-record types</param>
    /// <param name="kwdTypeID">Keyword Type ID to define.</param>
    /// <param name="xpath">XPath string to determine the keyword value from in the XML</param>
    /// <returns>The new keyword definition record</returns>
    private static xmlformatdef createKeywordDef(
            obxmlformat xmlFormat,
            long kwdRecTypeID,
            long kwdTypeID,
            string xpath)
    {
      // Tag type 1 marks a keyword; tagnum1 holds the keyword type and tagnum2 the record type, or
      // 0 when standalone.
      return new xmlformatdef
      {
        xmlformatnum = xmlFormat.xmlformatnum,
        tagtype = 1,
        tagnum1 = kwdTypeID,
        tagnum2 = kwdRecTypeID,
        xpath = xpath
      };
    }

    /// <summary>
    /// This method is used to define a namespace for an XPath
    /// </summary>
    /// <param name="xmlFormat">XML Format object to add the namespace for</param>
    /// <param name="prefix">Prefix for the namespace</param>
    /// <param name="uri">Uri for the namespace</param>
    public void AddNamespace(obxmlformat xmlFormat, string prefix, string uri)
    {
      // The prefix and URI are stored as given; nothing here checks for a duplicate prefix on the
      // same format.
      xmlformatns record = new xmlformatns();
      record.xmlformatnum = xmlFormat.xmlformatnum;
      record.xmlprefix = prefix;
      record.xmluri = uri;

      DataAccess dao = new DataAccess(_dataSource);
      dao.Insert(record);
    }

    /// <summary>
    /// Retrieves a Data Access Layer list of the XML namespaces specified for the given xml format id.
    /// </summary>
    /// <param name="xmlFormatID">XML Format to retrive namespaces for</param>
    /// <returns>List of namespace DAL objects accociated with the XmlFormat</returns>
    public DataObjectList<xmlformatns> GetFormatNamespaces(long xmlFormatID)
    {
      DataAccess dao = new DataAccess(_dataSource);
      return dao.GetFormatNamespaces(xmlFormatID);
    }

    /// <summary>
    /// Method that resets an xml format to a default state.
    /// Clears all definitions and namespaces.
    /// </summary>
    /// <param name="xmlFormat">XmlFormat object to clear</param>
    public void Clear(obxmlformat xmlFormat)
    {
      // The format record itself is kept; only its namespaces and definitions are deleted, in two
      // separate operations.
      DataAccess dao = new DataAccess(_dataSource);

      dao.ClearNamespacesForFormat(xmlFormat.xmlformatnum);
      dao.ClearDefinitionsForFormat(xmlFormat.xmlformatnum);
    }
  }
}
