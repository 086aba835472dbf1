/*
 * Returns the system properties of a named data source.
 */
namespace Meldanix.Providers
{
    public interface ISystemPropertiesProvider
    {
        ISystemProperties GetSystemProperties(string dataSourceName);
    }
}
