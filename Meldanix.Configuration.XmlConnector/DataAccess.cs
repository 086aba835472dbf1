using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using FenteLor;
namespace Meldanix.Configuration.XmlConnector
{
  /// <summary>
  /// Data access for XML format records, namespaces and definitions, bound to one data source name
  /// passed to the base class.
  /// </summary>
  class DataAccess : DataAccessBase
  {
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="dataSourceName">Name of the data source to connect to</param>
    public DataAccess(string dataSourceName) : base(dataSourceName)
    {
    }
    #region XML Configuration Manager
    /// <summary>
    /// Retrieves a single XML Format record based on the passed identifier.
    /// </summary>
    /// <param name="id">Identifier of the XML Format to retrieve</param>
    /// <returns>The record found</returns>
    public obxmlformat GetXmlFormat(long id)
    {
      // The filter is on the format number alone, so at most one format record is expected to
      // match.
      WhereClause where = new WhereClause();
      where.Add(obxmlformat.Columns.XMLFORMATNUM, id);
      return this.NewDataOperation().Select<obxmlformat>(where);
    }

    /// <summary>
    /// Retrieves a list XML namespace declaration records that belong to the specified XML Format.
    /// </summary>
    /// <param name="xmlFormatID">XML Format id to retrieve namespaces for</param>
    /// <returns>The resulting list of namespaces</returns>
    public DataObjectList<xmlformatns> GetFormatNamespaces(long xmlFormatID)
    {
      // Returns every namespace row for the format; an unknown format id yields an empty list, not
      // an error.
      WhereClause where = new WhereClause();
      where.Add(xmlformatns.Columns.XMLFORMATNUM, xmlFormatID);
      return this.NewDataOperation().SelectList<DataObjectList<xmlformatns>>(where);
    }

    /// <summary>
    /// This method is used to clear the XML namespace declaration records that belong to a specific XML Format.
    /// </summary>
    /// <param name="xmlFormatID">XML Format id to clear namespace for</param>
    public void ClearNamespacesForFormat(long xmlFormatID)
    {
      // Deletes all namespace rows for the format in one operation; a format with no namespaces
      // deletes nothing.
      WhereClause where = new WhereClause();
      where.Add(xmlformatns.Columns.XMLFORMATNUM, xmlFormatID);
      this.NewDataOperation().Delete<xmlformatns>(where);
    }

    /// <summary>
    /// This method is used to clear all the XML Format Column Definitions that belong to a specific XML Format.
    /// </summary>
    /// <param name="xmlFormatID">XML Format id to clear definitions for</param>
    public void ClearDefinitionsForFormat(long xmlFormatID)
    {
      // Removes every definition row of every tag type for the format, including keyword record
      // children.
      WhereClause where = new WhereClause();
      where.Add(xmlformatdef.Columns.XMLFORMATNUM, xmlFormatID);
      this.NewDataOperation().Delete<xmlformatdef>(where);
    }

    #endregion
  }
}
