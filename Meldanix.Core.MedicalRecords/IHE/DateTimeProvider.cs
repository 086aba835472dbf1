/*
 * Holds one shared IDataSourceDateTime behind a static property, and supplies an implementation
 * that reads the clock of a named data source. Initialize must run before Instance is read,
 * because the property returns whatever value was last stored. DataSourceDateTime asks DataSource
 * for the time once when it is built, and again on every read of DataSourceTime.
 */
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
using System;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE {
    public static class DateTimeProvider {

        /// <summary>
        /// Shared by all callers. It stays null until Initialize stores a value, and a later call
        /// replaces that value.
        /// </summary>
        private static IDataSourceDateTime _instance;

        public static IDataSourceDateTime Instance { get { return _instance; } }

        public static void Initialize(IDataSourceDateTime instance){
            Guard.VerifyArgumentNotNull(instance);
            _instance = instance;
        }
    }

    public sealed class DataSourceDateTime : IDataSourceDateTime
    {

        private String _dataSourceName;
        private DateTime _dataSourceTime;

        public DateTime DataSourceTime
        {
            get
            {
                //
                //  Update the data source time
                //
                _dataSourceTime = DataSource.GetDataSourceTime(_dataSourceName);
                return _dataSourceTime;
            }
        }

        public DataSourceDateTime(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
            _dataSourceTime = DataSource.GetDataSourceTime(dataSourceName);
        }
    }
}
