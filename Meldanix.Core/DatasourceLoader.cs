/*
 * Generic callback that builds a T from a data source name.
 */
namespace Meldanix.Core
{
    public delegate T DatasourceLoader<T>(string datasourceName);
}
