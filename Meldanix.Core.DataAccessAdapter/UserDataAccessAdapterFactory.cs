/*
 * Builds user data-access adapters either from a session or from a bare data source name. The
 * short overloads create the context from the data source name and use new default wrapper
 * instances. They then call the full overloads, which take every dependency explicitly and pass it
 * straight to the adapter's constructor.
 */
using Meldanix.Core.Data;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using Meldanix.Core.Infrastructure;
namespace Meldanix.Core.DataAccessAdapter
{
    public class UserDataAccessAdapterFactory : UserDataAccessRegistry.IUserDataAccessFactory
    {
        public IUserDataAccess Create(Session session)
        {
            // The context is keyed by the session's data source name, so the adapter's session and
            // context refer to the same source.
            return Create(
                session,
                UserDataAccessContext.Create(session.DataSourceName),
                new ProductInformationMapWrapper(),
                new DataSourceCollectionWrapper(),
                new LicenseSettingsWrapper(),
                new UserWrapper());
        }

        /// <summary>
        /// Callers that already hold a context or wrappers use this overload to supply them in
        /// place of the defaults.
        /// </summary>
        public IUserDataAccess Create(
            Session session,
            IUserDataAccessContext context,
            ProductInformationMapWrapper productInfoWrapper,
            DataSourceCollectionWrapper dataSourceCollectionWrapper,
            LicenseSettingsWrapper licSettingWrapper,
            UserWrapper usrWrapper)
        {
            return new UserDataAccessAdapter(session, context, productInfoWrapper, dataSourceCollectionWrapper, licSettingWrapper, usrWrapper);
        }

        public IUserDataAccess Create(string dataSourceName)
        {
            // Without a session, the same name both creates the context and is handed to the
            // adapter.
            return Create(
                dataSourceName,
                UserDataAccessContext.Create(dataSourceName),
                new ProductInformationMapWrapper(),
                new DataSourceCollectionWrapper(),
                new LicenseSettingsWrapper(),
                new UserWrapper());
        }

        public IUserDataAccess Create(
            string dataSourceName,
            IUserDataAccessContext context,
            ProductInformationMapWrapper productInfoWrapper,
            DataSourceCollectionWrapper dataSourceCollectionWrapper,
            LicenseSettingsWrapper licSettingWrapper,
            UserWrapper usrWrapper)
        {
            return new UserDataAccessAdapter(dataSourceName, context, productInfoWrapper, dataSourceCollectionWrapper, licSettingWrapper, usrWrapper);
        }
    }
}
