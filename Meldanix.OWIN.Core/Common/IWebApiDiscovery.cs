using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.OWIN.Core.Common
{
    /// <summary>
    /// Registry of the discovery documents of the Web APIs a host serves, looked up by name.
    /// </summary>
    public interface IWebApiDiscovery
    {
        Task<IEnumerable<DiscoveryDocument>> LocateAllAsync();
        Task<DiscoveryDocument> LocateAsync(string name);
        void Register(DiscoveryDocument registration);
    }
}
