using System;

namespace Meldanix.WebBrowser.HtmlObjects
{
    /// <summary>
    /// Interface for an HTTP Cookie
    /// </summary>
    public interface IHttpCookie
    {
        #region Public properties

        /// <summary>
        /// Gets the name of the cookie
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the value of the cookie
        /// </summary>
        string Value { get; }

        /// <summary>
        /// Gets/sets the domain of the cookie
        /// </summary>
        string Domain { get; set; }
        
        /// <summary>
        /// Gets/sets the path component of the cookie
        /// </summary>
        string Path { get; set; }

        /// <summary>
        /// Gets/sets whether the cookie can only be transferred over secure connections
        /// </summary>
        bool Secure { get; set; }

        /// <summary>
        /// Gets/sets wheter the cookie can only be sent as part of HTTP requests
        /// </summary>
        bool HttpOnly { get; set; }

        /// <summary>
        /// Gets/sets the expiration date/time of the cookie
        /// </summary>
        DateTime? Expires { get; set; }

        /// <summary>
        /// Gets/sets the creation date/time of the cookie
        /// </summary>
        DateTime Creation { get; set; }

        /// <summary>
        /// Gets/sets the last access date/time of the cookie
        /// </summary>
        DateTime LastAccess { get; set; }

        #endregion // Public properties
    }
}
