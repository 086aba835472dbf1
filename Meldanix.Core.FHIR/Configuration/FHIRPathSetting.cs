namespace Meldanix.Core.FHIR.Configuration
{
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Core.FHIR.Configuration.Data;
    using FenteLor;

    /// <summary>
    /// Represents FHIRPath data.
    /// </summary>
    public sealed class FHIRPathSetting
    {
        private readonly fhirpath _dataObject;

        /// <summary>
        /// Gets the technical key.
        /// </summary>
        public long ID
        {
            get { return _dataObject.fhirpathnum; }
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        public string FHIRPathText
        {
            get { return _dataObject.fhirpathtext; }
        }

        /// <summary>
        /// Gets the flags for this fhirpath.
        /// </summary>
        public long Flags
        {
            get { return _dataObject.flags; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FHIRPathSetting"/> class.
        /// </summary>
        public FHIRPathSetting() => _dataObject = new fhirpath();

        /// <summary>
        /// Get an IFHIRPath given the Id.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource to load FHIR Path Info.</param>
        /// <param name="Id">Technical Id.</param>
        /// <returns>Configuration FHIR Paths.</returns>
        public static IFHIRPath GetFHIRPath(string dataSourceName, long Id)
        {
            // A missing ID leaves the out value null, and null is what callers get back.
            getCachedFHIRPath(dataSourceName).TryGetValue(Id, out IFHIRPath configFhirPath);
            return configFhirPath;
        }

        private static IReadOnlyDictionary<long, IFHIRPath> getCachedFHIRPath(string dataSourceName)
        {
            // The dictionary is built once per data source name under CacheKey.FHIRPath,
            // and later calls reuse it.
            return CoreUtility.GetDatasourceCollection(dataSourceName, dsn =>
            {
                var dao = new FHIRPathSettingDataAccess(dsn);
                // ToDictionary throws if two rows share an ID, so the whole load fails rather than
                // choosing one.
                return dao.GetFHIRPath().ToDictionary(d => d.ID);
            }, CacheKey.FHIRPath);
        }
    }
}
