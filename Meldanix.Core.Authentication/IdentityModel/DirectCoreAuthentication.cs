using System;
using System.Linq;
using Meldanix.Authentication;
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Logging;
using Meldanix.Authentication.DataContracts;
using Meldanix.Authentication.Configuration;
using Meldanix.Authentication.Interfaces;

namespace Meldanix.Core.Authentication.IdentityModel
{
    /// <summary>
    /// Encapsulates the settings and behavior for authentication using Core Authentication.
    /// </summary>
    /// <remarks>
    /// <para>NOT FOR EXTERNAL USE</para>
    /// </remarks>
    public class DirectCoreAuthenticationSettings : IUserStoreSettings
    {
        /// <summary>
        /// Gets the System Properties relevant to Core Authentication.
        /// </summary>
        private SystemProperties _sysProps;

        /// <summary>
        /// Gets the datasource the settings were loaded from.
        /// </summary>
        public string Datasource { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectCoreAuthenticationSettings"/> class.
        /// </summary>
        /// <param name="datasource">The datasource to use to get system properties.</param>
        public DirectCoreAuthenticationSettings(string datasource) 
        {
            Datasource = datasource;
             _sysProps = SystemProperties.GetSystemProperties(Datasource);
        }

        /// <summary>
        /// Gets a value indicating whether successful Directory Service authentication that doesn't yield a match to an OnBase user 
        /// will failover to perform an interactive authentication.
        /// </summary>
        public bool AllowFailoverToInteractive { get { return _sysProps.AllowFailoverToInteractiveMode; } }

        /// <summary>
        /// Gets a value indicating whether Core will challenge for credentials when necessary to extract
        /// an OnBase user from the Directory Service.
        /// </summary>
        public bool CoreInteractiveLogin { get { return _sysProps.ChallengeLogon; } }

        /// <summary>
        /// Gets the com.onbase.Authentication.Method -- this will be a value from the AuthenticationMethod enum.
        /// </summary>
        /// <remarks>
        /// returns the authentication method that's intended to be used
        /// </remarks>
        public AuthenticationMethod AuthenticationMethod
        {
            get
            {
                AuthenticationMethod method = _sysProps.AuthenticationMethod;
                if (method.IsDirectoryServiceMethod() &&
                    _sysProps.ChallengeLogon &&
                    (method & AuthenticationMethod.PromptForCredentials) == 0)
                {
                    method |= AuthenticationMethod.PromptForCredentials;
                }
                return method;
            }
        }
    }

    /// <summary>
    /// Encapsulates the authentication logic for Core Authentication.
    /// </summary>
    /// <remarks>
    /// <para>NOT FOR EXTERNAL USE</para>
    /// </remarks>
    public class DirectCoreLoginManager : IUserStoreManager
    {
        /// <summary>
        /// Indicates whether or not the object is initialized.
        /// </summary>
        private bool initialized = false;

        /// <summary>
        /// Gets or sets the datasource.
        /// </summary>
        public string Datasource { get; set; }

        /// <summary>
        /// Gets or sets the settings.
        /// </summary>
        private IUserStoreSettings settings { get; set; }

        /// <summary>
        /// Initializes this object, creating a new instance of <see cref="DirectCoreAuthenticationSettings"/> to assign to the Settings property.
        /// </summary>
        /// <param name="userPopulation">The user population.</param>
        public void Initialize(IUserPopulation userPopulation)
        {
            if (initialized) return;
            Datasource = userPopulation.DataSource;
            settings = new DirectCoreAuthenticationSettings(this.Datasource);    
        }

        /// <summary>
        /// Gets the user store settings.
        /// </summary>
        /// <returns></returns>
        public IUserStoreSettings GetUserStoreSettings()
        {
            return settings;
        }


