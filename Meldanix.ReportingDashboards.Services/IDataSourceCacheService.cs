namespace Meldanix.ReportingDashboards.Services
{
    /// <summary>
    /// The cache kept per data source (module data shared by every session of the data source).
    /// </summary>
    public interface IDataSourceCacheService : ICacheService<string>
    {
    }
}
