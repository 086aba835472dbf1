/*
 * Keeps discovery documents in memory, keyed by Name, and answers lookups with already-completed
 * tasks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.OWIN.Core.Common
{
    public class InMemoryWebApiDiscovery : IWebApiDiscovery
    {
        private readonly Dictionary<string, DiscoveryDocument> _registrations = new Dictionary<string, DiscoveryDocument>();

        public Task<IEnumerable<DiscoveryDocument>> LocateAllAsync()
        {
            // Returns the dictionary's live values view, not a snapshot.
            return Task.FromResult((IEnumerable<DiscoveryDocument>) _registrations.Values);
        }

        public Task<DiscoveryDocument> LocateAsync(string name)
        {
            DiscoveryDocument registration;

            // An unknown name yields a null document rather than an exception.
            if (_registrations.TryGetValue(name, out registration))
            {
                return Task.FromResult(registration);
            }
            return Task.FromResult((DiscoveryDocument) null);
        }

        public void Register(DiscoveryDocument registration)
        {
            // Registering the same Name again replaces the earlier document.
            _registrations[registration.Name] = registration;
        }
    }
}
