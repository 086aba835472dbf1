using Meldanix.Applications.Web.Security.AntiForgery;
 using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Utility;
using System.Globalization;
using System.Web;
using System.Web.Script.Serialization;

namespace Meldanix.Applications.Web.DataAccess.Handlers
{
    /// <summary>
    /// Handle GET requests for to retrieve values for LRMs by ID and locale
    /// </summary>
    [Security.AntiForgery.AntiForgery(Security.AntiForgery.IgnoreVerb.SessionLess, "This a read-only handler.")]
    [DataService(EndpointPrefix = "Strings")]
    public class LanguageHandler : MeldanixRoutableHandler
    {

        /// <summary>
        /// Determines if this object is reusable
        /// </summary>
        public override bool IsReusable
        {
            // Reusable because the handler keeps no per-request state; the delimiter array is
            // static and read-only.
            get { return true; }
        }

        [HttpMethod(RouteUrl = "{lrmIds}", ClientName = "Get")]
        public Dictionary<string, string> GetTranslatedStrings(string lrmIds, string locale)
        {
            // The session value may be missing or not a string; "as" turns both into null so the
            // fallback chain continues.
            var   serverLocale = HttpContext.Current.Session["UsersUICultureCode"] as string;
            // Precedence: a non-empty requested locale, then the session culture, then the server
            // thread culture.
            locale = !string.IsNullOrEmpty(locale) ? locale : serverLocale ?? CultureInfo.CurrentCulture.ToString();
            return GetTranslatedStringsLocale(lrmIds,locale);
        }

        /// <summary>
        /// The default locale is never used from GetTranslatedStrings, which always passes a
        /// resolved value.
        /// </summary>
        private Dictionary<string, string> GetTranslatedStringsLocale(string lrmIds, string locale = "en-us")
        {
            Dictionary<string, string> respDict = new Dictionary<string, string>();
            // A null id list yields one empty id, so the result still holds one entry with an
            // empty key.
            string[] ids = (lrmIds ?? string.Empty).Split(_idDelimitters);
            CultureInfo userCulture = CultureUtility.GetCulture(locale);
            
            foreach (string id in ids)
            {
                // Keys are upper-cased before lookup and as dictionary keys, so "abc,ABC" maps to
                // the same key and the duplicate simply sets that entry again.
                string lrmKey = id.ToUpperInvariant();
                respDict[lrmKey] = MeldanixWebBase.Localization.Localize(lrmKey, userCulture, EscapeType.None);
            }
            return respDict;
        }

        private static readonly char[] _idDelimitters = { ',' };
    }
}
