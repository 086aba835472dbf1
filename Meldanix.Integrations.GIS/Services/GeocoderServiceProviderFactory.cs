using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Security;
using Esri.ArcGISRuntime.Tasks.Geocoding;
using Meldanix.Core;
using Meldanix.GIS.Common;
using Meldanix.GIS.Common.Models.Configuration;
using Meldanix.GIS.Common.Models.Geocoding;
using Meldanix.Integrations.GIS.Models;
using Meldanix.Logging;
using System;
using System.Configuration;
using System.Web.Hosting;

namespace Meldanix.Integrations.GIS.Services
{
	/// <summary>
	/// Contains functionalities and logic for specific geocoding vendors.
	/// </summary>
	public class GeocoderServiceProviderFactory
    {
        #region Fields

        #endregion

        #region Constructors

        #endregion

        #region Structures

        /// <summary>
        /// App Configuration overrides
        /// </summary>
        internal struct GeocodeWebConfigOverrides
        {
            /// <summary>
            /// App setting names; getConfiguredApiType reads the API type setting through its
            /// literal key rather than this constant.
            /// </summary>
            internal const string GIS_GEOCODER_IGNORE_COORDINATE_ADDRESSLOOKUP_CONFIGSETTING = "GIS_GEOCODER_IGNORE_COORDINATE_ADDRESSLOOKUP";
            internal const string GIS_GEOCODER_API_TYPE_CONFIGSETTING = "GIS_GEOCODER_API_TYPE";
            internal const string GIS_GEOCODER_KEYWORDS_ISLATLONG_ORDER_CONFIGSETTING = "GIS_GEOCODER_KEYWORDS_ISLATLONG_ORDER";
        }

        #endregion

        #region Enums

        /// <summary>
        /// Defines the geocoder service api that is supported in a specific version of the Meldanix.SDK.GIS  or Geocoder.dll
        /// </summary>
        public enum GeocoderApiType
        {
            /// <summary>
            /// Only Esri and Fake are handled by the factory; the others are logged as not
            /// supported.
            /// </summary>
            Esri,
            OpenGeocoding,
            MicrosoftBing,
            Google,
            Fake
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates an geocoder service for the associated API type.
        /// </summary>
        /// <param name="geocoderProperties">Defines properties for creating and initializing the geocoder service.</param>
        /// <param name="session">Session object containing XML DP connection and user authentication.</param>
        /// <param name="token">An authenticated esri token.</param>
        /// <returns>IGeocoderService object for the currently defined geocoder API type.</returns>
        internal static IGeocoderService CreateGeocoderService(IGeocoderProperties geocoderProperties, Session session, string token)
        {
            // Stays null for unsupported API types, so callers must handle a null service.
            IGeocoderService service = default(IGeocoderService);
            // The API type is read from app settings on every call, so a config change takes
            // effect without a restart.
            GeocoderApiType geocoderApiType = getConfiguredApiType();

            geocoderBeingUsedLog(geocoderApiType);
            switch (geocoderApiType)
            {
                case GeocoderApiType.Esri:
                    service = createEsriGeocoderService(geocoderProperties, session, token);
                    break;
                case GeocoderApiType.Fake:
                    service = new FakeGeocoderService();
                    break;
                default:
                    ErrorViewerWriter.WriteMessage("Geocoder Api type '" + Enum.GetName(typeof(GeocoderApiType), geocoderApiType) + "' is currently not supported.");
                    break;
            }

            return service;
        }

        internal static bool TryInitializeRuntime(Session session)
        {
            bool initializeResult = false;
            GeocoderApiType geocoderApiType = getConfiguredApiType();
            switch (geocoderApiType)
            {
                case GeocoderApiType.Esri:
                    initializeResult = EsriGeocoderServiceUtility.TryInitializeArcGisRuntime(session);
                    break;
                case GeocoderApiType.Fake:
                    // Fake needs no runtime, so it always reports success.
                    initializeResult = true;
                    break;
                default:
                    apiNotSupporteErrordMessage(geocoderApiType);
                    break;
            }

            if (!initializeResult)
            {
                ErrorViewerWriter.WriteMessage("Geocoder type '" + Enum.GetName(typeof(GeocoderApiType), geocoderApiType) + "' failed to initialize.");
            }

            return initializeResult;
        }

        /// <summary>
        /// Creates a geocoder query for 4326 geometry.
        /// </summary>
        /// <param name="session">Session object containing XML DP connection and user authentication.</param>
        /// <param name="geocoderGeometry">Wkt representation of the map extent geometry in 4326.</param>
        /// <param name="apiTypeOverride">Will create a query for the passed in Api type regardless of the currently configured Api type.</param>
        /// <returns>IQuery4326Extent representation of the query.</returns>
        internal static IQuery4326Extent CreateQuery4326Extent(string geocoderGeometry, Session session, GeocoderApiType apiTypeOverride = GeocoderApiType.Esri)
        {
            IQuery4326Extent query = null;
            switch (apiTypeOverride)
            {
                case GeocoderApiType.Esri:
                    // The initialize result is ignored; the query is created even if the runtime
                    // failed.
                    TryInitializeRuntime(session);
                    query = new EsriQuery4326Extent(geocoderGeometry);
                    break;
                default:
                    apiNotSupporteErrordMessage(apiTypeOverride);
                    break;
            }

            return query;
        }

