/*
 * Keeps objects in the current ASP.NET session behind random GUID strings, so a page can hand out
 * the string instead of the object. One TokenMap per session lives under a single session key.
 * CreateToken makes it on first use, while Retrieve, RetrieveAndRemove and Remove look it up
 * through getTokenMap and do nothing when it does not exist yet.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Meldanix.Applications.Web.Security
{
    public class SecurityTokenMap
    {
        const string SESSION_KEY = "SECURITY_TOKEN_MAP";

        private class TokenMap
        {
            private Dictionary<string, Object> _keyToObject;

            public TokenMap()
            {
                _keyToObject = new Dictionary<string, object>();
            }

            public string Create(object storedObject)
            {
                // A new GUID string in the 36-character hyphenated hex form on each call, so each
                // stored object gets its own key even when the same object is stored twice.
                string key = GenerateKey();
                _keyToObject.Add(key, storedObject);
                return key;
            }

            private string GenerateKey()
            {
                return Guid.NewGuid().ToString();
            }

            public object Retrieve(string token)
            {
                object value = null;
                // An unknown token leaves value null, so callers get null instead of an exception.
                _keyToObject.TryGetValue(token, out value);
                return value;
            }

            public void Remove(string token)
            {
                _keyToObject.Remove(token);
            }

        }

        public static string CreateToken(object storedObject)
        {
            var session = HttpContext.Current.Session;

            if (session[SESSION_KEY] == null)
            {
                session[SESSION_KEY] = new TokenMap();
            }

            return ((TokenMap)session[SESSION_KEY]).Create(storedObject);
        }

        public static object Retrieve(string token)
        {
            object returnValue = null;

            var map = getTokenMap();
            if (map != null)
            {
                returnValue = map.Retrieve(token);
            }

            return returnValue;
        }

        /// <summary>
        /// Gives one-time use: the entry is read and then deleted, so a second call with the same
        /// token returns null.
        /// </summary>
        public static object RetrieveAndRemove(string token)
        {
            object returnValue = null;

            var map = getTokenMap();
            if (map != null)
            {
                returnValue = map.Retrieve(token);
                map.Remove(token);
            }

            return returnValue;
        }

        public static void Remove(string token)
        {
            var map = getTokenMap();
            if (map != null)
            {
                map.Remove(token);
            }
        }

        private static TokenMap getTokenMap()
        {
            var session = HttpContext.Current.Session;

            if (session[SESSION_KEY] != null)
            {
                return (TokenMap)session[SESSION_KEY];
            }

            return null;
        }
    }
}
