/*
 * Carries authentication data between the request processor and the credential check.
 * AuthenticationArgs holds the URI, realm, scheme and a processing flag. AuthorizationArgs wraps
 * it together with the user name and the outcome. BasicAuthorizationArgs holds the credentials as
 * SecureStrings and asks ArchiveLinkILMService to validate them. The processor sets UserName and
 * Password before calling CheckArchiveLinkAuthorization, and reads Authorized afterwards.
 */
using System;
using System.Security;
using Meldanix.SAPIntegration.Common.Data.ILM;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.ArchiveLink.ilmwebdav.Security
{
    public sealed class AuthenticationArgs
    {
        /// <summary>
        /// Initialize the Authorization Arguments
        /// </summary>
        /// <param name="requestUri">Requested Uri</param>
        /// <param name="realm">The realm of the resource</param>
        /// <param name="authType">Requested Authentication type</param>
        public AuthenticationArgs(Uri requestUri, string realm, WebDAVAuthentication authType)
        {
            Realm = realm;
            AuthType = authType;
            RequestUri = requestUri;
            // ProcessAuthorization defaults to true, so authorization runs unless a caller turns
            // it off.
            ProcessAuthorization = true;
        }

        public Uri RequestUri { get; private set; }

        public WebDAVAuthentication AuthType
        {
            get;
            private set;
        }

        public string Realm { get; set; }

        /// <summary>
        /// Get/Set the authorization decision
        /// </summary>
        public bool ProcessAuthorization { get; set; }
    }

    public sealed class AuthorizationArgs
    {
        public AuthorizationArgs(AuthenticationArgs authArgs)
        {
            AuthenticationInfo = authArgs;
        }

        public AuthenticationArgs AuthenticationInfo
        {
            get;
            private set;
        }

        /// <summary>
        /// The setters are internal, so only this assembly can record the user name and outcome.
        /// </summary>
        public string UserName { get; internal set; }
        public bool RequestAuthorized { get; internal set; }
    }

    public sealed class BasicAuthorizationArgs
    {
        SecureString     _userName;
        SecureString    _password;
        bool            _authorized;

        public BasicAuthorizationArgs()
        { }


        public SecureString UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        public SecureString Password
        {
            get { return _password; }
            set { _password = value; }
        }


        /// <summary>
        /// Get/Set if authorized
        /// </summary>
        public bool Authorized
        {
            get { return _authorized; }
            set { _authorized = value; }
        }

        public void CheckArchiveLinkAuthorization()
        {
            try
            {
                // If the service throws, Authorized keeps its earlier value, which is false on a
                // new instance. The error is logged and rethrown as WebDavUnauthorizedException
                // with the original inner exception.
                this.Authorized = ArchiveLinkILMService.CheckArchiveLinkServiceAccount(UserName, Password);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                throw new Exceptions.WebDavUnauthorizedException("Authorization of SAP XMLDAS Logon Profile Failed with OnBase Service",ex);
            }
        }
    }
}
