using System;
using Meldanix.Unity.Logging;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// An Authentication properties object for connecting to OnBase directly.
    /// </summary>
    public sealed class OnBaseAuthenticationProperties : AuthenticationProperties
    {
        #region Public Properties
        private bool _disconnectedMode = false;
        /// <summary>
        /// Whether or not to use Disconnected Mode
        /// </summary>
        /// <remarks>
        /// Disconnected Mode uses only the datasource and license properties to filter its Meldanix.Unity.DataSourceUserList. 
        /// Resetting this flag to false will restore the normal operation of your Application.
        /// </remarks>
        public bool DisconnectedMode
        {
            get
            {
                return _disconnectedMode;
            }
            set
            {
                _disconnectedMode = value;
                // Disconnected mode and disconnect are kept opposite; ConnectDisconnectedMode
                // rejects a state where disconnect is enabled.
                IsDisconnectEnabled = !value;
            }
        }

        private long? _institutionID;
        /// <summary>
        /// Sets the institution ID to use when attaching to an OnBase datasource. This can only be used if attaching to an existing session.
        /// </summary>
        public long? InstitutionID
        {
            get
            {
                return _institutionID;
            }
            set
            {
                // Setting the ID while disconnected throws, since disconnected connects require
                // InstitutionID to be null.
                if (_disconnectedMode)
                {
                    throw new InvalidOperationException("Cannot set InstitutionID when connecting in disconnected mode.");
                }

                _institutionID = value;
            }
        }

        /// <summary>
        /// The password to use when authenticating with the OnBase web server
        /// </summary>
        public string Password { get; }

        /// <summary>
        /// The username to use when authenticating with the OnBase web server.
        /// </summary>
        public string Username { get; }
        #endregion

        public override LicenseType LicenseType
        {
            get
            {
                return base.LicenseType;
            }
            set
            {
                // Disconnected mode requires the default license type, so changing it is refused
                // once the mode is on.
                if (_disconnectedMode)
                {
                    throw new InvalidOperationException("Cannot set LicenseType when connecting in disconnected mode.");
                }
                base.LicenseType = value;
            }
        }

        #region Constructors

        internal OnBaseAuthenticationProperties(string url, string username, string password, string datasource)
            : base(url, datasource)
        {
            Username = username;
            Password = password;
        }

        #endregion

        #region Methods

        internal override IApplicationOptions ConnectAndGetIntegrationApplicationOptions(IConnectServiceAccess connectServiceAccess)
        {
            // A datasource is required in both modes and is checked before any mode-specific rule.
            if (string.IsNullOrEmpty(Datasource))
            {
                throw new InvalidOperationException("Cannot Connect with OnBaseAuthenticationProperties when Datasource is null or empty.");
            }
            else if (!DisconnectedMode)
            {
                return ConnectNormalMode(connectServiceAccess);
            }
            else
            {
                return ConnectDisconnectedMode(connectServiceAccess);
            }
        }

        private IApplicationOptions ConnectDisconnectedMode(IConnectServiceAccess connectServiceAccess)
        {
            // These checks repeat the setter rules because the values may have been set before
            // DisconnectedMode was turned on.
            if (LicenseType != LicenseType.Default)
            {
                throw new InvalidOperationException("Cannot connect in disconnected mode if the LicenseType is not Default.");
            }
            else if (InstitutionID != null)
            {
                throw new InvalidOperationException("Cannot connect in disconnected mode if the InstitutionID has a value.");
            }
            else if (IsDisconnectEnabled)
            {
                throw new InvalidOperationException("Disconnect must be disabled in DisconnectedMode");
            }

            var result = connectServiceAccess.ConnectDisconnectedMode(this);
            // The license token goes on the returned token only in disconnected mode, and only
            // when not empty.
            if (!string.IsNullOrEmpty(LicenseToken))
            {
                result.AuthenticationToken.AddParameter("LicenseToken", LicenseToken);
            }

            return result;
        }

        private IApplicationOptions ConnectNormalMode(IConnectServiceAccess connectServiceAccess)
        {
            return connectServiceAccess.Connect(this);
        }
        #endregion
    }
}
