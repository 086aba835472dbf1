using System.DirectoryServices.Protocols;

using Meldanix.Common;
using Meldanix.Authentication;
using FenteLor;
using Meldanix.Configuration;
using Meldanix.Core.Configuration;
using Meldanix.Data.Legacy;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Authentication.AutoLogon
{
    /// <summary>
    /// The AutoLoonSettings class represents the base-level type of configuration settings. The AutoLogon implementation
    /// provides common configuration options for AutoLogon and AutoLogon variations. Subtypes should use these settings
    /// to expose the options they too find useful.
    /// </summary>
    internal abstract class AutoLogonSettings
    {
        private SystemProperties sysProps;

        /// <summary>
        /// This property represents the AuthenticationFlags from SystemProperties. This is an important enough
        /// value that subtypes should be aware of its presence, though access to this value should be through
        /// the other properties of this class (<see cref="ChallengeLogon"/>, <see cref="AllowGuest"/>, <see cref="SyncUserAttributesOnAutoLogon"/>, 
        /// and <see cref="AuthenticationOnly"/>).
        /// </summary>
        protected AuthenticationFlags AuthenticationFlags
        {
            get
            {
                Guard.VerifyArgumentNotNull(sysProps, null);
                return sysProps.AuthenticationFlags;
            }
        }

        /// <summary>
        /// Gets the datasource being used by these settings.
        /// </summary>
        protected string Datasource { get; private set; }

        /// <summary>
        /// Gets whether or not to verify the password when the user is authenticated through the provider.
        /// </summary>
        public bool ChallengeLogon
        {
            get 
            { 
                Guard.VerifyArgumentNotNull(sysProps, null);
                return sysProps.ChallengeLogon;
            }
        }

        /// <summary>
        /// Gets the alternate attribute value to use when the default username of AutoLogon settings points to a specific attribute
        /// of the user objects found in Active Directory.
        /// </summary>
        public string ActiveDirectoryUserNameAttribute
        {
            get 
            {
                Guard.VerifyArgumentNotNull(sysProps, null);
                return sysProps.ActiveDirectoryUserNameAttribute;
            }
        }

        /// <summary>
        /// Gets whether or not to allow guest access through the provider.
        /// </summary>
        public bool AllowGuest
        {
            get { return this.AuthenticationFlags.IsFlagSet(Meldanix.Core.AuthenticationFlags.AllowGuest); }
        }
        
        /// <summary>
        /// Gets whether or not to sync the AD user attributes into the user cache.
        /// </summary>
        public bool SyncUserAttributesOnAutoLogon
        {
            get { return this.AuthenticationFlags.IsFlagSet(Meldanix.Core.AuthenticationFlags.SyncUserAttributesOnAutoLogon); }
        }

        /// <summary>
        /// Gets whether or not to authenticate the username/password, but retrieve the user information from the user cache (when set to true :
        /// when false, the authentication is performed, but the user information is retrieved from AD.)
        /// </summary>
        public bool AuthenticationOnly
        {
            get { return this.AuthenticationFlags.IsFlagSet(Meldanix.Core.AuthenticationFlags.AutoLogonAuthenticationOnly); }
        }

        /// <summary>
        /// Initializes the settings based on the given datasource string.
        /// </summary>
        /// <param name="dsn">The datasource containing the settings.</param>
        protected virtual void Initialize(string dsn)
        {
            this.Datasource = dsn;
            this.sysProps = SystemProperties.GetSystemProperties(dsn);            
        }

        /// <summary>
        /// Factory method to create a new instance of the AutoLoginSettings based on the datasource given here.
        /// </summary>
        /// <typeparam name="TSettings">A subtype of the generic AutoLoginSettings. This will be an instantiation
        /// of a settings class that provides granularity and functionality for accessing a specific provider.</typeparam>
        /// <param name="dsn">The datasource name containing the relevant configuration settings.</param>
        /// <returns>An implemented subtype of the AutoLoginSettings type appropriate for whatever the caller requested.</returns>
        public static TSettings GetSettings<TSettings>(string dsn) where TSettings : AutoLogonSettings, new()
        {
            TSettings result = new TSettings();
            result.Initialize(dsn);
            return result;
        }

    }
}
