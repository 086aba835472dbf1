using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.SmartOnFhir
{
    /// <summary>
    /// Reads and writes rows in the FHIR settings table whose type is 2; each row maps an
    /// application ID to the blob holding its JSON settings.
    /// </summary>
    internal sealed class ConfigurationDataAccess
    {
        private readonly DatabaseContext _dbContext;

        // Gets the SMART ON FHIR settings from the FHIR settings table. Each row references an OBBlob record holding
        // the settings as JSON. Note that if anything other than SMART on FHIR settings
        // need to get access to this, we'll have to add some options as to not hardcode 'FHIRSETTINGTYPE = 2'.
        private static readonly IQuery _getSmartOnFhirSettings =
            Select.From<fhirsettings>()
                .Where.Column(fhirsettings.Columns.FHIRSETTINGTYPE).Equals.ConstantValue(2L)
                .EndQuery;

        /// <summary>
        /// Same filter as the full query, plus a match on the setting value, which holds the
        /// application ID.
        /// </summary>
        private static readonly IQuery _getSmartOnFhirSettingById =
            Select.From<fhirsettings>()
                .Where.Column(fhirsettings.Columns.FHIRSETTINGTYPE).Equals.ConstantValue(2L)
                    .And.Column(fhirsettings.Columns.FHIRSETTINGVALUE).Equals.Value
                .EndQuery;

        public ConfigurationDataAccess(string dataSourceName)
        {
            _dbContext = new DatabaseContext(dataSourceName);
        }

        public IDictionary<string, FhirSettings> GetSmartOnFhirSettings()
        {
            // ToDictionary throws on a duplicate key, so two type-2 rows with the same application
            // ID make the whole load fail.
            return _dbContext.Execute(_getSmartOnFhirSettings)
                .Select(s => new FhirSettings(s.GetDataObject<fhirsettings>()))
                .ToDictionary(s => s.Value, s => s);
        }

        /// <summary>
        /// Inserts a record into the FHIR settings table whose setting value matches the application ID.
        /// This will allow the SMART on FHIR configuration settings to save during initialization.
        /// </summary>
        /// <param name="clientID">The client ID which is found within the JSON settings.</param>
        /// <param name="blobNum">The OBBlobNum which represents which location the JSON will be stored in the OBBlob table.</param>
        public void InsertSmartOnFhirSetting(string clientID, long blobNum)
        {
            // The type must be 2 and the value must be the client ID so that both queries above
            // can find this row again.
            var newSetting = new fhirsettings
            {
                fhirsettingtype = 2,
                fhirsettingvalue = clientID,
                obblobnum = blobNum,
            };
            _dbContext.Insert(newSetting, false);
        }

        public FhirSettings GetSmartOnFhirSettingById(string applicationId)
        {
            // If several rows share the ID, only the first returned is used; none gives null.
            return _dbContext.Execute(_getSmartOnFhirSettingById, applicationId)
                .Select(ado => new FhirSettings(ado.GetDataObject<fhirsettings>()))
                .FirstOrDefault();
        }
    }
}
