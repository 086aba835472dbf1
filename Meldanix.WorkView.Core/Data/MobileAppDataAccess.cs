/*
 * Reads mobile app records for a data source and turns each row into an IMobileApp through the
 * helper object factory. Every query goes through the metadata list data access supplied to the
 * base class. It serves three reads: a full list sorted by id, a list of draft apps for one
 * application, and a single lookup by id. Both private CreateMobileApp overloads end at the same
 * factory call; the first one pulls the rmmobileapp data object out of an aggregate row.
 */
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView.Core.Data;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Data
{
  internal class MobileAppDataAccess : DataAccessBase<rmmobileapp>, IMobileAppDataAccess
  {
    private readonly IHelperObjectFactory _helperObjectFactory;

    public MobileAppDataAccess(
      IMetadataListDataAccess metadataListDataAccess,
      IHelperObjectFactory helperObjectFactory) : base(metadataListDataAccess)
    {
      _helperObjectFactory = helperObjectFactory;
    }

    /// <summary>
    /// Used by the list queries, which receive aggregate rows rather than typed data objects.
    /// </summary>
    private IMobileApp CreateMobileApp(string dataSourceName, AggregateDataObject aggObj)
    {
      return CreateMobileApp(dataSourceName, aggObj.GetDataObject<rmmobileapp>());
    }

    private IMobileApp CreateMobileApp(string dataSourceName, rmmobileapp dObj)
    {
      return _helperObjectFactory.CreateMobileApp(dataSourceName, dObj);      
    }

    public ICoreObjectList<IMobileApp> GetAllMobileApps(string dataSourceName)
    {
      // We are only returning these in OBID order to maintain consistency
      return MetadataListDataAccess.GetDataObjects<IMobileApp, rmmobileapp>(dataSourceName,
                                                                            aggObj =>
                                                                            {
                                                                              return CreateMobileApp(dataSourceName,
                                                                                                     aggObj);
                                                                            },
                                                                            rmmobileapp.Columns.MOBILEAPPID);
    }

    public ICoreObjectList<IMobileApp> GetLatestDraftMobileApps(string dataSourceName, long applicationId)
    {
      // The query's one value slot is filled with applicationId below, so only that application's
      // apps are returned.
      IQuery query = Select.From<rmmobileapp>().Where.Column(rmmobileapp.Columns.RMAPPLICATIONID).Equals.Value.EndQuery;
      ICoreObjectList<IMobileApp> unsortedMobileApps = MetadataListDataAccess.GetDataObjects(dataSourceName, query,
                                                                         aggObj =>
                                                                         {
                                                                           return CreateMobileApp(dataSourceName, aggObj);
                                                                         },
                                                                         applicationId);

      CoreObjectList<IMobileApp> mobileApps = new CoreObjectList<IMobileApp>();
      //Since we can't do a Min function in our query tooling, we're doing the check here.
      foreach (IMobileApp mobileApp in unsortedMobileApps)
      {
        if (mobileApp.IsDraft)
        {
          mobileApps.Add(mobileApp);
        }
      }

      return mobileApps;
    }

    /// <summary>
    /// Gets the mobile app matching the parameter list, or null if not found
    /// </summary>
    public IMobileApp GetMobileAppById(string dataSourceName, long mobileAppId)
    {
      // FromID returns null when no row has this id, so the factory is called only for a found
      // row.
      return MetadataListDataAccess.FromID<IMobileApp,rmmobileapp>(dataSourceName, mobileAppId, dObj=> CreateMobileApp(dataSourceName,dObj));
    }
  }
}
