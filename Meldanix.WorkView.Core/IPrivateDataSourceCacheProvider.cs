using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core;

/// <summary>
/// Interface that extends the IDataSourceCacheProvider to allow access to private internal methods.
/// </summary>
internal interface IPrivateDataSourceCacheProvider : IDataSourceCacheProvider
{
    /// <summary>
    /// Exposes the internal cache members for one named data source.
    /// </summary>
    IDataSourceCachePrivate GetPrivateDataSourceCache(string dataSourceName);
}
