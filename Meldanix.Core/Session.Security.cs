using System;
using System.Globalization;
using Meldanix.Core.Providers;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    public partial class Session
    {
        #region Security

        private SessionSecurity _security;
        private PrivilegeProviderCore _privilegeProvider;

        /// <summary>
        /// The object that opens and answers the security overrides of this session.
        /// </summary>
        public SessionSecurity Security
        {
            get
            {
                if (_security == null)
                {
                    lock (_syncLock)
                    {
                        if (_security == null)
                        {
                            _security = new SessionSecurity();
                        }
                    }
                }
                return _security;
            }
        }

        ISecurityOverride Meldanix.ISession.Security
        {
            get { return Security; }
        }

        /// <summary>
        /// Answers document and keyword privilege questions for the session's user.
        /// </summary>
        public IPrivilegeProvider PrivilegeProvider
        {
            get { return _privilegeProvider ?? (_privilegeProvider = new PrivilegeProviderCore(this)); }
        }

        /// <summary>
        /// Manages the security keywords of the session's users and user groups; one instance is
        /// kept in the session cache.
        /// </summary>
        public SecurityManager SecurityManager
        {
            get { return SecurityManager.GetSecurityManager(this); }
        }

        ISecurityManager Meldanix.ISession.SecurityManager
        {
            get { return SecurityManager; }
        }

        /// <summary>
        /// Whether the session's user holds the client privilege, as
        /// <see cref="User.AccessPermissions(Session, ClientPrivilege)"/> answers it.
        /// </summary>
        public bool HasPermission(ClientPrivilege privilege)
        {
            return User.AccessPermissions(this, privilege);
        }

        /// <summary>
        /// Whether the session's user holds the configuration right, as
        /// <see cref="User.AccessPermissions(Session, ConfigurationRight)"/> answers it.
        /// </summary>
        public bool HasPermission(ConfigurationRight privilege)
        {
            return User.AccessPermissions(this, privilege);
        }

        /// <summary>
        /// Whether a client privilege override is open on the session.
        /// </summary>
        public bool IsClientPrivilegeOverridden(ClientPrivilege privilege)
        {
            return Security.IsClientPrivilegeOverridden(privilege);
        }

        /// <summary>
        /// Returns the value encrypted when the keyword type is encrypted and the mode asks for
        /// encryption (upper-cased first for <see cref="KeywordEncryption.Uppercase"/>), otherwise
        /// returns it as given.
        /// </summary>
        public T EncryptValueIfNecessary<T>(T unencryptedValue, IKeywordType keywordType, KeywordEncryption encryptionMode)
        {
            if (encryptionMode == KeywordEncryption.None || keywordType == null || !keywordType.IsEncrypted
                || unencryptedValue == null)
            {
                return unencryptedValue;
            }

            string plain = Convert.ToString(unencryptedValue, CultureInfo.InvariantCulture);
            if (encryptionMode == KeywordEncryption.Uppercase)
            {
                plain = plain.ToUpperInvariant();
            }
            object encrypted = Meldanix.Common.Core.EncryptedKeywordUtility.Encrypt(plain, keywordType);
            return (T)encrypted;
        }

        #endregion Security

        #region Nested types

        /// <summary>
        /// The user a session user override puts in place of the session's own user.
        /// </summary>
        public class OverrideSessionUserProperties : IOverrideSessionUserProperties
        {
            /// <summary>
            /// Creates the properties of an override that acts as the given user.
            /// </summary>
            public OverrideSessionUserProperties(User user)
            {
                if (user == null)
                {
                    throw new ArgumentNullException(nameof(user));
                }
                User = user;
            }

            /// <summary>The user the session acts as while the override is open.</summary>
            public User User { get; }
        }

        #endregion Nested types
    }
}
