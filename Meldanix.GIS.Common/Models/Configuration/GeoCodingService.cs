namespace Meldanix.GIS.Common.Models.Configuration
{
    /// <summary>
    /// The map and geocoding service configuration of one user group.
    /// </summary>
    public class GeoCodingService
    {
        public EsriServiceConfiguration serviceConfig { get; set; }
    }
}
