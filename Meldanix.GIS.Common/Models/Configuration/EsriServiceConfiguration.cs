using System.Collections.Generic;
using System.Linq;

namespace Meldanix.GIS.Common.Models.Configuration
{
    /// <summary>
    /// A map configuration (the master one or a user group's) as the GIS configuration form and
    /// the map read it: the map window, portal and Esri runtime settings, the map services and the
    /// geocoders.
    /// </summary>
    public class EsriServiceConfiguration
    {
        public string InitialExtent { get; set; }

        public double SearchExtentFactor { get; set; }

        public long WindowHeight { get; set; }

        public long WindowWidth { get; set; }

        public double ZoomOutFactor { get; set; }

        public long ZoomDelayMilliseconds { get; set; }

        public string PortalUri { get; set; }

        public string PortalTokenUri { get; set; }

        public bool IsAdvancedModeAllOptions { get; set; }

        /// <summary>
        /// Always present, so its members can be set on a new configuration.
        /// </summary>
        public EsriAdvancedModeOptions AdvancedModeOptions { get; set; } = new EsriAdvancedModeOptions();

        public bool IsCacheLicFile { get; set; }

        public bool Debug { get; set; }

        public bool IsOpenNewMapWindow { get; set; }

        public bool IsShowMapTips { get; set; }

        public bool IsZoomExtent { get; set; }

        public bool IsShowLayerInfo { get; set; }

        public string EsriRuntimeClientId { get; set; }

        public string EsriRuntimeLicenseCode { get; set; }

        public List<string> EsriRuntimeLicenseCodeExtended { get; set; }

        public List<EsriMapServiceData> EsriServices { get; set; } = new List<EsriMapServiceData>();

        public List<GeolocationConfig> GeolocationConfigList { get; set; } = new List<GeolocationConfig>();

        /// <summary>
        /// The default geocoder: the first one with no document types assigned, else the first
        /// one. With none configured, a new empty geocoder is added and returned when
        /// createIfMissing is set, and null is returned otherwise.
        /// </summary>
        public GeolocationConfig GetDefaultGeocoder(bool createIfMissing)
        {
            GeolocationConfig geocoder = GeolocationConfigList.FirstOrDefault(g => g.GeolocationDocumentTypeList == null || g.GeolocationDocumentTypeList.Count == 0)
                ?? GeolocationConfigList.FirstOrDefault();

            if (geocoder == null && createIfMissing)
            {
                geocoder = new GeolocationConfig();
                GeolocationConfigList.Add(geocoder);
            }

            return geocoder;
        }

        /// <summary>
        /// The geocoder assigned to the document type, else the default geocoder; an empty
        /// geocoder when none is configured.
        /// </summary>
        public GeolocationConfig GetGeocoderForDocumentType(long documentTypeId)
        {
            return GeolocationConfigList.FirstOrDefault(g => g.GeolocationDocumentTypeList != null && g.GeolocationDocumentTypeList.Any(dt => dt.DocTypeId == documentTypeId))
                ?? GetDefaultGeocoder(false)
                ?? new GeolocationConfig();
        }
    }
}
