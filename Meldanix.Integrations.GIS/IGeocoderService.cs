using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Integrations.GIS.Models;
using static Meldanix.Integrations.GIS.Services.GeocoderServiceProviderFactory;

namespace Meldanix.Integrations.GIS
{
    /// <summary>
    /// Provides a common interface for implementers to plugin different geocoder types for alternative geocoding strategies.
    ///
    /// Implemtenters are responsible for:
    /// 1) Writing custom types that adhere to this interface for their own geocoder implementations.
    /// 2) Registering the new type with the GeocoderServiceProviderFactory.
    /// 3) Setting the AppSettings / Config database key, IIG_GEOCODE_TYPE to the enum registered with the
    /// factory.
    /// </summary>
    internal interface IGeocoderService
    {
        /// <summary>
        /// Calls a geocoder service provider configured on the factory object to return results based on the
        /// passed addresses and settings.
        /// </summary>
        /// <param name="addresses"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        Task<IReadOnlyList<IGeocodeServiceResult>> GeocodeAsync(Dictionary<string, string> addresses, IGeocoderProperties settings);

        /// <summary>
        /// Calls a geocoder service provider configured on the factory object to return results based on the
        /// passed addresses and settings.
        /// Provides a more batch-like geocoding interface.
        /// </summary>
        /// <param name="addressesList"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        Task<IReadOnlyList<IGeocodeServiceResult>> GeocodeBatchAsync(List<Dictionary<string, string>> addressesList, IGeocoderProperties settings);

        /// <summary>
        /// The currently configured geocoder type to use.
        /// </summary>
        GeocoderApiType GeocoderType { get; }
    }
}
