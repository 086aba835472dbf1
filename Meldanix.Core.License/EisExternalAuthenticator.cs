/*
 * Abstract base for external authenticators that keeps the data source name and authenticator kind
 * passed to its constructor, for subclasses to use when looking up and storing their credentials.
 */
using System;
using String = System.String;

namespace Meldanix.Core.License
{
    public abstract class EisExternalAuthenticator
    {
        #region Local Properties and Variables

        protected AuthenticatorType _authType;
        protected string _dataSourceName = string.Empty;

        #endregion 

        #region Constructors

        public EisExternalAuthenticator(string dataSourceName, AuthenticatorType authType)
        {
            _dataSourceName = dataSourceName;
            _authType = authType;
        }

        #endregion

        #region Nested/Inner Types

        /// <summary>
        /// Backed by long so a value can be cast directly to the long key used when reading and
        /// inserting credential rows.
        /// </summary>
        public enum AuthenticatorType : long
        {
            None,
            UsageBasedBilling,
            OffRamp
        }

        #endregion

    }
}
