/*
 * Copies a CefSharp cookie into a serializable IHttpCookie snapshot, which
 * CefSharpFramework.GetCookies returns. Later changes to either object do not reach the other.
 */
using System;
using CefSharp;
using Meldanix.WebBrowser.HtmlObjects;

namespace Meldanix.WebBrowser.Common
{
    /// <summary>
    /// A cookie of the browser's cookie manager, as IHttpCookie.
    /// </summary>
    [Serializable]
    internal class CefHttpCookie : IHttpCookie
    {
        public CefHttpCookie(Cookie cookie)
        {
            Name = cookie.Name;
            Value = cookie.Value;
            Domain = cookie.Domain;
            Path = cookie.Path;
            Secure = cookie.Secure;
            HttpOnly = cookie.HttpOnly;
            Expires = cookie.Expires;
            Creation = cookie.Creation;
            LastAccess = cookie.LastAccess;
        }

        /// <summary>
        /// Name and Value are fixed at construction, while the other properties can be reassigned
        /// after the copy.
        /// </summary>
        public string Name { get; }

        public string Value { get; }

        public string Domain { get; set; }

        public string Path { get; set; }

        public bool Secure { get; set; }

        public bool HttpOnly { get; set; }

        public DateTime? Expires { get; set; }

        public DateTime Creation { get; set; }

        public DateTime LastAccess { get; set; }
    }
}
