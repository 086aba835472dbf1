/*
 * Wraps a text row, with its ID, the text value and the ID of the source attribute, each read and
 * written straight through to the data object.
 */
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core
{
  public class Text : BasicDataObjectContainer<rmtext>, IText
  {
    #region CTOR and BrethrenCTORs
    internal Text(string dataSourceName, rmtext dataObject)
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
    public long ID
    {
      get { return DataObject.textid; }
      set { DataObject.textid = value; }
    }
    /// <summary>
    /// The text itself lives in the rmtext_ field of the data object.
    /// </summary>
    public string Value
    {
      get { return DataObject.rmtext_; }
      set { DataObject.rmtext_ = value; }
    }
    public long SourceAttrID
    {
      get { return DataObject.sourceattrid; }
      set { DataObject.sourceattrid = value; }
    }
  }
}
