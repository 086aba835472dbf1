namespace Meldanix.Core.FHIR.Configuration
{
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Common;
    using Meldanix.Common.Core.FHIR;
    using Meldanix.Core.FHIR.Configuration.Data;
    using FenteLor;
    using Guard = Meldanix.Common.Guard;

    /// <summary>
    /// Represents FHIRSetting data.
    /// </summary>
    public sealed class FHIRSetting
    {
        private readonly fhirsettings _dataObject;

        /// <summary>
        /// Gets the technical key.
        /// </summary>
        public long ID
        {
            get { return _dataObject.fhirsettingnum; }
        }

        /// <summary>
        /// Gets the setting type.
        /// </summary>
        public FHIRSettingsType Type
        {
            // The stored text is parsed on every read, so an unknown type string fails when Type
            // is read, not when the row is loaded.
            get { return Enum<FHIRSettingsType>.Parse(_dataObject.fhirsettingtype); }
        }

        /// <summary>
        /// Gets the setting value.
        /// </summary>
        public string Value
        {
            get { return _dataObject.fhirsettingvalue; }
        }

        /// <summary>
        /// Gets the flags for this setting.
        /// </summary>
        public long Flags
        {
            get { return _dataObject.flags; }
        }

        /// <summary>
        /// Gets the object blob number.
        /// </summary>
        public long OBBlobNum
        {
            get { return _dataObject.obblobnum; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FHIRSetting"/> class.
        /// </summary>
        /// <param name="dataObject">The backing object for this instance.</param>
        public FHIRSetting(fhirsettings dataObject)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            _dataObject = dataObject;
        }

        /// <summary>
        /// Finds and returns FHIRSetting with type FHIREnvironmentId.
        /// </summary>
        /// <param name="dataSource">The datasource.</param>
        /// <returns>The single FHIRSetting in the system.</returns>
        public static FHIRSetting GetFHIREnvironmentId(string dataSource) => GetCachedFHIRSettings(dataSource)
                .FirstOrDefault(s => s.Type == FHIRSettingsType.FHIREnvironmentId);

        /// <summary>
        /// Settings are cached per data source under CacheKey.FHIRSettingsList and loaded from the
        /// database only on the first call.
        /// </summary>
        private static IEnumerable<FHIRSetting> GetCachedFHIRSettings(string dataSource)
        {
            return CoreUtility.GetDatasourceCollection(dataSource, dsn =>
            {
                var dao = new FHIRSettingDataAccess(dsn);

                // Every lookup runs a linear scan over this list, parsing each row's type as it
                // goes.
                return dao.GetFHIRSettings();
            }, CacheKey.FHIRSettingsList);
        }
    }
}
