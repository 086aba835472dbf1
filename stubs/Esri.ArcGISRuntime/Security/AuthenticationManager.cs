// Stand-in for Esri.ArcGISRuntime.Security.AuthenticationManager, a sign-in service: servers and
// credentials are kept in memory, and no login page can be shown, so a credential challenge
// gives no credential.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Esri.ArcGISRuntime.Security
{
    public sealed class AuthenticationManager
    {
        private static readonly AuthenticationManager _current = new AuthenticationManager();
        private readonly Dictionary<string, ServerInfo> _servers = new Dictionary<string, ServerInfo>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Credential> _credentials = new Dictionary<string, Credential>(StringComparer.OrdinalIgnoreCase);

        private AuthenticationManager()
        {
        }

        public static AuthenticationManager Current
        {
            get { return _current; }
        }

        public void RegisterServer(ServerInfo serverInfo)
        {
            if (serverInfo == null || serverInfo.ServerUri == null)
            {
                throw new ArgumentNullException("serverInfo");
            }
            lock (_servers)
            {
                _servers[Key(serverInfo.ServerUri)] = serverInfo;
            }
        }

        public void AddCredential(Credential credential)
        {
            if (credential == null || credential.ServiceUri == null)
            {
                throw new ArgumentNullException("credential");
            }
            lock (_credentials)
            {
                _credentials[Key(credential.ServiceUri)] = credential;
            }
        }

        public Credential FindCredential(Uri serviceUri)
        {
            if (serviceUri == null)
            {
                return null;
            }
            lock (_credentials)
            {
                Credential credential;
                return _credentials.TryGetValue(Key(serviceUri), out credential) ? credential : null;
            }
        }

        /// <summary>
        /// Only a credential already added for the exact path is returned, and retryChallenge is
        /// ignored; the ArcGIS Runtime instead asks its challenge handler to obtain one, for
        /// example through a sign-in.
        /// </summary>
        public Task<Credential> GetCredentialAsync(CredentialRequestInfo requestInfo, bool retryChallenge)
        {
            return Task.FromResult(FindCredential(requestInfo == null ? null : requestInfo.ServiceUri));
        }

        private static string Key(Uri uri)
        {
            return uri.GetLeftPart(UriPartial.Path).TrimEnd('/');
        }
    }
}
