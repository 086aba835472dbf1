/*
 * Bundles one Session with the providers that answer for it. Permission, licence and user-group
 * questions are passed to the session, to its data source's licence manager or to the user-group
 * lookups, while the user and the currency format are read from the session on each access. The
 * providers are built once in the constructor and each keeps the same session, so all of them
 * answer for the same user and data source for the life of this context.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.CoreServices;
using Meldanix.Core.License;

namespace Meldanix.Core
{
    /// <summary>
    /// The <see cref="ICoreContext"/> of a <see cref="Session"/>: the session with the providers
    /// that answer for its user and data source.
    /// </summary>
    internal sealed class SessionCoreContext : ICoreContext
    {
        private readonly Session _session;

        internal SessionCoreContext(Session session)
        {
            // A null session throws here before any provider is built, so no provider ever holds a
            // null session.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            _session = session;
            Keysets = new KeysetProvider(session);
            PermissionProvider = new SessionPermissionProvider(session);
            LicenseProvider = new SessionLicenseProvider(session);
            UserGroupProvider = new SessionUserGroupProvider(session);
            DocumentTypeGroupProvider = new DocumentTypeGroupProvider(session);
        }

        public ISession Session
        {
            get { return _session; }
        }

        public IUser CurrentUser
        {
            // Read through on each call, so it follows whatever User the session reports at that
            // moment rather than a value fixed at construction.
            get { return _session.User; }
        }

        public IKeysetProvider Keysets { get; }

        public IPermissionProvider PermissionProvider { get; }

        public ILicenseProvider LicenseProvider { get; }

        public IUserGroupProvider UserGroupProvider { get; }

        public IDocumentTypeGroupProvider DocumentTypeGroupProvider { get; }

        public ICurrencyFormatProvider CurrencyFormatProvider
        {
            // As with CurrentUser, the session's provider is returned each time rather than one
            // kept by this context.
            get { return _session.CurrencyFormatProvider; }
        }

        /// <summary>
        /// Answers with the session user's privileges and rights.
        /// </summary>
        private sealed class SessionPermissionProvider : IPermissionProvider
        {
            private readonly Session _session;

            internal SessionPermissionProvider(Session session)
            {
                _session = session;
            }

            public bool HasPermission(ConfigurationRight configurationRight)
            {
                // Both overloads hand the check to the session unchanged and add no rule of their
                // own.
                return _session.HasPermission(configurationRight);
            }

            public bool HasPermission(ClientPrivilege clientPrivilege)
            {
                return _session.HasPermission(clientPrivilege);
            }
        }

        /// <summary>
        /// Answers licence questions with the licence manager of the session's data source.
        /// </summary>
        private sealed class SessionLicenseProvider : ILicenseProvider
        {
            private readonly Session _session;

            internal SessionLicenseProvider(Session session)
            {
                _session = session;
            }

            public bool IsProductLicenseAccessible(long productType)
            {
                // The licence manager is looked up by the session's data source name on every
                // call. The raw long is cast to ProductType, so a value outside that enum is
                // passed on as it is.
                return LicenseManager.GetLicenseManager(_session.DataSourceName)
                    .IsProductLicenseAccessible(_session, (ProductType)productType);
            }

            public void ConsumeDeferredClientLicense()
            {
                DeferredLicenseUtility.ConsumeClientLicense(_session);
            }

            public bool IsLicensedForMirorioHomecareIntegration
            {
                get
                {
                    // Looked up anew on each read, like IsProductLicenseAccessible, so the answer
                    // follows the licence manager's current state.
                    return LicenseManager.GetLicenseManager(_session.DataSourceName)
                        .IsProductLicensed(_session, ServerProductCode.AllscriptHomecareIntegration);
                }
            }
        }

        /// <summary>
        /// Lists the user groups of the session's data source and users.
        /// </summary>
        private sealed class SessionUserGroupProvider : IUserGroupProvider
        {
            private readonly Session _session;

            internal SessionUserGroupProvider(Session session)
            {
                _session = session;
            }

            public IEnumerable<IUserGroup> GetUserGroups()
            {
                // Groups are asked for through the session here, while GetAllUserGroups passes
                // only the data source name.
                return UserGroup.GetUserGroups(_session).Cast<IUserGroup>();
            }

            public IEnumerable<IUserGroup> GetUserGroupsForUser(IUser user)
            {
                Guard.VerifyArgumentNotNull(user, nameof(user));
                // A user that is already a core User is used as it is. Any other IUser
                // implementation is loaded again by its ID from the session's data source before
                // its groups are read.
                User coreUser = user as User ?? User.FromID(_session.DataSourceName, user.ID);
                return coreUser.GetUserGroups().Cast<IUserGroup>();
            }

            public IEnumerable<IUserGroup> GetAllUserGroups()
            {
                return UserGroup.GetUserGroups(_session.DataSourceName).Cast<IUserGroup>();
            }

            public IEnumerator<IUserGroup> GetEnumerator()
            {
                // Enumerating the provider yields GetUserGroups, the session-based list, not
                // GetAllUserGroups.
                return GetUserGroups().GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
