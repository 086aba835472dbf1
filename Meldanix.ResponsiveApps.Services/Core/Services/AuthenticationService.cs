using Meldanix.Authentication.Utility;
using Meldanix.Core;
using Meldanix.Core.Security;
using Meldanix.Authentication;
using Meldanix.Common.Core;
using Meldanix.ResponsiveApps.Services.Core.Configuration;
using Meldanix.ResponsiveApps.Services.Models;
using Meldanix.ResponsiveApps.Services.Services;
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Meldanix.ResponsiveApps.Services.Core.Services
{
    public class AuthenticationService : IAuthenticationService
    {
        public async Task<bool> Logout()
        {
            // Clear cookie client-side
            HttpCookie cookie = HttpContext.Current.Request.Cookies.Get("Cookie.Session.OnBase.Meldanix");
            if (cookie != null)
            {
                cookie.Value = null;
                cookie.Expires = DateTime.Now.AddDays(-1);
                HttpContext.Current.Response.Cookies.Set(cookie);
            }

            // Disconnect session
            return await Task.Run(() =>
            {
                Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(Thread.CurrentPrincipal);
                bool returnValue = false;
                if (session != null)
                {
                    session.Disconnect();
                    returnValue = true;
                }
                return returnValue;
            });
        }

        public async Task<bool> Heartbeat()
        {
            return await Task.Run(() =>
            {
                Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(Thread.CurrentPrincipal);
                bool returnValue = false;
                if(session != null)
                {
                    var ss = new SessionService(session.DataSourceName);
                    string sessionId = session.ID;
                    ss.Heartbeat(sessionId);
                    returnValue = true;
                }
                return returnValue;
            });
        }

        public async Task<AuthTokenModel?> GetReauthToken(string existingAuthTokenSerialized)
        {
            return await Task.Run(() =>
            {
                Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(Thread.CurrentPrincipal);
                if (session == null)
                {
                    throw new InvalidSessionException("Invalid Session");
                }

                //If not configured, CoreAccessTokenLifetimeValue should default to eight days.
                long expirationInSeconds = 60 * 60 * 24 * 8;
                if (ResponsiveAppsConfigurationSection.Current.CoreAccessTokenLifetimeValue is not null)
                {
                    expirationInSeconds = ResponsiveAppsConfigurationSection.Current.CoreAccessTokenLifetimeValue.Value;
                }
                TimeSpan coreAccessTokenLifetime = TimeSpan.FromSeconds(expirationInSeconds);

                DateTime coreAccessTokenExpiration = DataSource.GetDataSourceTime(session.DataSourceName).ToUniversalTime() + coreAccessTokenLifetime;

                // Use Core Access Token (Unauthed) and WorkView AuthToken for ACB deep linking and ACB web app login...
                AuthToken existingAuthToken = JsonConvert.DeserializeObject<AuthToken>(Base64Encoder.Base64Decode(existingAuthTokenSerialized));

                String newCoreAccessTokenSerialized = CoreAccessTokenManager.CreateToken(session, coreAccessTokenLifetime, CoreAccessTokenProduct.ACB, CoreAccessTokenType.APS, CoreAccessTokenFlags.One_Time_Use, null);
                
                //Had to recreate the AuthToken class to fit with what the ACBWeb and mobile app where expecting.
                string newAuthTokenSerialized = Base64Encoder.Base64Encode(JsonConvert.SerializeObject(new AuthToken
                {
                    DataSourceName = session.DataSourceName,
                    ID = newCoreAccessTokenSerialized,
                    Method = AuthenticationMethod.Custom,
                    UserID = session.User.ID,
                    Type = TokenType.ExpirableCloak, // In order for the ACBWeb client to refresh the Access Token, we must manually set the `AuthToken.Type` to `ExpirableCloak`
                    UserPopulation = existingAuthToken.UserPopulation, // The resulting web app creates a different JWT based on the Access Token's UserPopulation, so we must keep the user population of the Access Token transfererd to the web app from the original AuthToken
                }));

                var userName = session.User.Name;

                return new AuthTokenModel()
                {
                    Obidptok = newAuthTokenSerialized,
                    ExpirationTime = coreAccessTokenExpiration.ToEpochTime(),
                    UserName = userName,
                };
            });
        }
    }
}
