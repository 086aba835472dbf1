// Stand-in for ConnectionStringProvider.Abstractions.IConnectionStringProvider: gives the
// connection string of a data source (tenant) by its name.
using System.Configuration;

namespace ConnectionStringProvider.Abstractions
{
    public interface IConnectionStringProvider
    {
        /// <summary>
        /// The connection string of the tenant, named by the tenant; null when the provider knows
        /// no such tenant.
        /// </summary>
        ConnectionStringSettings GetConnectionString(string tenantId);
    }
}
