/*
 * Wraps a row of system properties, a name and value pair with an ID, passing every read and write
 * straight to the data object.
 */
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core
{
  public class SystemProperty : BasicDataObjectContainer<rmsystemproperties>, ISystemProperty
  {
    #region CTOR and BrethrenCTORs
    /// <summary>
    /// Stores the data source name as given, with no check for null or empty.
    /// </summary>
    internal SystemProperty(string dataSourceName, rmsystemproperties dataObject)
      : base(dataObject)
    {
      DataSourceName = dataSourceName;
    }
    #endregion

    public string DataSourceName
    {
      get;
      private set;
    }
    [DatabaseColumn("systempropertyid")]
    public long ID
    {
      get { return DataObject.systempropertyid; }
      set { DataObject.systempropertyid = value; }
    }
    [DatabaseColumn("systempropertyname")]
    public string Name
    {
      get { return DataObject.systempropertyname; }
      set { DataObject.systempropertyname = value; }
    }
    [DatabaseColumn("systempropertyvalue")]
    public string Value
    {
      get { return DataObject.systempropertyvalue; }
      set { DataObject.systempropertyvalue = value; }
    }
  }
}
