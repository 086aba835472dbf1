/*
 * Factory returning an IPrintQueueDataAccess for a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IPrintQueueDataAccessFactory {
        IPrintQueueDataAccess Create(string datasourceName);
    }
}
