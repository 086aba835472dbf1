using Meldanix.Common;
using Meldanix.Common.Core.FHIR;
using Meldanix.Logging;
using FenteLor;
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Extensions.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.SmartOnFhir
{
    /// <summary>
    /// Wraps one FHIR settings row and loads or saves the SMART on FHIR settings it points to.
    /// </summary>
    internal sealed class FhirSettings
    {
        public long ID { get { return _dataObject.fhirsettingnum; } }

        /// <summary>
        /// Parsing throws if the stored type number has no matching enum member.
        /// </summary>
        public FHIRSettingsType Type { get { return Enum<FHIRSettingsType>.Parse(_dataObject.fhirsettingtype); } }

        public string Value { get { return _dataObject.fhirsettingvalue; } }

        public long Flags { get { return _dataObject.flags; } }

        // Indicates the location of the JSON massaged SMART on FHIR configuration that RAPID uses
        public long OBBlobNum { get { return _dataObject.obblobnum; } }

        private readonly fhirsettings _dataObject;

        public FhirSettings(fhirsettings dataObject)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            _dataObject = dataObject;
        }

        public static SmartOnFhirSettings GetSmartOnFhirSettingsByAppId(string dataSource, string applicationId)
        {
            Guard.StringIsNotNullOrWhitespace(dataSource, nameof(dataSource));
            Guard.StringIsNotNullOrWhitespace(applicationId, nameof(applicationId));

            SmartOnFhirSettings returnVal = null;
            // A row with no readable blob also ends as null, since the blob reader returns null on
            // a parse failure.
            var fhirSetting = GetSmartOnFHIRSettingEntry(dataSource, applicationId);
            if (fhirSetting != null)
            {
                returnVal = FHIRSettingsBlob.GetSmartOnFhirConfiguration(dataSource, fhirSetting.OBBlobNum);
            }
            return returnVal;
        }

        public static long SaveSmartOnFhirSettings(string dataSource, SmartOnFhirSettings settings)
        {
            Guard.StringIsNotNullOrWhitespace(dataSource, nameof(dataSource));
            Guard.VerifyArgumentNotNull(settings, nameof(settings));

            long obblobnum;

            // Lookup goes through the cache first, so a row added by another process may be missed
            // there and then found by the direct database query.
            var fhirSetting = GetSmartOnFHIRSettingEntry(dataSource, settings.ID);

            // The blob is inserted before the row so the row can hold the new blob number; if the
            // row insert fails, the blob is left with nothing pointing to it.
            if (fhirSetting == null)
            {
                //If the setting doesn't exist, create it first
                obblobnum = FHIRSettingsBlob.AddSmartOnFhirConfiguration(dataSource, settings);

                ConfigurationDataAccess dataAccess = new ConfigurationDataAccess(dataSource);
                dataAccess.InsertSmartOnFhirSetting(settings.ID, obblobnum);

            }
            else
            {
                //If the setting exists, update it
                obblobnum = fhirSetting.OBBlobNum;
                // The blob number stays the same on update; the update clears the cached settings
                // for this blob so the next read loads the new values.
                FHIRSettingsBlob.UpdateSmartOnFhirConfiguration(dataSource, obblobnum, settings);
            }

            return obblobnum;
        }

        private static IDictionary<string, FhirSettings> GetCachedFHIRSettings(string dataSource)
        {
            return CoreUtility.GetDatasourceCollection(dataSource,

                dsn =>
                {
                    //Convenience method for loading the cache
                    var dataAccess = new ConfigurationDataAccess(dsn);
                    return dataAccess.GetSmartOnFhirSettings();
                },
                //Used as the cache key in Commander cache
                CacheKey.FHIRConfigurationDetail);
        }

        private static FhirSettings GetSmartOnFHIRSettingEntry(string dataSource, string applicationId)
        {
            // A cache miss falls back to a single-row database query; the result of that query is
            // not added to the cached dictionary.
            if (!GetCachedFHIRSettings(dataSource).TryGetValue(applicationId, out var fhirSetting))
            {
                //Hit database for the application Id
                var dataAccess = new ConfigurationDataAccess(dataSource);
                fhirSetting = dataAccess.GetSmartOnFhirSettingById(applicationId);
            }

            return fhirSetting;
        }
    }


    public sealed class FHIRSettingsBlob
    {
        /// <summary>
        /// Static and unbounded, keyed by data source and blob number, and a plain Dictionary
        /// shared by all callers and guarded by _settingsCacheLock.
        /// </summary>
        private static readonly IDictionary<(string, long), SmartOnFhirSettings> _settingsCache = new Dictionary<(string, long), SmartOnFhirSettings>();
        private static readonly object _settingsCacheLock = new object();
        public long Sequence { get { return _dataObject.seqnum; } }

        public string Data { get { return _dataObject.obblobdata; } }

        public long BlobNum { get { return _dataObject.obblobnum; } }

        public FHIRSettingsBlob(fhirsettingsblob dataObject)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            _dataObject = dataObject;
        }

        /// <summary>
        /// Get the SMART on FHIR configuration settings for a given blobNum.
        /// </summary>
        /// <param name="dataSource">The name of the data source.</param>
        /// <param name="blobnum">The blob number holding the settings.</param>
        /// <returns>A SmartOnFhirSettings object or null on error.</returns>
        public static SmartOnFhirSettings GetSmartOnFhirConfiguration(string dataSource, long blobnum)
        {
            Guard.StringIsNotNullOrWhitespace(dataSource, nameof(dataSource));
            // Zero is rejected here, while the update path requires greater than zero, so a
            // negative number passes this check.
            Guard.VerifyArgumentNotZero(blobnum, nameof(blobnum));

            // Once cached, a blob's settings are returned as the same object to every caller, so
            // changes made by one caller are seen by all.
            SmartOnFhirSettings cachedSettings;
            bool wasSettingCached;
            lock (_settingsCacheLock)
            {
                wasSettingCached = _settingsCache.TryGetValue((dataSource, blobnum), out cachedSettings);
            }
            if (wasSettingCached)
            {
                return cachedSettings;
            }
            
            SmartOnFhirSettings returnVal = null;
            // The reader is created outside the try, so a failure to open the blob throws instead
            // of being logged and returning null.
            using (StreamReader reader = new StreamReader(BlobAccess<fhirsettingsblob>.ReadBlob(dataSource, blobnum)))
            {
                try
                {
                    var jsonData = reader.ReadToEnd();
                    // Unknown JSON members and nulls are ignored, so extra or missing fields in
                    // stored settings do not make the load fail.
                    returnVal = Newtonsoft.Json.JsonConvert.DeserializeObject<SmartOnFhirSettings>(jsonData,
                        new Newtonsoft.Json.JsonSerializerSettings()
                        {
                            NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore,
                            MissingMemberHandling = Newtonsoft.Json.MissingMemberHandling.Ignore
                        });

                    // If another thread cached the same blob meanwhile, its entry is replaced.
                    lock (_settingsCacheLock)
                    {
                        _settingsCache[(dataSource, blobnum)] = returnVal;
                    }
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.WriteMessage(string.Format("Failed to read SMART On FHIR configuration settings for blobnum: {0} in data source: {1}.", blobnum, dataSource));
                    ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Adds a new smart On Fhir configuration setting.
        /// </summary>
        /// <param name="dataSource">The name of the data source.</param>
        /// <param name="settings">The SMART on FHIR configuration settings.</param>
        /// <returns>The blob id of the newly added setting.</returns>
        public static long AddSmartOnFhirConfiguration(string dataSource, SmartOnFhirSettings settings)
        {
            Guard.StringIsNotNullOrWhitespace(dataSource, nameof(dataSource));
            Guard.VerifyArgumentNotNull(settings, nameof(settings));

            // Serialized with default settings; null-valued properties that do not ignore defaults
            // are written out as JSON nulls.
            var configurationAsJsonText = Newtonsoft.Json.JsonConvert.SerializeObject(settings);

            using (var configurationStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(configurationAsJsonText)))
            {
                return BlobAccess<fhirsettingsblob>.InsertBlob(dataSource, configurationStream);
            }
        }

        /// <summary>
        /// Update the SMART on FHIR setting(obblob record).
        /// </summary>
        /// <param name="dataSource">The name of the data source.</param>
        /// <param name="blobnum">The blob number holding the settings.</param>
        /// <param name="settings">The SMART on FHIR configuration settings.</param>
        public static void UpdateSmartOnFhirConfiguration(string dataSource, long blobnum, SmartOnFhirSettings settings)
        {
            Guard.StringIsNotNullOrWhitespace(dataSource, nameof(dataSource));
            Guard.VerifyArgumentGreaterThanZero(blobnum, nameof(blobnum));
            Guard.VerifyArgumentNotNull(settings, nameof(settings));

            var configurationAsJsonText = Newtonsoft.Json.JsonConvert.SerializeObject(settings);

            using (var configurationStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(configurationAsJsonText)))
            {
                BlobAccess<fhirsettingsblob>.UpdateBlob(dataSource, configurationStream, blobnum);
            }

            lock (_settingsCacheLock)
            {
                _settingsCache.Remove((dataSource, blobnum));
            }
        }

        private readonly fhirsettingsblob _dataObject;
    }
}
