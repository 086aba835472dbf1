using System;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.GIS.Common.Models.Configuration;
using Meldanix.GIS.Common.Models.Geocoding;
using Meldanix.Integrations.GIS.Services;
using Microsoft.Extensions.Logging;

namespace Meldanix.Integrations.GIS.Models
{
    /// <summary>
    /// An interface to implement if a new geocoder type is to be added
    /// </summary>
    public interface IGeocoderProperties
    {
        /// <summary>
        /// Esri ArcGIS geocod service URL.
        /// </summary>
        string ServiceUrl { get; }

        /// <summary>
        /// Minimum score match between 1 to 100.
        /// </summary>
        /// <remarks>
        /// In the address locators for the online services, each match receives a score between 0 and 100.
        /// 100 is a perfect match. A score of 80 is considered a fairly good match.
        /// </remarks>
        long MinimumScoreMatch { get; }

        /// <summary>
        /// Maximum of match is between 1 to 100.
        /// </summary>
        /// <remarks>
        /// The number of matching candidates the geocoding service should return.
        /// The matching candidates are all candidates with an overall composite score above the specified matchScore threshold.
        /// </remarks>
        long MaximumNumberOfMatches { get; }

        /// <summary>
        /// Format of the input address.
        /// </summary>
        GeocoderFormatType AddressFormat { get; }

        /// <summary>
        /// Queue to store the addresses to grab mappings from.
        /// </summary>
        Queue<string> AddressLookupKeys { get; set; }

        /// <summary>
        /// Extra outputs that is to be returned by the ESRI Geocoding services server in json format.
        /// </summary>
        List<string> ExtraOutputFields { get; set; }

        /// <summary>
        /// List of Document Types Ids that need be processed for the geocoding of locations.
        /// </summary>
        HashSet<long> DocumentTypesIdList { get; set; }

        /// <summary>
        /// Flag to process documents in bulk or in one at a time.
        /// </summary>
        /// <remarks>
        /// If false, each set of properties will be processed individually against the geocoding server.
        /// If true, all the properties will be bundled and processed together.
        /// </remarks>
        bool IsBatch { get; }

        /// <summary>
        /// Verify whether the geocoder configured is e.g Esris or Custom
        /// </summary>
        bool HasCustomGeocoderUrl { get; }

        /// <summary>
        /// Determine if default geocoder will be used for geocoding.
        /// Default geocoder is one that contains no Docuemnt Type Ids
        /// </summary>
        bool IsDefaultGeocoder { get; }

        /// <summary>
        /// Flag to ignore address lookup where address is in XY coordinate form.
        /// </summary>
        bool IsIgnoreCoordinateAddresssLookup { get; }

        /// <summary>
        /// Esri's Web client reverses the coordinates. Lat,Long is seen as Y,X.
        /// When enabled, this flag will switch the ordering so it's Long,Lat. That's is to match the addresses fields.
        /// </summary>
        bool IsKeywordCoordinatesAreLatLongOrder { get; }
    }

    /// <summary>
    /// Define the GeocoderProperties that will be used by Esri ArcGIS geocoder.
    /// </summary>
    public class GeocoderProperties : IGeocoderProperties
    {
        /// <summary>
        /// Initialize the geocoder properties with the geocoder settings
        /// </summary>
        /// <param name="cfg"></param>
        public GeocoderProperties(GeolocationConfig cfg, Meldanix.Core.Session session)
        {
            // The set is created even without a config, so IsDefaultGeocoder can read its Count.
            DocumentTypesIdList = new HashSet<long>();
            if (cfg != null)
            {
                // An empty ServiceUri falls back to the default service URL from the session.
                ServiceUrl = StringUtils.IsNullOrEmpty(cfg.ServiceUri) ? GeocoderServiceProviderFactory.GetDefaultConfiguredServiceUrl(session, false) : cfg.ServiceUri;
                AddressFormat = cfg.AddressFormat;
                IsBatch = cfg.IsBatchGeocode;
                MinimumScoreMatch = cfg.MinScore;
                MaximumNumberOfMatches = cfg.MaxMatches;
                AddressLookupKeys = new Queue<string>();
                ExtraOutputFields = new List<string>();
                cfg.GeolocationDocumentTypeList.SafeForEach(geoDt =>
                {
                    // The HashSet already drops duplicates, so repeated document type ids are
                    // stored once.
                    if (!DocumentTypesIdList.Contains(geoDt.DocTypeId))
                    {
                        DocumentTypesIdList.Add(geoDt.DocTypeId);
                    }
                });
            }
            else
            {
                ServiceUrl = GeocoderServiceProviderFactory.GetDefaultConfiguredServiceUrl(session, false);
                AddressFormat = GeocoderFormatType.Standard;
                IsBatch = false;
                // Without a config only a perfect score is accepted and a single candidate is
                // returned.
                MinimumScoreMatch = 100;
                MaximumNumberOfMatches = 1;
                AddressLookupKeys = new Queue<string>();
                ExtraOutputFields = new List<string>();
            }

            // Runs last so out-of-range config values are replaced before anyone reads them.
            ValidateGeocoderProperties();
        }

