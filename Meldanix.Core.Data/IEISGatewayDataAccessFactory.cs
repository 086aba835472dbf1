/*
 * Factory returning an IEISGatewayDataAccess for a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IEISGatewayDataAccessFactory {
        IEISGatewayDataAccess Create(string datasourceName);
    }
}
