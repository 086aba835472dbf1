/*
 * Gets an access token from the identity provider with the client-credentials grant and hands it
 * to the e-signature calls. GetIDPToken reads the integration settings for the session's data
 * source, posts the client ID and secret as a form to the provider's /connect/token endpoint, and
 * keeps the token, its expiry and its data source in static fields under one lock. On each refresh
 * it also sets host, the service address that EndPointService.BuildUrl needs, so a token must be
 * fetched before any URL is built. AppendUrlEncoded and trimLastCharacter are string helpers for
 * the form body and the provider address.
 */
using Meldanix.Common.Core.WebIntegrations;
using Meldanix.Configuration;
using Meldanix.Workflow.Tasks;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Meldanix.Logging;

namespace Meldanix.Core.SignatureIntegrations.Services
{
    public static class IDPTokenService
    {
        private static string _token { get; set; }
        private static DateTime _tokenExpiration { get; set; }
        private static string _tokenDataSource;
        /// <summary>
        /// Guards the cached token, expiry and data source; the lock also covers the network call,
        /// so concurrent callers wait for one refresh rather than each starting their own.
        /// </summary>
        private static readonly object _tokenLock = new object();
        /// <summary>
        /// Set from the settings' ServerURL on each refresh, before the token request is sent;
        /// EndPointService reads it to build every request URL.
        /// </summary>
        public static string host { get; set; }
        /// <summary>
        /// Caches one token per process for the last data source used. It refreshes once the expiry
        /// time has passed or a different data source asks for a token.
        /// </summary>
        public static string GetIDPToken(Session session)
        {
            lock (_tokenLock)
            {
                if (DateTime.Now >= _tokenExpiration || _tokenDataSource != session.DataSourceName)
                {
                    // Cleared first so that, if the fetch below throws, the next call sees a
                    // data-source mismatch and tries again.
                    _tokenDataSource = null;
                    var settings = WebIntegrationSettingsList.GetWebIntegrationSetting(session.DataSourceName, 8);
                    if (settings == null)
                    {
                        // These empty-value checks only write to the diagnostics log; the method
                        // carries on afterwards.
                        DiagnosticsLogger.WriteErrorMessage("IDP and AdobeSign settings do not exist in Database");
                    }
                    // A trailing slash is removed so that appending /connect/token gives no double
                    // slash; trimLastCharacter strips every trailing copy of the last character,
                    // so a value ending in two slashes loses both.
                    var IdpServer = settings.RedirectUri.EndsWith("/") ? trimLastCharacter(settings.RedirectUri) : settings.RedirectUri;
                    if (string.IsNullOrWhiteSpace(IdpServer))
                    {
                        DiagnosticsLogger.WriteErrorMessage("IDP server URL was empty");
                    }
                    var IdpUrl = IdpServer + @"/connect/token";
                    if (string.IsNullOrWhiteSpace(settings.ClientID))
                    {
                        DiagnosticsLogger.WriteErrorMessage("IDP Client ID was empty");
                    }
                    var ClientID = settings.ClientID;
                    if (string.IsNullOrWhiteSpace(settings.ClientSecret))
                    {
                        DiagnosticsLogger.WriteErrorMessage("IDP Client Secret was empty");
                    }
                    var ClientSecret = settings.ClientSecret;
                    host = settings.ServerURL;
                    // Produces
                    // client_ID=...&client_secret=...&scope=evolution&grant_type=client_credentials,
                    // with each name and value URL-encoded.
                    var builder = new StringBuilder();
                    builder.AppendUrlEncoded("client_ID", ClientID);
                    builder.AppendUrlEncoded("client_secret", ClientSecret);
                    builder.AppendUrlEncoded("scope", "evolution");
                    builder.AppendUrlEncoded("grant_type", "client_credentials");
                    // UrlEncode output is pure ASCII, so each character becomes one byte, and
                    // builder.Length used as ContentLength below equals postData.Length.
                    var postData = Encoding.ASCII.GetBytes(builder.ToString());
                    HttpWebRequest _request = (HttpWebRequest)WebRequest.Create(IdpUrl);
                    _request.Method = "POST";
                    _request.ContentType = "application/x-www-form-urlencoded";
                    _request.ContentLength = builder.Length;
                    using (var stream = _request.GetRequestStream())
                    {
                        stream.Write(postData, 0, postData.Length);
                    }
                    try
                    {
                        using (var response = _request.GetResponse())
                        {
                            var streamReader = new StreamReader(((HttpWebResponse)response).GetResponseStream());
                            var serializer = JsonSerializer.CreateDefault();
                            // The JSON reply is read into a JwtPayload, which works here as a
                            // dictionary for looking up access_token and expires_in.
                            var payload = (JwtPayload)serializer.Deserialize(streamReader, typeof(JwtPayload));
                            var tokenAttribute = payload.FirstOrDefault(x => x.Key == "access_token");
                            _token = tokenAttribute.Value.ToString();
                            var expireTime = DateTime.Now;
                            var expiresInAttribute = payload.FirstOrDefault(x => x.Key == "expires_in");
                            // Ten seconds come off the lifetime so the token is renewed before it
                            // lapses; expires_in of 3600 gives an expiry 3590 seconds after the
                            // reply. A missing expires_in converts to 0, which puts the expiry in
                            // the past, so the next call fetches again.
                            _tokenExpiration = expireTime.AddSeconds(Convert.ToInt64(expiresInAttribute.Value) - 10);
                            _tokenDataSource = session.DataSourceName;
                        }
                    }
                    catch
                    {
                        // Any failure in the request, the parsing or the lookups, including a
                        // missing access_token, is reported as this configuration exception
                        // without the original exception.
                        throw new TaskTypeConfigurationException("Attempt to get IDP token failed, check configuration.");
                    }

                }
                return _token;
            }
        }

        /// <summary>
        /// Adds a name=value pair, putting &amp; before it unless the builder is empty;
        /// HttpUtility.UrlEncode turns spaces into + and encodes reserved characters, so a&amp;b
        /// becomes a%26b.
        /// </summary>
        public static void AppendUrlEncoded(this StringBuilder sb, string name, string value)
        {
            if (sb.Length != 0)
                sb.Append("&");
            sb.Append(HttpUtility.UrlEncode(name));
            sb.Append("=");
            sb.Append(HttpUtility.UrlEncode(value));
        }
        /// <summary>
        /// Returns null or empty input unchanged; otherwise TrimEnd strips every trailing
        /// occurrence of the last character, so abc// becomes abc.
        /// </summary>
        static string trimLastCharacter(this string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }

            return str.TrimEnd(str[str.Length - 1]);
        }
    }
}
