using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Types;
using System;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Authenticator Class for use in Disconnected Scenario's.
    /// </summary>
    internal sealed class DisconnectedAuthenticator : IAuthenticator
    {
        private readonly string _dataSource;
        private readonly long _fieldApplicationID;
        private readonly string _userName; 
        private IDisposable _context;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataSource">Data Source</param>
        /// <param name="fieldApplicationID">App ID</param>
        /// <param name="userName">User Name</param>
        public DisconnectedAuthenticator(string dataSource, long fieldApplicationID, string userName)
        {
            _dataSource = dataSource;
            _fieldApplicationID = fieldApplicationID;
            _userName = userName;
        }

        #region IAuthenticator Members

        /// <summary>
        /// Authenticate against a Disconnected Data source.
        /// </summary>
        /// <returns>Returns null because there's nothing to be returned.</returns>
        public object Authenticate()
        {
            // The true argument goes into extra, which the overload below never reads.
            return Authenticate(true);
        }

        /// <summary>
        /// Authenticate against a Disconnected Data Source.
        /// </summary>
        /// <param name="extra">Extra parameters to pass into the Authenticate method.</param>
        /// <returns>Returns null because there's nothing to be returned.</returns>
        public object Authenticate(params object[] extra)
        {
            // if datasource is null or empty, or we don't have a UserID then there is nothing to authenticate.
            if (!StringUtils.IsNullOrEmpty(_dataSource) && !StringUtils.IsNullOrEmpty(_userName))
            {
                // The global context is used only to find the user and is disposed here. The
                // per-user context it leads to outlives it in _context.
                using (var dc = OnBaseGlobalDataContext.CreateContext())
                {
                    UserInfoDataObject user = dc.GetUser(_dataSource, _userName);

                    // store the current disconnected data context.
                    if (user != null)
                    {
                        // If no user is found, _context is left as it was and no error is raised.
                        _context = OnBaseDataContext.CreateContext(user, _fieldApplicationID);
                    }
                }
            }
            // The result is always null, whether or not a user context was created; success can't
            // be told from the return value.
            return null;
        }

        /// <summary>
        /// Close the current Disconnected Data Context.
        /// </summary>
        public void Close()
        {
            // Close does nothing unless Authenticate created a context.
            if (_context != null)
                _context.Dispose();
        }

        /// <summary>
        /// Gets the Disconnected DataSource.
        /// </summary>
        public string DataSource { get { return _dataSource; } }

        /// <summary>
        /// Get the User Name.
        /// </summary>
        public string UserName { get { return _userName; } }

        #endregion
    }
}
