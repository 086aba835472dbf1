/*
 * Exposes the fhirsettings table of one data source as FHIRSetting objects, one per row.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Meldanix.Core.FHIR.Configuration.Data {
    internal sealed class FHIRSettingDataAccess {
        private readonly DatabaseContext _dbContext;
        public FHIRSettingDataAccess(string dataSourceName) {
            _dbContext = new DatabaseContext(dataSourceName);
        }

        #region SQL Queries
        private static readonly IQuery _getAllFHIRSettings = Select
                                                                .From<fhirsettings>()
                                                                .EndQuery;
        #endregion

        /// <summary>
        /// The Select is deferred, so FHIRSetting objects are built while the caller enumerates the
        /// result and built again on each further enumeration; call ToList to keep a single set.
        /// </summary>
        public IEnumerable<FHIRSetting> GetFHIRSettings() {
            return _dbContext.Execute(_getAllFHIRSettings)
                            .Select(ado => new FHIRSetting(ado.GetDataObject<fhirsettings>()));
        }
    }
}
