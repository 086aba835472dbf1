using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Factory class for IInstitutionDataAccess adapters.
    /// </summary>
    public class InstitutionDataAccessAdapterFactory : IInstitutionDataAccessFactory
    {
        /// <see cref="IInstitutionDataAccessFactory.Create(Session)"/>
        public IInstitutionDataAccess Create(Session session)
        {
            return Create(session, InstitutionContext.Create(session.DataSourceName));
        }

        /// <see cref="IInstitutionDataAccessFactory.Create(Session, IInstitutionContext)"/>
        public IInstitutionDataAccess Create(Session session, IInstitutionContext context)
        {
            return new InstitutionDataAccessAdapter(session, context);
        }

        /// <see cref="IInstitutionDataAccessFactory.Create(string)"/>
        public IInstitutionDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, InstitutionContext.Create(dataSourceName));
        }

        /// <see cref="IInstitutionDataAccessFactory.Create(string, IInstitutionContext)"/>
        public IInstitutionDataAccess Create(string dataSourceName, IInstitutionContext context)
        {
            return new InstitutionDataAccessAdapter(dataSourceName, context);
        }
    }

    /// <summary>
    /// Adapter class for IInstitutionDataAccess.
    /// </summary>
    internal class InstitutionDataAccessAdapter : IInstitutionDataAccess
    {
        /// <summary>
        /// _session stays null when the adapter is built from a data source name only, and
        /// conversions then get a null session.
        /// </summary>
        private string _dataSourceName;
        private Session _session;
        private IInstitutionContext _context;

        /// <summary>
        /// Internal constructor for use only by the factory, InstitutionDataAccessFactory.
        /// </summary>
        /// <param name="session">The session associated with this IInstitutionDataAccess adapter.</param>
        /// <param name="context">The context for this IInstitutionDataAccess adapter.</param>
        internal InstitutionDataAccessAdapter(Session session, IInstitutionContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        /// <summary>
        /// Internal constructor for use only by the factory, InstitutionDataAccessFactory.
        /// </summary>
        internal InstitutionDataAccessAdapter(string dataSourceName, IInstitutionContext context)
        {
            _dataSourceName = dataSourceName;
            _context = context;
        }

        /// <see cref="IInstitutionDataAccess.GetInstitutionsForUser(long)" />
        public InstitutionList GetInstitutionsForUser(long userID)
        {
            return _context.GetInstitutionsForUser(userID)
                .ConvertTo<institutions, InstitutionList>(_dataSourceName, _session);
        }

        /// <see cref="IInstitutionDataAccess.GetInstitutionsForUserCount(long)" />
        public long GetInstitutionsForUserCount(long userID)
        {
            return _context.GetInstitutionsForUserCount(userID);
        }

        /// <see cref="IInstitutionDataAccess.UpdateInstitutionsForUser(InstitutionList, long)" />
        public void UpdateInstitutionsForUser(InstitutionList institutions, long userID)
        {
            // Since this is done in multiple steps and can fail part way, a transaction is used
            using (DatabaseTransaction transaction = _context.ObtainDatabaseTransaction())
            {
                // Clear out the previous institutions assigned to this user
                _context.DeleteUserxInstitution(userID);

                // Add the new institutions
                foreach (Institution institution in institutions)
                {
                    userxinstitution addInstitution = new userxinstitution();
                    addInstitution.institutionnum = institution.ID;
                    addInstitution.usernum = userID;
                    // New assignments start with no flags set.
                    addInstitution.flags = 0;
                    _context.InsertUserxInstitution(addInstitution);
                }
                // Commit the transaction
                transaction.Commit();
            }
        }
    }
}
