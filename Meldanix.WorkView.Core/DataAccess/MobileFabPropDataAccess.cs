/*
 * Reads the properties that belong to one mobile fab and converts each rmmobilefabprop row to an
 * IMobileFabProp through the helper factory. The query and a converter lambda go to the shared
 * command data access, which runs the query and hands each result to the converter.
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
    /// IMobileFabProp data access
    /// </summary>
    internal class MobileFabPropDataAccess : DataAccessBase, IMobileFabPropDataAccess
    {
        #region Fields
        private readonly IDBCommandDataAccess _dbCommandDataAccess;
        private readonly IHelperObjectFactory _helperObjectFactory;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public MobileFabPropDataAccess(IDBCommandDataAccess dbCommandDataAccess, IHelperObjectFactory helperObjectFactory)
        {
            _dbCommandDataAccess = dbCommandDataAccess;
            _helperObjectFactory = helperObjectFactory;
        }
        #endregion

        #region IMobileFabPropDataAccess Implementation
        ///  <see cref="IMobileFabPropDataAccess.GetAllMobileFabPropsForFab(string, long)"/>
        public ICoreObjectList<IMobileFabProp> GetAllMobileFabPropsForFab(string dataSourceName, long mobileComponentId)
        {
            Func<AggregateDataObject, IMobileFabProp> func = (aggObj) => _helperObjectFactory.CreateMobileFabProp(dataSourceName, aggObj.GetDataObject<rmmobilefabprop>());
            // No ordering is applied, so the props come back in whatever order the database
            // returns. The only placeholder is the Value compared with MOBILEFABID.
            IQuery theQuery = Select.From<rmmobilefabprop>().Where.Column(rmmobilefabprop.Columns.MOBILEFABID).Equals.Value.EndQuery;
            // The argument named mobileComponentId fills that placeholder, so it is matched
            // against the MOBILEFABID column.
            return _dbCommandDataAccess.GetDataObjects(dataSourceName, theQuery, func, mobileComponentId);
        }
        #endregion
    }
}
