/*
 * Reads mobile app property records from a named data source and hands every row to the helper
 * object factory, which builds the IMobileAppProp objects. List and by-ID reads go through the
 * stored command data access. The lookup by app and property instead runs its own query on a new
 * database context. The factory call is wrapped in a delegate so the command data access can
 * convert each row it returns.
 */
using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;
using System;
using System.Linq;

namespace Meldanix.WorkView.Core.DataAccess
{
  /// <summary>
  /// Provides data access functions for <see cref="FenteLor.rmmobileappprop"/> objects.
  /// </summary>
  internal class MobileAppPropDataAccess : DataAccessBase<Schema.rmmobileappprop>, IMobileAppPropDataAccess
  {
    /// <summary>
    /// This is the same instance that is passed to the base constructor; it is kept here for the
    /// generic list and by-ID reads.
    /// </summary>
    private readonly IDBCommandDataAccess _dbCommandDataAccess;
    private readonly IHelperObjectFactory _helperObjectFactory;

    #region Fields

    private Meldanix.Data.StaticQuery.IQuery _getMobileAppPropListByAppId =
      Meldanix.Data.StaticQuery.Select.From<Schema.rmmobileappprop>()
                             .Where.Column(Schema.rmmobileappprop.Columns.MOBILEAPPID)
                             .Equals.Value
                             .EndQuery;

    /// <summary>
    /// MAXROWCOUNT(1) caps the result at one row, so an app with repeated entries for one property
    /// yields only the first row the database returns.
    /// </summary>
    private Meldanix.Data.StaticQuery.IQuery _getMobileAppPropByAppId = Meldanix.Data.StaticQuery.Select.From<Schema.rmmobileappprop>()
                                                                                      .Where.Column(Schema.rmmobileappprop.Columns.MOBILEAPPID)
                                                                                      .Equals.Value
                                                                                      .And.Column(Schema.rmmobileappprop.Columns.MOBILEAPPPROPERTY)
                                                                                      .Equals.Value 
                                                                                      .And.MAXROWCOUNT(1)
                                                                                      .EndQuery;

    #endregion //Fields

    #region Constructors

    /// <summary>
    /// Creates an instance of <see cref="MobileAppPropDataAccess"/>.
    /// </summary>
    public MobileAppPropDataAccess(IHelperObjectFactory helperObjectFactory, IDBCommandDataAccess dbCommandDataAccess)
      : base(dbCommandDataAccess)
    {
      _helperObjectFactory = helperObjectFactory;
      _dbCommandDataAccess = dbCommandDataAccess;
    }

    #endregion //Constructors

    #region Methods

    /// <summary>
    /// Get all <see cref="Meldanix.WorkView.IMobileAppProp"/> objects ordered by id.
    /// </summary>
    public ICoreObjectList<IMobileAppProp> GetMobileAppProps(string dataSourceName)
    {
      // The delegate pulls the rmmobileappprop object out of each aggregate row before handing it
      // to the factory.
      Func<Meldanix.Data.StaticQuery.AggregateDataObject, IMobileAppProp> mobileAppPropFunc = aggObj => _helperObjectFactory.CreateMobileAppProp(dataSourceName, aggObj.GetDataObject<Schema.rmmobileappprop>());

      return _dbCommandDataAccess.GetDataObjects<IMobileAppProp, Schema.rmmobileappprop>(dataSourceName, mobileAppPropFunc, Schema.rmmobileappprop.Columns.MOBILEAPPPROPID);
    }

    public IMobileAppProp GetMobileAppPropById(string dataSourceName, long mobileAppPropId)
    {
      Func<Schema.rmmobileappprop, IMobileAppProp> mobileAppPropFunc = dObj => _helperObjectFactory.CreateMobileAppProp(dataSourceName, dObj);

      // Unlike the list reads, FromID passes the schema object itself to the delegate, so no
      // aggregate unwrapping is needed.
      return _dbCommandDataAccess.FromID<IMobileAppProp, Schema.rmmobileappprop>(dataSourceName, mobileAppPropId, mobileAppPropFunc);
    }

    public ICoreObjectList<IMobileAppProp> GetMobileAppPropListByAppId(string dataSourceName, long mobileAppId)
    {

      Func<Meldanix.Data.StaticQuery.AggregateDataObject, IMobileAppProp> mobileAppPropFunc = aggObj => _helperObjectFactory.CreateMobileAppProp(dataSourceName, aggObj.GetDataObject<Schema.rmmobileappprop>());

      // The app ID fills the query's single MOBILEAPPID value slot, so every property row of that
      // app is converted.
      return _dbCommandDataAccess.GetDataObjects<IMobileAppProp>(dataSourceName, _getMobileAppPropListByAppId, 
        mobileAppPropFunc, mobileAppId);

    }

    /// <returns>Returns null, if not found. Otherwise the MobileAppProp object</returns>
    public IMobileAppProp GetMobileAppPropByAppId(string dataSourceName, long mobileAppId, MobileAppProperty mobileAppProperty)
    {
      // Values go in query order: the app ID for MOBILEAPPID, then the enum as int for
      // MOBILEAPPPROPERTY.
      var dataObj = GetNewDatabaseContext(dataSourceName).Execute(_getMobileAppPropByAppId, 
        mobileAppId,(int)mobileAppProperty).FirstOrDefault();

      if (dataObj != null)
      {
        // The row is converted by the factory, as in the list reads, rather than being wrapped
        // directly.
        return _helperObjectFactory.CreateMobileAppProp(dataSourceName, dataObj.GetDataObject<Schema.rmmobileappprop>());
      }

      return null;
    }

    #endregion
  }
}
