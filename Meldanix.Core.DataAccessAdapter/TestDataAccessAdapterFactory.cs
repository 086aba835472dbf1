/*
 * Builds ITestDataAccess instances as TestDataAccessAdapter objects. Callers either supply all
 * collaborators themselves or let the factory create defaults from a data source name.
 */
using Meldanix.Core.Infrastructure;
using Meldanix.Core.TestsAndSurveys;

using Legacy = FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;


namespace Meldanix.Core.DataAccessAdapter {
    public class TestDataAccessAdapterFactory : ITestDataAccessFactory {
        public ITestDataAccess Create(string dataSource) {
            // Creates a data context for the named source and new, separate wrapper and cache
            // instances for each adapter.
            return Create(dataSource, TestDataContext.Create(dataSource), new UserInfoWrapper(), new UserInfoProviderCache(), new TestWrapper(), new UserWrapper(), new TestNotificationWrapper());
        }

        /// <summary>
        /// Passes every argument through unchanged, so tests can inject substitutes.
        /// </summary>
        public ITestDataAccess Create(string dataSource, ITestDataContext context, UserInfoWrapper userInfoWrapper, UserInfoProviderCache cachedUserInfoProvider, TestWrapper testwrapper, UserWrapper userwrapper, TestNotificationWrapper testNotificationWrapper) {
            return new TestDataAccessAdapter(dataSource, context, userInfoWrapper, cachedUserInfoProvider, testwrapper, userwrapper, testNotificationWrapper);
        }
    }
}
