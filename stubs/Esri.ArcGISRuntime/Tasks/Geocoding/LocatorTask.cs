// Stand-in for Esri.ArcGISRuntime.Tasks.Geocoding.LocatorTask, a client of an ArcGIS geocode
// server: no server is reached, so the locator finds no match for any address.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Security;

namespace Esri.ArcGISRuntime.Tasks.Geocoding
{
    public sealed class LocatorInfo
    {
        internal LocatorInfo(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; private set; }

        public string Description { get; private set; }
    }

    public sealed class LocatorTask
    {
        private LocatorTask(Uri uri, Credential credential)
        {
            Uri = uri;
            Credential = credential;
            LocatorInfo = new LocatorInfo(uri.AbsolutePath.TrimEnd('/'), "Locator at " + uri);
        }

        public Uri Uri { get; private set; }

        public Credential Credential { get; private set; }

        public LocatorInfo LocatorInfo { get; private set; }

        public static Task<LocatorTask> CreateAsync(Uri uri, Credential credential)
        {
            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }
            return Task.FromResult(new LocatorTask(uri, credential));
        }

        public Task<IReadOnlyList<GeocodeResult>> GeocodeAsync(IDictionary<string, string> searchValues, GeocodeParameters parameters)
        {
            if (searchValues == null)
            {
                throw new ArgumentNullException("searchValues");
            }
            // Gives an empty list for any input without reaching a server, unlike ArcGIS Runtime,
            // which sends the search values to the geocode service.
            return Task.FromResult<IReadOnlyList<GeocodeResult>>(new List<GeocodeResult>());
        }
    }
}
