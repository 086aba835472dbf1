/*
 * Reads every fhirpath row from the named data source and turns each one into an FHIRPath made of
 * its number and text. The list is filled completely before it is returned.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.FHIR.Configuration.Data {
    internal sealed class FHIRPathSettingDataAccess {
        private readonly DatabaseContext _dbContext;
        /// <summary>
        /// Only the name is used; the context is created once per instance and reused on every
        /// call.
        /// </summary>
        public FHIRPathSettingDataAccess(string dataSourceName) {
            _dbContext = new DatabaseContext(dataSourceName);
        }

        #region SQL Queries
        private static readonly IQuery _getFHIRPathSetting = Select.From<fhirpath>().EndQuery;
        #endregion

        public IEnumerable<IFHIRPath> GetFHIRPath() {
            IEnumerable<AggregateDataObject> adoCollection = _dbContext.Execute(_getFHIRPathSetting);
            List<IFHIRPath> fhirPathSetting = new List<IFHIRPath>();

            foreach (AggregateDataObject ado in adoCollection) {
                fhirpath fhirSettingDO = ado.GetDataObject<fhirpath>();

                IFHIRPath fhirPath = new FHIRPath(fhirSettingDO.fhirpathnum, fhirSettingDO.fhirpathtext);
                fhirPathSetting.Add(fhirPath);
            }

            return fhirPathSetting;
        }
    }
}
