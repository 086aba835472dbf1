using System;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// License checks come in pairs. The Is and Can members return a bool, and the Verify members
    /// raise an exception instead. The database check takes a data source name, while the client
    /// check takes a session.
    /// </summary>
    public interface IPermissionService
    {
        /// <summary>
        /// Check to see if the database is licensed for Workview.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        /// <returns>Boolean value if licensed</returns>
        bool IsDatabaseLicensedForWorkView(string dataSourceName);

        /// <summary>
        /// Verify if the database is licensed for Workview or not.  Raises an exception if it not licensed.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        void VerifyDatabaseIsLicensedForWorkView(string dataSourceName);

        /// <summary>
        /// Checks if the system is licensed for client
        /// </summary>
        /// <param name="session">Current Session</param>
        /// <returns>bool</returns>
        bool CanAccessWorkViewInClient(ISession session);

        /// <summary>
        /// Verifies if the current session has Client License
        /// </summary>
        /// <param name="session">Current Session</param>
        void VerifyCanAccessWorkViewInClient(ISession session);
    }
}
