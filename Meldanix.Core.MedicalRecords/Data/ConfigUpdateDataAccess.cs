/*
 * Finds the most recent configupdate row for a configuration table name, using one static query
 * sorted newest first that GetLastUpdated runs with the table name as its only parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.Data
{
    public class ConfigUpdateDataAccess : DataAccessBase
    {
        public ConfigUpdateDataAccess(string datasource)
            : base(datasource)
        {
        }

        /// <summary>
        /// Rows are sorted newest LOGDATE first, so the single mapped result is the latest change
        /// for the table.
        /// </summary>
        public ConfigUpdate GetLastUpdated(string tableName)
        {
            return _getLastUpdated.ExecuteAs<ConfigUpdate>(this.NewDataOperation(), tableName);
        }

        #region Static queries

        /// <summary>
        /// Built once and shared by every instance; its single Value slot takes the table name,
        /// which must match CONFIGTABLENAME exactly.
        /// </summary>
        private static IQuery _getLastUpdated =
            Select.From<configupdate>().Where.Column(configupdate.Columns.CONFIGTABLENAME).Equals.Value
            .OrderDescendingBy.Column(configupdate.Columns.LOGDATE).EndQuery;

        #endregion Static queries
    }
}
