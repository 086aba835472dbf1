/*
 * Serves endpoint configuration looked up by URL path extension. It gets the collection from
 * CoreUtility.GetDatasourceCollection, under the FHIREndpointList cache key, for the configured
 * data source.
 */
using Meldanix.Core.FHIR;
using Meldanix.Common;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Meldanix.Core.FHIR.Configuration
{
    public sealed class EndpointProvider : IEndpointProvider
    {
        private readonly IConfigurationDataAccess _configurationDataAccess;

        public EndpointProvider(IConfigurationDataAccess configurationDataAccess)
        {
            Guard.VerifyArgumentNotNull(configurationDataAccess, nameof(configurationDataAccess));
            _configurationDataAccess = configurationDataAccess;
        }

        public IEnumerable<IEndpoint> Endpoints => getCachedEndpoints().Values;

        public IEndpoint FromExtension(string pathExtension)
        {
            // Returns null when no endpoint has this extension; matching ignores case, so "Abc"
            // finds "abc".
            getCachedEndpoints().TryGetValue(pathExtension, out var e);
            return e;
        }

        private IReadOnlyDictionary<string, IEndpoint> getCachedEndpoints()
        {
            return CoreUtility.GetDatasourceCollection(
                _configurationDataAccess.DataSource,
                (dsn) =>
                {
                    // Keys use ordinal ignore-case comparison, so two endpoints whose extensions
                    // differ only by case make ToDictionary throw.
                    return _configurationDataAccess.GetEndpointConfiguration().ToDictionary(e => e.PathExtension, StringComparer.OrdinalIgnoreCase);
                },
                CacheKey.FHIREndpointList);
        }
    }
}
