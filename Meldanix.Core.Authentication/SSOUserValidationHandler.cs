using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using Meldanix.Diagnostics;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Security.Claims;
using IdentityModel.Client;
using System.IdentityModel.Tokens.Jwt;
using Meldanix.Authentication;
using Meldanix.Authentication.Configuration;
using Meldanix.AccessTokenValidation;
using Meldanix.Authentication.Legacy;
using Meldanix.Common.Core;
using Meldanix.Core.Registration;
using Meldanix.Logging;

#if (NETSTANDARD || NETCOREAPP)
using Microsoft.AspNetCore.Http;
#else
using System.Web;
#endif

namespace Meldanix.Core.Authentication
{
    internal sealed class SSOUserValidationHandler : IUserValidationStrategy
    {
        private IUserMatchingStrategy userMatcher;

        public SSOUserValidationHandler(IUserMatchingStrategy userMatcher)
        {
            this.userMatcher = userMatcher;
        }

        public CoreAuthnResult Authenticate(AuthenticationProperties authProps)
        {
            if (authProps == null) throw new ArgumentNullException(nameof(authProps));
            CoreAuthnResult result = new CoreAuthnResult(authProps);

#if (NETSTANDARD || NETCOREAPP)
            string header = parseAuthenticationHeader(RequestContextHelper.GetHttpContext()?.Request?.Headers);
#else
            string header = parseAuthenticationHeader(HttpContext.Current?.Request?.Headers);
#endif
            string authHeader = header ?? authProps.OAuth2AccessToken;


            if (!string.IsNullOrWhiteSpace(authHeader) && String.IsNullOrWhiteSpace(authProps.Username) &&
                  (AuthenticationMethod)authProps.AuthenticationMethod == AuthenticationMethod.AccessTokenValidation)
            {
                if (!doAccessTokenValidationAsync(authHeader, result, AuthenticationConfigurationSection.Current.AccessTokenValidation).Result)
                {
                    return result;
                }
            }      
            else if (!doSsoAuthentication(authProps, result))
            {
                return result;
            }

            getUserData(authProps, result);
            return result;
        }

        internal static string parseAuthenticationHeader(NameValueCollection header)
        {
            if (header == null)
            {
                return null;
            }

            string[] headers = header.GetValues("Authorization");
            if (headers == null)
            {
                return null;
            }

            return headers.First().Replace("Bearer ", string.Empty);
        }
        
        internal async Task<bool> doAccessTokenValidationAsync(string authHeader, CoreAuthnResult result, IAccessTokenValidationSettings settings)
        {
            if (StringUtils.IsNullOrEmpty(settings.IdP))
            {
                TraceLogWriter.Write( Microsoft.Extensions.Logging.LogLevel.Error, "Identity Provider url not configured." );
                throw new ArgumentNullException(nameof(settings.IdP));
            }

            ClaimsIdentity identity;
            try
            {
                identity = await OAuth2AccessTokenValidator.ValidateToken(authHeader,settings).ConfigureAwait(false);
            }
            catch
            {
                return false;
            }
            var claims = identity?.Claims;
            if (claims != null && claims.Count() != 0)
            {
                result.Status = AuthenticationStatus.Authenticated;
                result.Method = AuthenticationMethod.AccessTokenValidation;
                if (claims.Any((claim) => "scope".Equals(claim.Type, StringComparison.CurrentCultureIgnoreCase)
                                     && "internal-system".Equals(claim.Value, StringComparison.CurrentCultureIgnoreCase)))
                {
                    result.User = User.FromID(result.Datasource, 3);
                    result.OnBaseUserName = result.User.Name;
                }
                else
                {
                    fillCoreAuthnResult(claims, result, settings);
                    result.User = userMatcher.GetUser(result);
                }
            }
            else
            {
                result.Status = AuthenticationStatus.Unknown;
                return false;
            }

            if (StringUtils.IsNullOrEmpty(result.OnBaseUserName))
            {
                result.Status = AuthenticationStatus.Unknown;
                TraceLogWriter.Write( Microsoft.Extensions.Logging.LogLevel.Warning, $"No subject claim was present." );
                return false;
            }            
            return true;
        }

        private bool doSsoAuthentication(AuthenticationProperties authProps, CoreAuthnResult result)
        {
            // Try single sign-on.
            string username = authProps.Username;
            AuthenticationManager authManager = new AuthenticationManager();
            SingleSignOnStatus statusSSO = authManager.AuthenticateUser(out username);

            switch (statusSSO)
            {
                case SingleSignOnStatus.Success:
                    authProps.Username = username;
                    bool isOemAuth = false;
                    if (OemRegistrar.GetOEMEncryptService() != null && OemRegistrar.IsOem && username.Length > 4)
                    {
                        isOemAuth = true;
                    }
                    username = isOemAuth ? username : username.ToUpper();
                    authProps.ForeignUserName = username;
                    result.ForeignUserName = username;
                    result.OnBaseUserName = username;
                    result.User = userMatcher.GetUser(result);
                    result.Status = AuthenticationStatus.Authenticated;
                    result.Method = authManager.GetMethod();
                    return true;
                case SingleSignOnStatus.FailedHRESULT:
                    result.Status = AuthenticationStatus.InvalidUser;
                    result.Method = authManager.GetMethod();
                    return false;
                case SingleSignOnStatus.NoSSOTicket:
                    result.Status = AuthenticationStatus.Error;
                    return false;
                default:
                    throw new AuthenticationException(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.AuthSSOStatusInvalid), "Invalid Single Sign On authentication status.");
            }
        }

        internal static void fillCoreAuthnResult(IEnumerable<Claim> claims, CoreAuthnResult result, IAccessTokenValidationSettings settings)
        {
            foreach (Claim claim in claims)
            {
                if( string.Equals( claim.Type, settings.NameClaimType, StringComparison.InvariantCulture)){
                    result.ForeignUserName = claim.Value.ToUpper();
                    result.OnBaseUserName = claim.Value.ToUpper();
                    return;
                }
           }
        }

        private void getUserData(AuthenticationProperties authProps, CoreAuthnResult result)
        {
            string val = new AuthenticationManager().GetProperty("syncUserGroupsMethod") as string;

            if (string.IsNullOrWhiteSpace(val))
            {
                return;
            }

            AutoLogonHandler.FromConfigurationString(val).GetUserDetails(authProps, result);
        }
    }
}
