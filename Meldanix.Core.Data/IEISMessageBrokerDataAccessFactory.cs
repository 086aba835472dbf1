/*
 * Factory returning an IEISMessageBrokerDataAccess for a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IEISMessageBrokerDataAccessFactory {
        IEISMessageBrokerDataAccess Create(string datasourceName);
    }
}
