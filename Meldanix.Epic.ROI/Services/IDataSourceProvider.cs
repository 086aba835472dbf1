/*
 * Supplies a data source name as a read-only property.
 */
namespace Meldanix.Epic.ROI.Services
{
    internal interface IDataSourceProvider
    {
        string DataSourceName { get; }
    }
}
