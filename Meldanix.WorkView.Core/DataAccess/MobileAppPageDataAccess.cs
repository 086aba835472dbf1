using Meldanix.Common;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;
using System;
using Schema = FenteLor;
using static FenteLor.rmmobileapppage;

namespace Meldanix.WorkView.Core.DataAccess
{
	/// <summary>
	/// Provides data access functions for <see cref="IMobileAppPage"/> objects.
	/// </summary>
	class MobileAppPageDataAccess : DataAccessBase, IMobileAppPageDataAccess
	{
		#region Fields

		private readonly IDBCommandDataAccess _dbCommandDataAccess;
		private readonly IHelperObjectFactory _helperObjectFactory;

    #endregion

    #region Constructors

    /// <summary>
    /// Creates an instance of <see cref="MobileAppPageDataAccess"/>.
    /// </summary>
    public MobileAppPageDataAccess(IDBCommandDataAccess dbCommandDataAccess,
      IHelperObjectFactory helperObjectFactory)
		{
			_dbCommandDataAccess = dbCommandDataAccess;
			_helperObjectFactory = helperObjectFactory;
		}

		#endregion //Constructors

    #region Methods

    /// <summary>
    /// Get all the Landing components configured on the Mobile App.
    /// </summary>
    /// <param name="dataSourceName">The data source name, <see cref="string"/></param>
    /// <param name="appId">mobile App ID , <see cref="long"/></param>
    public ICoreObjectList<IMobileAppPage> GetMobileAppLandingComponentsByAppId(string dataSourceName, long appId)
		{
			// The query is rebuilt on every call, and it returns every page for the app, not only
			// the landing ones.
			var mobileAppPageQuery = Meldanix.Data.StaticQuery.Select.From<Schema.rmmobileapppage>()
                                                      .Where.Column(Columns.MOBILEAPPID)
																	                    .Equals.Value
																	                    .EndQuery;


			// Each row becomes an object through the helper factory, bound to the same data
			// source.
			Func<Meldanix.Data.StaticQuery.AggregateDataObject, IMobileAppPage> mobileAppPagesFunc = aggObj =>  _helperObjectFactory.CreateMobileAppPage(dataSourceName,aggObj.GetDataObject<Schema.rmmobileapppage>());

			// The app ID fills the single MOBILEAPPID placeholder.
			return _dbCommandDataAccess.GetDataObjects(dataSourceName, mobileAppPageQuery, mobileAppPagesFunc, appId);
		}

    /// <summary>
    ///  Get mobile App pages order by SeqNum.
    /// </summary>
    /// <param name="dataSourceName">The data source name, <see cref="string"/></param>
    public ICoreObjectList<IMobileAppPage> GetMobileAppPages(string dataSourceName)
    {
      Func<Meldanix.Data.StaticQuery.AggregateDataObject, IMobileAppPage> mobileAppPagesFunc = aggObj => _helperObjectFactory.CreateMobileAppPage(dataSourceName, aggObj.GetDataObject<Schema.rmmobileapppage>());

      // Every page row is read, ordered by SEQNUM.
      return _dbCommandDataAccess.GetDataObjects<IMobileAppPage, Schema.rmmobileapppage>(dataSourceName, mobileAppPagesFunc, Columns.SEQNUM);
    }

		#endregion Methods
	}
}
