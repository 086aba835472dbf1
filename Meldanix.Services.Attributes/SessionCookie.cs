/*
 * Builds and parses the session cookie value, which is the UTF-8 text "dsn:sessionid" encoded as
 * base64; for example, data source "Main" and session "42" become the base64 of "Main:42".
 */
using System;

namespace Meldanix.Services.Attributes
{
    public class SessionCookie
    {
        public const string KEY = "Cookie.Session.OnBase.Meldanix";
        /// <summary>
        /// Minutes added to the current time for the cookie's expiry each time it is issued.
        /// </summary>
        public const int COOKIE_LIFETIME_EXTENSION = 5;

        public string Value { get; private set; }
        public string Dsn { get; private set; }
        public string SessionId { get; private set; }

        public SessionCookie(string dsn, string sessionid)
        {
            string tmp = String.Format("{0}:{1}", dsn, sessionid);
            Dsn = dsn;
            SessionId = sessionid;
            Value = Base64Encode(tmp);
        }

        /// <summary>
        /// Parses a cookie value, throwing FormatException on invalid base64. When the decoded text
        /// does not split into exactly two parts, for example because either part contains ':', Dsn
        /// and SessionId stay null while Value is still kept.
        /// </summary>
        public SessionCookie(string value)
        {
            Value = value;
            string[] tokens = Base64Decode(value).Split(':');

            if (tokens.Length == 2)
            {
                Dsn = tokens[0];
                SessionId = tokens[1];
            }
        }

        private static string Base64Encode(string plainText)
        {
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            return System.Convert.ToBase64String(plainTextBytes);
        }

        private static string Base64Decode(string base64EncodedData)
        {
            var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
            return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
        }
    }
}
