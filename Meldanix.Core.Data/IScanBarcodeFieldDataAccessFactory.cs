/*
 * Factory for IScanBarcodeFieldDataAccess from a data source name or a Session.
 */
namespace Meldanix.Core.Data {
    public interface IScanBarcodeFieldDataAccessFactory {
        IScanBarcodeFieldDataAccess Create(string dataSourceName);
        IScanBarcodeFieldDataAccess Create(Session session);
    }
}
