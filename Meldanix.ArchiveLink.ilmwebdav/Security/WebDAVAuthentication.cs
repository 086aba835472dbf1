using System.Web;

namespace Meldanix.ArchiveLink.ilmwebdav.Security
{
    /// <summary>
    /// Controls how the HTTP calling are authenticated.
    /// </summary>
    public enum WebDAVAuthentication
    {
        /// <summary>
        /// Allow anonymous access and don't look for any authentication token.
        /// </summary>
        None,

        /// <summary>
        /// Authenticate using HTTP basic auth.
        /// </summary>
        Basic,

        /// <summary>
        /// Authenticate using an X509 certificate.
        /// </summary>
        X509Cert
    }
}
