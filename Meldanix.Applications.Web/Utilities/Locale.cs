/*
 * Chooses and applies culture settings for the current request thread. ReturnSupportedCultureCode
 * picks the first listed language whose two-letter prefix is supported, and
 * DetermineandSetUICulture lets configuration replace that choice before setting the thread
 * cultures. The remaining members read the thread's UI culture or map a culture name to a numeric
 * language code. Two static lookup tables, filled once by the static constructor, back the prefix
 * check and the code mapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Web.Configuration;
using Meldanix.Common;
using Meldanix.Common.Core.Utility;
using Meldanix.Types;
namespace Meldanix.Applications.Web.Utilities
{
    public class Locale
    {
        #region Public Static Methods
        /// <summary>
        /// Sets the culture for the specified thread.
        /// </summary>
        /// <param name="usersCultureCode"></param>
        public static void SetCurrentThreadsCulture(string usersCultureCode)
        {
            // One code serves as both the formatting culture and the UI culture.
            SetCurrentThreadsCulture(usersCultureCode, usersCultureCode);
        }
        /// <summary>
        /// Sets the culture for the specified thread.
        /// </summary>
        public static void SetCurrentThreadsCulture(string usersCultureCode, string userUICultureCode)
        {
            CultureInfo localeToSet = null;

            // A null or empty code falls back to the cached en-US culture; otherwise
            // CreateSpecificCulture turns a neutral name into a specific one, e.g. "de" into
            // "de-DE", before CultureUtility.GetCulture is asked for it.
            if (!String.IsNullOrEmpty(usersCultureCode))
            {
                localeToSet = CultureUtility.GetCulture(CultureInfo.CreateSpecificCulture(usersCultureCode).Name);
            }
            else
            {
                //If culture comes back empty(web.config default) then set the culture to US
                localeToSet = englishUS_Culture;
            }

            CultureInfo uiCulture = null;
            // Without a UI code the UI culture follows the formatting culture chosen above,
            // including the en-US fallback.
            if (!String.IsNullOrEmpty(userUICultureCode))
            {
                uiCulture = CultureUtility.GetCulture(CultureInfo.CreateSpecificCulture(userUICultureCode).Name);
            }
            else
            {
                uiCulture = localeToSet;
            }

            // Both settings affect only the thread running this call.
            Thread.CurrentThread.CurrentCulture = localeToSet;
            Thread.CurrentThread.CurrentUICulture = uiCulture;
        }

        public static string ReturnSupportedCultureCode(string[] UsersLanguages)
        {
            string cultureCode = "en-US"; //Default to English.

            // Entries are tried in array order and the first supported one wins; a null array
            // throws on Length, and an empty array or no match keeps "en-US".
            for (int i = 0, j = UsersLanguages.Length; i < j; i++)
            {
                // The length check makes Substring(0, 2) safe by skipping one-letter entries; only
                // the prefix is tested, so "pt-BR" or "de-AT" qualify.
                if (!String.IsNullOrEmpty(UsersLanguages[i]) && UsersLanguages[i].Length > 1 && supportedCultureHashset.Contains(UsersLanguages[i].Substring(0, 2).ToLowerInvariant()))
                {
                    cultureCode = UsersLanguages[i];
                    // Example: "de;q=0.8" becomes "de", CreateSpecificCulture gives "de-DE", and
                    // the method returns "de-de".
                    int semicolonIndex = cultureCode.IndexOf(";");
                    if (semicolonIndex > -1)
                    {
                        //indicates that there is a preference ranking appended: split out the language code only
                        cultureCode = cultureCode.Substring(0, semicolonIndex);
                    }

                    //For Portuguese the language code is same as in the Windows OS
                    if (cultureCode.ToLower(CultureInfo.InvariantCulture) == "pt")
                    {
                        // Only a bare "pt" is fixed here; "pt-BR" goes on to CreateSpecificCulture
                        // and keeps its region.
                        cultureCode = "pt-PT";
                        break;
                    }
                    //Serbian culture in the browser is unspecified. We default to Serbian Cyrillic.
                    if (cultureCode.ToLower(CultureInfo.InvariantCulture) == "sr" || cultureCode.ToLower(CultureInfo.InvariantCulture) == "sr-rs")
                    {
                        cultureCode = "sr-Cyrl-RS";
                        break;
                    }

                    cultureCode = CultureInfo.CreateSpecificCulture(cultureCode).Name;

                    break;
                }
            }

            // The result is always lowercase, so the fixed codes come back as "pt-pt",
            // "sr-cyrl-rs" or "en-us".
            return cultureCode.ToLowerInvariant();
        }

        public static string DetermineandSetUICulture(string[] userLanguages)
        {
            // If the configuration overrides the UI language, use the configured default UI locale instead

            string uiCulture = ReturnSupportedCultureCode(userLanguages);

            string defaultCulture = "default";

            // The override needs OverrideUILanguage to exist and parse as true (Convert.ToBoolean
            // throws FormatException for other text) and DefaultUILocale to exist; otherwise the
            // code derived from userLanguages stands.
            if (WebConfigurationManager.AppSettings.Get("OverrideUILanguage") != null && Convert.ToBoolean(WebConfigurationManager.AppSettings.Get("OverrideUILanguage")) && WebConfigurationManager.AppSettings.Get("DefaultUILocale") != null)
            {
                defaultCulture = WebConfigurationManager.AppSettings.Get("DefaultUILocale");

                // "default" in any letter case keeps the derived code; any other value is filtered
                // like a user language, so an unsupported locale yields "en-us".
                if (String.Compare(defaultCulture, "default", true, CultureInfo.InvariantCulture) != 0)
                {
                    uiCulture = ReturnSupportedCultureCode(new string[] { defaultCulture });
                }
            }

            // The one-argument overload sets both thread cultures to this same code.
            SetCurrentThreadsCulture(uiCulture);

            return uiCulture;
        }

        public static bool AsciiCharactersOnly()
        {
            bool charactersOnly = false;
            // Needs a UI culture name of at least two characters; the invariant culture's empty
            // name makes Substring throw.
            string twoCharLocale = Thread.CurrentThread.CurrentUICulture.Name.Substring(0, 2).ToLowerInvariant();
            switch (twoCharLocale)
            {
                // Only these two prefixes return true.
                case "en":
                case "ob":
                    charactersOnly = true;
                    break;
                // Every listed code falls through to default and returns false, as does any
                // unlisted code.
                case "ar":
                case "bs":
                case "cs":
                case "da":
                case "de":
                case "el":
                case "es":
                case "fr":
                case "hr":
                case "hu":
                case "it":
                case "ja":
                case "ko":
                case "nb":
                case "no":
                case "nn":
                case "pt":
                case "ro":
                case "ru":
                case "sr":
                case "sk":
                case "sl":
                case "sv":
                case "th":
                case "tr":
                case "vi":
                case "zh":
                default:
                    break;
            }
            return charactersOnly;
        }

        public static bool IsRTL
        {
            get
            {
                // True for right-to-left cultures such as Arabic, one of the supported prefixes.
                return Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft;
            }
        }

        /// <summary>
        /// Convert IETF language tag to OnBase language code.
        /// </summary>
        /// <param name="cultureCode">IETF language tag to convert (Use format "en-us"). This is the format of CultureInfo.Name property</param>
        /// <returns>OnBase language code (as defined in LocaleID)</returns>
        public static uint GetLanguageCode(string cultureCode)
        {
            // default is US English
            uint OnBaseLanguageCode = (uint)LocaleID.ENG;
            // valid IETF tags are lower case, this is the format of CultureInfo.Name property
            cultureCode = cultureCode.ToLowerInvariant();
            // most IETF language tags have a 5 character code. We just need the first two characters. 
            // If we get the whole string and don't find the code there, search on just the first 2 characters.
            string cultureCode2Chars = cultureCode.Substring(0, 2);

            // The full tag is tried first so Chinese regional tags like "zh-tw" match; "de-de"
            // misses and falls back to "de". A tag matching neither way, such as "zh-hans" or
            // "id-id", keeps LocaleID.ENG. Tags shorter than two characters make the Substring
            // above throw.
            if (languageCodeHashtable.Contains(cultureCode))
            {
                // Table values are stored as objects, so each is turned back into a number with
                // OnBaseUtility.ConvertToUInt32.
                OnBaseLanguageCode = OnBaseUtility.ConvertToUInt32(languageCodeHashtable[cultureCode]);
            }
            else if (languageCodeHashtable.ContainsKey(cultureCode2Chars))//shortened version of IETF language tag
            {
                OnBaseLanguageCode = OnBaseUtility.ConvertToUInt32(languageCodeHashtable[cultureCode2Chars]);
            }

            return OnBaseLanguageCode;
        }
        #endregion

        #region Private Static Methods

        /// <summary>
        /// Keys are lowercase two-letter prefixes except for Chinese, which is keyed only by full
        /// tags, so a bare "zh" gets the default. Hashtable.Add throws on a repeated key, so each
        /// key may appear only once; nb, nn and no share one code.
        /// </summary>
        private static void InitLanguageCodeHashtable()
        {
            languageCodeHashtable.Add("ar", (int)LocaleID.ARABIC);
            languageCodeHashtable.Add("bs", OnBaseUtility.ConvertToUInt32("30746"));
            languageCodeHashtable.Add("cs", (int)LocaleID.CZECH);
            languageCodeHashtable.Add("da", (int)LocaleID.DANISH);
            languageCodeHashtable.Add("de", (int)LocaleID.GERMAN);
            languageCodeHashtable.Add("el", (int)LocaleID.GREEK);
            languageCodeHashtable.Add("en", (int)LocaleID.ENG);
            languageCodeHashtable.Add("es", (int)LocaleID.SPANISH);
            languageCodeHashtable.Add("fi", (int)LocaleID.FINNISH);
            languageCodeHashtable.Add("fr", (int)LocaleID.FRENCH_STANDARD);
            languageCodeHashtable.Add("hu", (int)LocaleID.HUNGARIAN);
            languageCodeHashtable.Add("it", (int)LocaleID.ITALIAN);
            languageCodeHashtable.Add("ja", (int)LocaleID.JAPANESE);
            languageCodeHashtable.Add("ko", (int)LocaleID.KOREAN);
            languageCodeHashtable.Add("nl", (int)LocaleID.DUTCH_STANDARD);
            languageCodeHashtable.Add("nb", (int)LocaleID.NORWEGIAN_BOKMAL);
            languageCodeHashtable.Add("nn", (int)LocaleID.NORWEGIAN_BOKMAL);
            languageCodeHashtable.Add("no", (int)LocaleID.NORWEGIAN_BOKMAL);
            languageCodeHashtable.Add("pl", (int)LocaleID.POLISH);
            languageCodeHashtable.Add("pt", (int)LocaleID.PORTUGESE);
            languageCodeHashtable.Add("ro", (int)LocaleID.ROMANIAN);
            languageCodeHashtable.Add("ru", (int)LocaleID.RUSSIAN);
            languageCodeHashtable.Add("hr", (int)LocaleID.CROATIAN);
            languageCodeHashtable.Add("sk", (int)LocaleID.SLOVAK);
            languageCodeHashtable.Add("sl", (int)LocaleID.SLOVENIAN);
            languageCodeHashtable.Add("sr", OnBaseUtility.ConvertToUInt32("10266"));
            languageCodeHashtable.Add("sv", (int)LocaleID.SWEDISH);
            languageCodeHashtable.Add("th", (int)LocaleID.THAI);
            languageCodeHashtable.Add("tr", (int)LocaleID.TURKISH);
            languageCodeHashtable.Add("vi", (int)LocaleID.VIETNAMESE);
            languageCodeHashtable.Add("zh-chs", OnBaseUtility.ConvertToUInt32("4"));
            languageCodeHashtable.Add("zh-cn", OnBaseUtility.ConvertToUInt32("4"));
            languageCodeHashtable.Add("zh-sg", OnBaseUtility.ConvertToUInt32("4"));
            languageCodeHashtable.Add("zh-cht", OnBaseUtility.ConvertToUInt32("1028"));
            languageCodeHashtable.Add("zh-hk", OnBaseUtility.ConvertToUInt32("1028"));
            languageCodeHashtable.Add("zh-mo", OnBaseUtility.ConvertToUInt32("1028"));
            languageCodeHashtable.Add("zh-tw", OnBaseUtility.ConvertToUInt32("1028"));
        }

        /// <summary>
        /// Prefixes accepted by ReturnSupportedCultureCode. This set differs from the language
        /// table: "id", "ms" and "ob" have no entry there and map to LocaleID.ENG, and an accepted
        /// "zh" only matches there as a full regional tag.
        /// </summary>
        private static void InitSupportedCultureCodeHashset()
        {
            supportedCultureHashset.Add("ar");
            supportedCultureHashset.Add("bs");
            supportedCultureHashset.Add("cs");
            supportedCultureHashset.Add("da");
            supportedCultureHashset.Add("de");
            supportedCultureHashset.Add("el");
            supportedCultureHashset.Add("en");
            supportedCultureHashset.Add("es");
            supportedCultureHashset.Add("fi");
            supportedCultureHashset.Add("fr");
            supportedCultureHashset.Add("hr");
            supportedCultureHashset.Add("hu");
            supportedCultureHashset.Add("id");
            supportedCultureHashset.Add("it");
            supportedCultureHashset.Add("ja");
            supportedCultureHashset.Add("ko");
            supportedCultureHashset.Add("ms");
            supportedCultureHashset.Add("nb");
            supportedCultureHashset.Add("nl");
            supportedCultureHashset.Add("no");
            supportedCultureHashset.Add("nn");
            supportedCultureHashset.Add("ob");
            supportedCultureHashset.Add("pl");
            supportedCultureHashset.Add("pt");
            supportedCultureHashset.Add("ro");
            supportedCultureHashset.Add("ru");
            supportedCultureHashset.Add("sk");
            supportedCultureHashset.Add("sl");
            supportedCultureHashset.Add("sr");
            supportedCultureHashset.Add("sv");
            supportedCultureHashset.Add("th");
            supportedCultureHashset.Add("tr");
            supportedCultureHashset.Add("vi");
            supportedCultureHashset.Add("zh");
        }
        #endregion
        #region Public Static Variables
        /// <summary>
        /// Static field initializers run before this body, so both collections exist when the Init
        /// methods fill them; this happens once, before any member of the class is first used.
        /// </summary>
        static Locale()
        {
            InitLanguageCodeHashtable();

            InitSupportedCultureCodeHashset();
        }
        #endregion

        #region Private Static Variables
        /// <summary>
        /// Fallback culture when SetCurrentThreadsCulture receives an empty code.
        /// </summary>
        static CultureInfo englishUS_Culture = CultureUtility.GetCulture("en-us");
        /// <summary>
        /// Maps lowercase culture names or two-letter prefixes to language code values; the shown
        /// code only reads it after the static constructor.
        /// </summary>
        static Hashtable languageCodeHashtable = new Hashtable();
        static HashSet<string> supportedCultureHashset = new HashSet<string>();
        #endregion
    }
}
