/*
 * Checks WorkView licensing for a data source and a session user's privileges to open WorkView in
 * the client. Each check comes in two forms: an Is/Can method that returns a bool and a Verify
 * method that throws Exception when that check fails. Client access requires the license first, so
 * an unlicensed data source is refused before any privilege is looked up.
 */
using System;
using Meldanix.Common;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Services
{
    internal class PermissionService : IPermissionService
    {
        public PermissionService()
        {

        }

        /// <summary>
        /// Checks if a datasource is licensed for WorkView.
        /// </summary>
        public bool IsDatabaseLicensedForWorkView(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // A license manager is fetched for the named data source on each call, and the
            // WorkView product code is tested against it.
            return Meldanix.Core.License.LicenseManager
                            .GetLicenseManager(dataSourceName)
                            .IsProductLicensePresent(ServerProductCode.WorkView);
        }

        /// <summary>
        /// Verifies if a datasource is licensed for WorkView. Throws an exception if not licensed.
        /// </summary>
        public void VerifyDatabaseIsLicensedForWorkView(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            if (!IsDatabaseLicensedForWorkView(dataSourceName))
            {
                throw new Exception("Database is not licensed for WorkView");
            }
        }

        public bool CanAccessWorkViewInClient(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            // The license check comes first, so the privilege checks below only run for licensed
            // data sources.
            if (!IsDatabaseLicensedForWorkView(session.DataSourceName))
            {
                return false;
            }
            // Either privilege is enough. The second is checked only when the first is missing.
            // The cast requires the session to be a Meldanix.Core.Session, and any other ISession
            // implementation throws InvalidCastException.
            if (!Meldanix.Core.User.AccessPermissionsWithOverrides((Meldanix.Core.Session)session, ClientPrivilege.MaintainWorkView)
                && !Meldanix.Core.User.AccessPermissionsWithOverrides((Meldanix.Core.Session)session, ClientPrivilege.WorkViewTaskPaneConfigModify))
            {
                return false;
            }
            return true;
        }

        public void VerifyCanAccessWorkViewInClient(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            if (!CanAccessWorkViewInClient(session))
            {
                // The user's ID and name go only to the error viewer log. The thrown exception
                // message leaves out the user's identity.
                Meldanix.Logging.ErrorViewerWriter.Write(
                    errorCode: 0,
                    message: $"User [{session.User.ID}] {session.User.Name} does not have the required permissions to use WorkView",
                    level: Microsoft.Extensions.Logging.LogLevel.Error);
                throw new Exception("User does not have the required permissions to use WorkView");
            }
        }
    }
}
