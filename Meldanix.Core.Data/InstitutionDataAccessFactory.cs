/*
 * Builds a new InstitutionDataAccess from either a session or a data source name on every call.
 */
namespace Meldanix.Core.Data
{
    internal class InstitutionDataAccessFactory : IInstitutionDataAccessFactory
    {
        public IInstitutionDataAccess Create(Session session)
        {
            return new InstitutionDataAccess(session);
        }

        public IInstitutionDataAccess Create(string dataSourceName)
        {
            return new InstitutionDataAccess(dataSourceName);
        }
    }
}
