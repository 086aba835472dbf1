/*
 * Loads mobile fab records from a named data source and turns each rmmobilefab row into an
 * IMobileFab through the helper factory. Both lookups give the shared command data access either
 * an id or a query, plus a converter lambda. The factory decides how rows become objects, and the
 * command layer runs the query.
 */
using System;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.Common;
using Meldanix.Logging;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// IMobileFab data access
    /// </summary>
    internal class MobileFabDataAccess : DataAccessBase, IMobileFabDataAccess
    {
        #region Fields

        private readonly IHelperObjectFactory _helperObjectFactory;
        private readonly IDBCommandDataAccess _dbCommandDataAccess;

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public MobileFabDataAccess(IDBCommandDataAccess dbCommandDataAccess, IHelperObjectFactory helperObjectFactory)
        {
            _helperObjectFactory = helperObjectFactory;
            _dbCommandDataAccess = dbCommandDataAccess;
        }
        #endregion

        #region IMobileFabDataAccess Implementation
        /// <see cref="IMobileFabDataAccess.GetMobileFabById(string, long)"/>
        public IMobileFab GetMobileFabById(string dataSourceName, long mobileFabId)
        {
            // The lambda captures dataSourceName, so each fab the factory creates is built for the
            // source it was read from.
            Func<rmmobilefab, IMobileFab> func = (dObj) => _helperObjectFactory.CreateMobileFab(dataSourceName, dObj);
            return _dbCommandDataAccess.FromID<IMobileFab, rmmobilefab>(dataSourceName, mobileFabId, func);
        }

        ///  <see cref="IMobileFabDataAccess.GetAllMobileFabForMobileComponent(string, long)"/>
        public ICoreObjectList<IMobileFab> GetAllMobileFabForMobileComponent(string dataSourceName, long mobileComponentId)
        {
            Func<AggregateDataObject, IMobileFab> func = (aggObj) => _helperObjectFactory.CreateMobileFab(dataSourceName, aggObj.GetDataObject<rmmobilefab>());
            // The single Value placeholder is filled by mobileComponentId below. Ascending SEQNUM
            // means fabs with sequence numbers 3, 1, 2 come back as 1, 2, 3.
            IQuery theQuery = Select.From<rmmobilefab>().Where.Column(rmmobilefab.Columns.MOBILECOMPONENTID).Equals.Value.OrderAscendingBy.Column(rmmobilefab.Columns.SEQNUM).EndQuery;
            return _dbCommandDataAccess.GetDataObjects(dataSourceName, theQuery, func, mobileComponentId);
        }
        #endregion
    }
}