        ///<inheritdoc cref="IGeocoderProperties"/>
        public string ServiceUrl { get; private set; }

        ///<inheritdoc cref="IGeocoderProperties"/>
        public long MinimumScoreMatch { get; private set; }

        ///<inheritdoc cref="IGeocoderProperties"/>
        public long MaximumNumberOfMatches { get; private set; }

        ///<inheritdoc cref="IGeocoderProperties"/>
        public GeocoderFormatType AddressFormat { get; private set; }

        ///<inheritdoc cref="IGeocoderProperties"/>
        public Queue<string> AddressLookupKeys { get; set; }

        ///<inheritdoc cref="IGeocoderProperties"/>
        public List<string> ExtraOutputFields { get; set; }

        ///<inheritdoc cref="IGeocoderProperties"/>
        public HashSet<long> DocumentTypesIdList { get; set; }

        ///<inheritdoc cref="IGeocoderProperties"/>
        public bool IsBatch { get; private set; }

        ///<inheritdoc cref="IGeocoderProperties"/>
        public bool HasCustomGeocoderUrl
        {
            get
            {
                // A custom URL is any URL that does not contain the default service address as a
                // substring.
                return !this.ServiceUrl.Contains(GeocoderServiceProviderFactory.GetDefaultConfiguredServiceUrl(null, true));
            }
        }

        ///<inheritdoc cref="IGeocoderProperties"/>
        public bool IsDefaultGeocoder
        {
            get
            {
                // A geocoder with no document type ids is the default one.
                return this.DocumentTypesIdList.Count == 0;
            }
        }

        ///<inheritdoc cref="IGeocoderProperties"/>
        public bool IsIgnoreCoordinateAddresssLookup
        {
            get
            {
                // Read from settings on every access, so a change takes effect without rebuilding
                // this object; defaults to true.
                return GeocoderServiceProviderFactory.ParseConfigSetting<bool>("GIS_GEOCODER_IGNORE_COORDINATE_ADDRESSLOOKUP", true);
            }
        }

        ///<inheritdoc cref="IGeocoderProperties"/>
        public bool IsKeywordCoordinatesAreLatLongOrder
        {
            get
            {
                // Defaults to false when the setting is absent.
                return GeocoderServiceProviderFactory.ParseConfigSetting<bool>("GIS_GEOCODER_KEYWORDS_ISLATLONG_ORDER", false);
            }
        }

        #region Helper Functions

        private void ValidateGeocoderProperties()
        {
            // Scores outside 1-100 are logged and replaced with 100, the strictest match; for
            // example 0 or 150 both become 100.
            if (this.MinimumScoreMatch < 1 || this.MinimumScoreMatch > 100)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(-1
                    , string.Format("Score match value of '{0}' is incorrect. '100' will be used."
                        , this.MinimumScoreMatch)
                    , LogLevel.Error);
                this.MinimumScoreMatch = 100;
            }

            // Out-of-range match counts fall back to 1, not to the maximum of 100.
            if (this.MaximumNumberOfMatches < 1 || this.MaximumNumberOfMatches > 100)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(-1
                    , string.Format("Maximum match value of '{0}' is incorrect. '1' will be used. Note: Maximum allowed value is '100'."
                        , this.MaximumNumberOfMatches)
                    , LogLevel.Error);
                this.MaximumNumberOfMatches = 1;
            }

            // URLs ending in ".loc" are only logged as unsupported and are not checked as URIs.
            if (!this.ServiceUrl.EndsWith(".loc", StringComparison.OrdinalIgnoreCase))
            {
                Uri uriResult = null;
                // An invalid URL is logged but kept, so ServiceUrl still holds it after
                // construction.
                if (!Uri.TryCreate(this.ServiceUrl, UriKind.Absolute, out uriResult))
                {
                    Meldanix.Logging.ErrorViewerWriter.Write(-1
                        , string.Format("Invalid geocoder service url '{0}'."
                            , this.ServiceUrl)
                        , LogLevel.Error);
                }
            }
            else
            {
                Meldanix.Logging.ErrorViewerWriter.Write(-1
                    , "Local geocoder files not suported at this time."
                    , LogLevel.Error);
            }
        }
        #endregion
    }
}
