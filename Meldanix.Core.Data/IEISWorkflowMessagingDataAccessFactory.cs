/*
 * Factory returning an IEISWorkflowMessagingDataAccess for a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IEISWorkflowMessagingDataAccessFactory {
        IEISWorkflowMessagingDataAccess Create(string datasourceName);
    }
}
