using System.Collections.Generic;
using Meldanix.GIS.Common.Models.Geocoding;

namespace Meldanix.GIS.Common.Models.Configuration
{
    /// <summary>
    /// One Esri service of a map configuration (a map service layer or a geocoder) as the
    /// configuration and the map read it; a map configuration layer row stores it.
    /// </summary>
    public class EsriMapServiceData
    {
        /// <summary>
        /// The kind of service; stored by number in the layer row (servicetype). The core and the
        /// data access adapter spell the map service and the geocoder differently; both spellings
        /// of one kind share its number.
        /// </summary>
        public enum EsriServiceType
        {
            Rest = 0,
            Geocoding = 1,
            DynamicMapService = Rest,
            Geocoder = Geocoding,
        }

        /// <summary>
        /// How the service signs in; stored by number in the layer row (serviceauthtype).
        /// </summary>
        public enum EsriAuthType
        {
            OAuth2 = 0,
        }

        public EsriMapServiceData()
        {
            GeolocationDocumentTypeList = new List<GeolocationDocType>();
        }

        /// <summary>
        /// A geocoder service made from a geolocation (geocoder) configuration.
        /// </summary>
        public EsriMapServiceData(GeolocationConfig geocoder)
        {
            ServiceType = EsriServiceType.Geocoding;
            ServiceUri = geocoder.ServiceUri;
            ClientId = geocoder.ClientId;
            Password = geocoder.Password;
            DisplayName = geocoder.DisplayName;
            AuthType = geocoder.AuthType;
            AddressFormat = geocoder.AddressFormat;
            MaxMatches = geocoder.MaxMatches;
            MinScore = geocoder.MinScore;
            GeolocationDocumentTypeList = geocoder.GeolocationDocumentTypeList ?? new List<GeolocationDocType>();
        }

        public long Id { get; set; }

        public EsriServiceType ServiceType { get; set; }

        public string ServiceUri { get; set; }

        public string DisplayName { get; set; }

        public EsriAuthType AuthType { get; set; }

        public string ClientId { get; set; }

        public string Password { get; set; }

        public string RedirectUri { get; set; }

        public bool AutoLoad { get; set; }

        public bool IsShowLegend { get; set; }

        public bool UseTimeExtent { get; set; }

        public bool IsVisible { get; set; }

        public double Opacity { get; set; }

        public string DateFormat { get; set; }

        public string OutFields { get; set; }

        public string WhereClause { get; set; }

        /// <summary>Geocoders only: the address format the geocoder takes.</summary>
        public GeocoderFormatType AddressFormat { get; set; }

        /// <summary>Geocoders only: the most candidates returned.</summary>
        public long MaxMatches { get; set; }

        /// <summary>Geocoders only: the lowest score a candidate may have.</summary>
        public long MinScore { get; set; }

        /// <summary>Geocoders only: the document types the geocoder places on the map.</summary>
        public List<GeolocationDocType> GeolocationDocumentTypeList { get; set; }

        public bool HasDocumentTypesAssigned
        {
            get { return GeolocationDocumentTypeList != null && GeolocationDocumentTypeList.Count > 0; }
        }
    }
}
