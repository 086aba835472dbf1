/*
 * Factory returning an IGatewayDataAccess for a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IGatewayDataAccessFactory {
        IGatewayDataAccess Create(string dataSourceName);
    }
}
