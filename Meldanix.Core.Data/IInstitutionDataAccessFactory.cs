/*
 * Factory for IInstitutionDataAccess from a Session or a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IInstitutionDataAccessFactory {
        IInstitutionDataAccess Create(Session session);

        IInstitutionDataAccess Create(string dataSourceName);
    }
}