        /// <summary>
        /// Gets the default service URL for the associated GeocoderApiType.
        /// </summary>
        /// <param name="session">Session object containing XML DP connection and user authentication.</param>
        /// <param name="isOnlyIncludeHostNameAndSubDomain">Service URL without protocol.</param>
        /// <returns>Service URL for geocoder</returns>
        internal static string GetDefaultConfiguredServiceUrl(Session session, bool isOnlyIncludeHostNameAndSubDomain = false)
        {
            GeocoderApiType geocoderApiType = getConfiguredApiType();
            string defaultUrl = string.Empty;
            switch (geocoderApiType)
            {
                case GeocoderApiType.Esri:
                    TryInitializeRuntime(session);
                    defaultUrl = getGeocoderDefaultServiceUrl(geocoderApiType, isOnlyIncludeHostNameAndSubDomain);
                    break;
                case GeocoderApiType.Fake:
                    // Placeholder URL returned for the Fake type only.
                    defaultUrl = "https://www.geocod.io/v1.3/geocode";
                    break;
                default:
                    apiNotSupporteErrordMessage(geocoderApiType);
                    break;
            }

            return defaultUrl;
        }

        /// <summary>
        /// Converts the associated configuration setting.
        /// </summary>
        /// <typeparam name="T">The type of this field, e.g. if a password has to be decrypted before it is returned to the client.</typeparam>
        /// <param name="configSetting">Configration setting string.</param>
        /// <param name="defaultOverride">defines the default for this configuration setting if null or an error occur.</param>
        /// <returns>The converted config Setting.</returns>
        internal static T ParseConfigSetting<T>(string configSetting, T defaultOverride = default(T))
        {
            T returnValue = defaultOverride;
            // A missing setting returns defaultOverride; a conversion error is logged and also
            // returns defaultOverride.
            if (ConfigurationManager.AppSettings[configSetting] != null)
            {
                string configValue = ConfigurationManager.AppSettings[configSetting];
                try
                {
                    var converter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(T));
                    if (converter != null)
                    {
                        returnValue = (T)converter.ConvertFromString(configValue);
                    }
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex);
                }
            }

            return returnValue;
        }

        internal static void ApplyGeocoderAddressFormatProperties(IGeocoderProperties geocoderProperties, Session session)
        {
            GeocoderApiType geocoderApiType = getConfiguredApiType();
            switch (geocoderApiType)
            {
                case GeocoderApiType.Esri:
                    EsriGeocoderServiceUtility.ApplyGeocoderAddressFormatProperties(geocoderProperties, session.DataSourceName);
                    break;
                case GeocoderApiType.Fake:
                    // Fake reuses the Esri key layout so both produce the same lookup keys.
                    EsriGeocoderServiceUtility.ApplyGeocoderAddressFormatProperties(geocoderProperties, session.DataSourceName);
                    break;
                default:
                    ErrorViewerWriter.WriteMessage("Geocoder Api type '" + Enum.GetName(typeof(GeocoderApiType), geocoderApiType) + "' is currently not supported.");
                    break;
            }
        }

        internal static int WaitTimeForArcGisRuntimeGeocoder
        {
            get
            {
                // One millisecond is added to the configured wait, e.g. 5000 becomes 5001.
                return EsriGeocoderServiceUtility.WaitTimeForArcGisRuntimeGeocoder + 1;
            }
        }

        #endregion

        #region Private Methods

        #region Configuration / API setup

        private static string getGeocoderDefaultServiceUrl(GeocoderServiceProviderFactory.GeocoderApiType geocoderApiType, bool isOnlyIncludeHostNameAndSubDomain)
        {
            string serviceUrl = string.Empty;
            switch (geocoderApiType)
            {
                case GeocoderServiceProviderFactory.GeocoderApiType.Esri:
                    serviceUrl = isOnlyIncludeHostNameAndSubDomain ? EsriGeocoderServiceUtility.GEOCODER_SERVICE_URL_NOPROTOCOL : EsriGeocoderServiceUtility.GEOCODER_SERVICE_URL;
                    break;
                default:
                    apiNotSupporteErrordMessage(geocoderApiType);
                    break;
            }

            return serviceUrl;
        }

        private static void geocoderBeingUsedLog(GeocoderServiceProviderFactory.GeocoderApiType geocoderApiType)
        {
            TraceLogWriter.Write(Microsoft.Extensions.Logging.LogLevel.Trace, "Geocoder Api type '" + Enum.GetName(typeof(GeocoderServiceProviderFactory.GeocoderApiType), geocoderApiType) + "' is currently being used.");
        }

        private static void apiNotSupporteErrordMessage(GeocoderServiceProviderFactory.GeocoderApiType geocoderApiType)
        {
            ErrorViewerWriter.WriteMessage("Geocoder Api type '" + Enum.GetName(typeof(GeocoderServiceProviderFactory.GeocoderApiType), geocoderApiType) + "' is currently not supported.");
        }

        private static GeocoderApiType getConfiguredApiType()
        {
            // Esri is the default when the setting is absent or unparsable, because a failed
            // TryParse leaves apiType at default(GeocoderApiType), which is Esri.
            GeocoderApiType apiType = GeocoderApiType.Esri;
            if (ConfigurationManager.AppSettings["GIS_GEOCODER_API_TYPE"] != null)
            {
                Enum.TryParse(ConfigurationManager.AppSettings["GIS_GEOCODER_API_TYPE"], out apiType);
            }

            return apiType;
        }

        #endregion

        /// <summary>
        /// Create direction service for Esri
        /// </summary>
        /// <param name="geocoderProperties"></param>
        /// <param name="session"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        private static IGeocoderService createEsriGeocoderService(IGeocoderProperties geocoderProperties, Session session, string token)
        {
            return new EsriGeocoderService(geocoderProperties, session, token);
        }

        #endregion
    }
}