        /// <summary>
        /// Allows authentication based on the body of a Credentials passed in information.
        /// </summary>
        /// <param name="credentials">The credentials.</param>
        /// <returns></returns>
        public IAuthenticationResult PasswordLogin(Credentials credentials)
        {
            AuthenticationProperties authProperties = new AuthenticationProperties();
            authProperties.UserType = Meldanix.UserType.Business;
            authProperties.Username = credentials.UserName;
            authProperties.Password = credentials.Password;
            authProperties.AuthenticationMethod = AuthenticationMethod.OnBase;
            authProperties.Datasource = Datasource;

            return authenticate(authProperties);
        }

        /// <summary>
        /// Authenticates the domain password.
        /// </summary>
        /// <param name="credentials">The credentials.</param>
        /// <returns></returns>
        public IAuthenticationResult DomainPasswordLogin(Credentials credentials)
        {
            AuthenticationProperties authProperties = new AuthenticationProperties();
            authProperties.UserType = Meldanix.UserType.Business;
            authProperties.Domain = credentials.Domain;
            authProperties.Username = credentials.UserName;
            authProperties.ForeignUserName = credentials.UserName;
            authProperties.Password = credentials.Password;
            authProperties.AuthenticationMethod = settings.AuthenticationMethod;
            authProperties.Datasource = Datasource;

            return authenticate(authProperties);
        }

        /// <summary>
        /// Authenticates the automatic.
        /// </summary>
        /// <param name="credentials">The credentials.</param>
        /// <returns></returns>
        public IAuthenticationResult AutoLogin(Credentials credentials)
        {
            AuthenticationProperties authProperties = new AuthenticationProperties();
            authProperties.UserType = Meldanix.UserType.Business;
            authProperties.ForeignUserName = credentials.UserName;
            authProperties.Username = credentials.UserName;
            authProperties.Domain = credentials.Domain;
            authProperties.Datasource = Datasource;
            authProperties.AuthenticationMethod = AuthenticationMethod.WindowsAutomatic;

            return authenticate(authProperties);
        }

        /// <summary>
        /// Logs in using single sign-on.
        /// </summary>
        /// <param name="authResult">The authentication result.</param>
        /// <returns></returns>
        public IAuthenticationResult SsoLogin(ForeignAuthnResult authResult)
        {
            AuthenticationProperties authProperties = new AuthenticationProperties();
            authProperties.Datasource = this.Datasource;
            authProperties.AuthenticationMethod = authResult.Method;
            authProperties.SetForeignAuthnResult(authResult);
            authProperties.ProviderDetails = authResult.ProviderDetails;

            return authenticate(authProperties);
        }

        /// <summary>
        /// Trades in an identity provider token for a session ID.
        /// </summary>
        /// <param name="idpTok">The identity provider token.</param>
        /// <returns></returns>
        public string TradeInIdPTokenForSessionID(string idpTok)
        {
            AuthenticationProperties authProperties = new AuthenticationProperties()
            {
                Datasource = this.Datasource,
                IdPToken = idpTok
            };

            Session session = Session.Connect(authProperties);

            return session.ID;
        }

        /// <summary>
        /// Authenticates using the specified <see cref="AuthenticationProperties"/>.
        /// </summary>
        /// <param name="authProps">The authentication properties.</param>
        /// <returns></returns>
        /// <remarks>
        /// Wraps some exceptions into Authentication Results to keep the error internal.
        /// </remarks>
        private AuthenticationResult authenticate(AuthenticationProperties authProps)
        {
            try
            {
                return Authenticator.Authenticate(authProps);
            }
            catch (AuthenticationException ex)
            {
                return new AuthenticationResult(AuthenticationStatus.InternalServerError, authProps.AuthenticationMethod) {Exception = ex};
            }
            catch (DomainAuthenticationException d)
            {
                return new AuthenticationResult(AuthenticationStatus.InternalServerError, authProps.AuthenticationMethod) { Exception = d };
            }
            catch (License.ProductNotLicensedException pnle)
            {
                return new AuthenticationResult(AuthenticationStatus.InternalServerError, authProps.AuthenticationMethod) { Exception = pnle };
            }
        }
    }
}
