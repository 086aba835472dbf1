/*
 * Wraps the deficiency popup's system-wide options row for one data source and exposes the patient
 * context sync flag. GetSystemOptions is the entry point: it checks the data source name and
 * returns the instance from a per-data-source cache, whose loader reads it through
 * SystemOptionsDataAccess.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal sealed class SystemOptions : CoreDataObjectContainerDataSourceBased<defpopsysoptions>
    {
        /// <summary>
        /// Marked with the error flag set to true, so a direct call to this constructor in code
        /// fails to compile.
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public SystemOptions()
        {
        }

        private SystemOptions(string dataSourceName)
        {
            Guard.VerifyArgumentNotNull(dataSourceName, nameof(dataSourceName));

            DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Any positive stored value counts as enabled.
        /// </summary>
        public bool IsPatientContextSyncEnabled => dataObject.ptcontextsync > 0;

        #region BLL Connected Methods

        internal static SystemOptions GetSystemOptions(string dataSourceName)
        {
            // Rejects empty and whitespace-only names as well as null, a stricter check than the
            // private constructor makes.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // The options are cached per data source under this key, so database changes may not
            // show until the cache is refreshed.
            return CoreUtility.GetDatasourceCollection<SystemOptions>(dataSourceName,
                (dsn) => new SystemOptionsDataAccess(dsn).GetSystemOptions(), CacheKey.MRDeficiencyPopMedicalSystemSettings);
        }

        #endregion BLL Connected Methods
    }
}
