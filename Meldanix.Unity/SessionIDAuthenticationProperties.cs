namespace Meldanix.Unity
{
    using System;
    using System.ComponentModel;
    using Meldanix.Unity.Services;

    /// <summary>
    /// An authentication properties object that contains the authentication information
    /// needed to connect to a server using a preexisting Session ID.
    /// </summary>
    public sealed class SessionIDAuthenticationProperties : AuthenticationProperties
    {
        /// <summary>
        /// Returns the value of <see cref="AuthenticationProperties.IsDisconnectEnabled"/>.
        /// </summary>
        [Obsolete("Use IsDisconnectEnabled instead", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool SessionCanBeDisconnected => IsDisconnectEnabled;

        /// <summary>
        /// The ID of a preexisting ImageRight Unity Server session.
        /// </summary>
        public string SessionID { get; }

        /// <summary>
        /// The license type is fixed by the existing session, so setting it is refused once a
        /// session ID is present. Reading it is always allowed.
        /// </summary>
        public override LicenseType LicenseType
        {
            get => base.LicenseType;
            set
            {
                if (!string.IsNullOrEmpty(SessionID))
                {
                    throw new InvalidOperationException("Cannot set LicenseType when SessionID is set.");
                }

                base.LicenseType = value;
            }
        }

        /// <summary>
        /// Only a URL and an existing session ID are taken. The null passed to the base constructor
        /// stands in for its second value.
        /// </summary>
        internal SessionIDAuthenticationProperties(string url, string sessionID)
            : base(url, null)
        {
            SessionID = sessionID;
        }

        internal override IApplicationOptions ConnectAndGetIntegrationApplicationOptions(IConnectServiceAccess connectServiceAccess)
        {
            // A session ID is required to connect. Connecting with one skips any new login and
            // only verifies the license and fetches system properties.
            if (string.IsNullOrEmpty(SessionID))
            {
                throw new InvalidOperationException(
                    "Cannot Connect with SessionIDAuthenticationProperties when SessionID is null or empty.");
            }

            return connectServiceAccess.VerifyLicenseAndGetSystemProperties(this);
        }
    }
}
