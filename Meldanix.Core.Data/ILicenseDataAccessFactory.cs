/*
 * Factory for ILicenseDataAccess from a data source name or a Session.
 */
namespace Meldanix.Core.Data {
    public interface ILicenseDataAccessFactory {
        ILicenseDataAccess Create(string dataSource);
        ILicenseDataAccess Create(Session session);
    }
}
