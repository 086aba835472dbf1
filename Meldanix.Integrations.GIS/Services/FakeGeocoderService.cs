using Esri.ArcGISRuntime.Tasks.Geocoding;
using Meldanix.Integrations.GIS.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Integrations.GIS.Services
{
	/// <summary>
	/// Geocoder service that returns no results.
	/// </summary>
	public class FakeGeocoderService : IGeocoderService
    {
        /// <summary>
        /// Creates the Geocoder suggestions.
        /// </summary>
        /// <param name="addresses">Dictionary of addresses to Geocoder.</param>
        /// <param name="settings">Geocoder properties associated with the settings of the Geocoder for a particular datasource.</param>
        /// <returns>List of geocode results.</returns>
        public async Task<IReadOnlyList<IGeocodeServiceResult>> GeocodeAsync(Dictionary<string, string> addresses, IGeocoderProperties settings)
        {
            // Always an empty list; nothing is geocoded.
            return new List<IGeocodeServiceResult>();
        }

        /// <summary>
        /// Always throws NotSupported-style NotImplementedException; callers must not batch with
        /// this service.
        /// </summary>
        public Task<IReadOnlyList<IGeocodeServiceResult>> GeocodeBatchAsync(List<Dictionary<string, string>> addressesList, IGeocoderProperties settings)
        {
            throw new System.NotImplementedException("Batch geocoding addresses is not supported at this time.");
        }

        /// <summary>
        /// Lets callers detect the no-result service without type checks.
        /// </summary>
        public GeocoderServiceProviderFactory.GeocoderApiType GeocoderType => GeocoderServiceProviderFactory.GeocoderApiType.Fake;
    }
}
