/*
 * Wraps one spsdocument row, linking an item number to a configuration number, a list item ID and
 * unique ID, a revision number, a file type extension and flags. Every property reads or writes
 * the data object directly, with no conversion or caching.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Applications.Sharepoint.Services
{
  public class SpsDocumentData : DataObjectContainer<spsdocument>
  {
    #region Properties

    // spsdocnum
    public Int64 ID
    {
      get { return dataObject.spsdocnum; }
      set { dataObject.spsdocnum = value; }
    }

    // spsconfignum
    public Int64 SpsConfigurationID
    {
      get { return dataObject.spsconfignum; }
      set { dataObject.spsconfignum = value; }
    }

    // spslistitemid
    public Int64 SpsListItemID
    {
      get { return dataObject.spslistitemid; }
      set { dataObject.spslistitemid = value; }
    }

    // spsitemrev
    public long SharepointRevision
    {
      // long is the same type as Int64, so this matches the other numeric properties.
      get { return dataObject.spsitemrev; }
      set { dataObject.spsitemrev = value; }
    }

    // itemnum
    public Int64 Itemnum
    {
      get { return dataObject.itemnum; }
      set { dataObject.itemnum = value; }
    }

    // filetypeext
    public String FiletypeExtension
    {
      get { return dataObject.filetypeext; }
      set { dataObject.filetypeext = value; }
    }

    // flags
    public Int64 Flags
    {
      get { return dataObject.flags; }
      set { dataObject.flags = value; }
    }

    // listitemuniqueid
    public String ListItemUniqueID
    {
      get { return dataObject.listitemuniqueid; }
      set { dataObject.listitemuniqueid = value; }
    }

    #endregion
  }
}
