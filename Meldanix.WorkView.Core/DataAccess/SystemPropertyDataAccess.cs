/*
 * Reads every row of rmsystemproperties in ascending SYSTEMPROPERTYNAME order and wraps each row
 * in a SystemProperty tied to the data source name. The command data access object is handed to
 * the generic base class. The constructor's own null check runs only after the base constructor
 * has already received it.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// SystemProperty Data DataAccess Object implementation for the Core Object Model
    /// </summary>
    internal class SystemPropertyDataAccess : DataAccessBase<rmsystemproperties>, ISystemPropertyDataAccess
    {
        /// <summary>
        /// All SystemProperties for a given datasource
        /// </summary>
        private IQuery _getAllSystemProperties = Select
            .Columns(rmsystemproperties.Columns.All)
            .From<rmsystemproperties>()
            .OrderAscendingBy
            .Column(rmsystemproperties.Columns.SYSTEMPROPERTYNAME)
            .EndQuery;
    
        #region Construction
        public SystemPropertyDataAccess(IDBCommandDataAccess dbCommandDataAccess)
            : base(dbCommandDataAccess)
        {
            Guard.VerifyArgumentNotNull(dbCommandDataAccess, "dbCommandDataAccess");
        }

        #endregion

        #region public Methods
        /// <summary>
        /// Fetches SystemProperties from a datasource
        /// </summary>
        public ICoreObjectList<ISystemProperty> GetSystemProperties(string dataSourceName)
        {
            var context = GetNewDatabaseContext(dataSourceName);
            var list = new CoreObjectList<ISystemProperty>();
            // The returned list keeps the query's ascending name order. It is empty when the table
            // has no rows.
            foreach (var aggregateDataObject in context.Execute(_getAllSystemProperties))
            {
                list.Add(new SystemProperty(dataSourceName, aggregateDataObject.GetDataObject<rmsystemproperties>()));
            }
            return list;
        }

        #endregion
    }
}
