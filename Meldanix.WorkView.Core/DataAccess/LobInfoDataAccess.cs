/*
 * Reads LOB info records from a named data source and wraps each row in a LobInfo bound to that
 * source. Three prebuilt queries cover the lookups: by object type and object ID together, by LOB
 * configuration ID, and all rows with no filter. The single-record lookups keep only the first
 * returned row and give null when none match, while the list lookup wraps every row.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Types;
using Meldanix.WorkView.Data;
using System.Linq;
using Guard = Meldanix.Common.Guard;
using Schema = FenteLor;

namespace Meldanix.WorkView.Core.DataAccess
{
  /// <summary>
  /// Provides database functionality for <see cref="ILobInfo"/>.
  /// </summary>
  class LobInfoDataAccess : DataAccessBase, ILobInfoDataAccess
  {
    /// <summary>
    /// Both value slots must be filled in order: the object type for OBJECTTYPE, then the object ID
    /// for OBJECTID.
    /// </summary>
    private Meldanix.Data.StaticQuery.IQuery _queryInfoByTypeAndId = Meldanix.Data.StaticQuery.Select.Columns(Schema.rmlobinfo.Columns.All)
                                                             .From<Schema.rmlobinfo>()
                                                             .Where.Column(Schema.rmlobinfo.Columns.OBJECTTYPE)
                                                             .Equals.Value
                                                             .And.Column(Schema.rmlobinfo.Columns.OBJECTID)
                                                             .Equals.Value
                                                             .EndQuery;

    private Meldanix.Data.StaticQuery.IQuery _queryInfoByConfigId = Meldanix.Data.StaticQuery.Select.Columns(Schema.rmlobinfo.Columns.All)
                                                                                  .From<Schema.rmlobinfo>()
                                                                                  .Where.Column(Schema.rmlobinfo.Columns.LOBCONFIGID)
                                                                                  .Equals.Value
                                                                                  .EndQuery;

    /// <summary>
    /// Has no Where clause, so GetLOBInfos receives every row in the table.
    /// </summary>
    private Meldanix.Data.StaticQuery.IQuery _queryAllLobInfos = Meldanix.Data.StaticQuery.Select.Columns(Schema.rmlobinfo.Columns.All)
                                                                               .From<Schema.rmlobinfo>()
                                                                               .EndQuery;

    /// <summary>
    /// Creates and instance of LobInfoDataAccess.
    /// </summary>
    public LobInfoDataAccess()
    {
    }

        #region ILobInfoDataAccess Members

    /// <summary>
    /// Gets a <see cref="ILobInfo"/> object by the contained object type and object ID.
    /// </summary>
    public ILobInfo GetLOBInfo(string dataSourceName, long objectType, long objectId)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
      // objectType and objectId are passed in the same order as the query's conditions; swapping
      // them would match the wrong rows.
      var dataObj = GetNewDatabaseContext(dataSourceName).Execute(_queryInfoByTypeAndId, objectType, objectId).FirstOrDefault();

      if (dataObj == null)
      {
        return null;
      }

      Schema.rmlobinfo lobSchema = dataObj.GetDataObject<Schema.rmlobinfo>();
      return new LobInfo(dataSourceName, lobSchema);
    }

    /// <summary>
    /// Gets a <see cref="ILobInfo"/> object by LOB Configuration ID.
    /// </summary>
    public ILobInfo GetLOBInfo(string dataSourceName, long lobConfigId)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
      // Only the first row for the configuration ID is used; a null result means no record matched
      // that configuration ID.
      var dataObj = GetNewDatabaseContext(dataSourceName).Execute(_queryInfoByConfigId, lobConfigId).FirstOrDefault();

      if (dataObj == null)
      {
        return null;
      }

      Schema.rmlobinfo lobSchema = dataObj.GetDataObject<Schema.rmlobinfo>();
      return new LobInfo(dataSourceName, lobSchema);
    }

    /// <summary>
    /// Gets the LOB infos.
    /// </summary>
    /// <returns>List of <see cref="ILobInfo"/> objects.</returns>
    public ICoreObjectList<ILobInfo> GetLOBInfos(string dataSourceName)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
      // One context is created here and used for the whole enumeration below.
      Meldanix.Data.DatabaseContext db = GetNewDatabaseContext(dataSourceName);
      var lobInfos = new CoreObjectList<ILobInfo>();

      // An empty table leaves the loop unrun and returns an empty list rather than null; otherwise
      // each row becomes its own LobInfo, in the order the query returns them.
      foreach (var dataObj in db.Execute(_queryAllLobInfos))
      {
        var lobInfo = new LobInfo(dataSourceName, dataObj.GetDataObject<Schema.rmlobinfo>());
        lobInfos.Add(lobInfo);
      }
      
      return lobInfos;
    }

    #endregion
  }
}
