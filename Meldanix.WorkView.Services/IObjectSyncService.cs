/*
 * Internal contract that creates IObjectSync instances per data source and inserts or updates
 * them.
 */
namespace Meldanix.WorkView.Services
{
    internal interface IObjectSyncService
    {
        IObjectSync CreateObjectSyncInstance(string dataSourceName);

        void InsertObjectSync(
            string dataSourceName,
            IObjectSync objectSync);

        void UpdateObjectSync(IObjectSync objectSync);
    }
}
