/*
 * Factory for IScanBarCodeProcessDataAccess from a Session or a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IScanBarCodeProcessDataAccessFactory {
        IScanBarCodeProcessDataAccess Create(Session session);
        IScanBarCodeProcessDataAccess Create(string dataSourceName);
    }
}
