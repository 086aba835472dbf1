using System.Collections.Generic;
using Meldanix.GIS.Common.Models.Geocoding;

namespace Meldanix.GIS.Common.Models.Configuration
{
    /// <summary>
    /// One geocoder of a map configuration: its service, address format, match limits and the
    /// document types it places on the map (none for the default geocoder).
    /// </summary>
    public class GeolocationConfig
    {
        public GeolocationConfig()
        {
        }

        /// <summary>
        /// The geocoder a stored geocoder service (layer) describes, with its own address format
        /// and match limits.
        /// </summary>
        public GeolocationConfig(EsriMapServiceData service)
            : this(service, service.AddressFormat, service.MaxMatches, service.MinScore)
        {
        }

        /// <summary>
        /// The geocoder a stored geocoder service (layer) describes, with the address format and
        /// match limits given (those of the map configuration, for a geocoder with no document
        /// types).
        /// </summary>
        public GeolocationConfig(EsriMapServiceData service, GeocoderFormatType addressFormat, long maxMatches, long minScore)
        {
            ServiceUri = service.ServiceUri;
            ClientId = service.ClientId;
            Password = service.Password;
            DisplayName = service.DisplayName;
            AuthType = service.AuthType;
            GeolocationDocumentTypeList = service.GeolocationDocumentTypeList;
            AddressFormat = addressFormat;
            MaxMatches = maxMatches;
            MinScore = minScore;
        }

        public string ServiceUri { get; set; }

        public string DisplayName { get; set; }

        public EsriMapServiceData.EsriAuthType AuthType { get; set; }

        public string ClientId { get; set; }

        public string Password { get; set; }

        public GeocoderFormatType AddressFormat { get; set; }

        public long MaxMatches { get; set; }

        public long MinScore { get; set; }

        /// <summary>
        /// Whether the geocoder takes several addresses in one request.
        /// </summary>
        public bool IsBatchGeocode { get; set; }

        public List<GeolocationDocType> GeolocationDocumentTypeList { get; set; }
    }
}
