using System;
using System.Collections.Generic;
using Meldanix.Common.Core.UnityForms.Translations;
using Meldanix.Core.Forms.Data;
using Meldanix.Common;
using Meldanix.Common.Forms;
using TranslationProviderKeyComparer = Meldanix.Core.UnityForms.Translations.TranslationProviderKeyComparer;
using Schema = FenteLor;


namespace Meldanix.Core.Forms.Translations
{
    /// <summary>
    /// The core wrapper for translations of <see cref="UnityForm"/> elements.
    /// </summary>
    public class TranslationProvider : ITranslation
    {
        /// <summary>
        /// Only a reference is kept; the provider never opens or disposes the session, it only
        /// reads its data source name for each data access call.
        /// </summary>
        private readonly Session _session = null;
        private UnityForm _template = null;
        private long _languageID;
        /// <summary>
        /// Starts empty so lookups before or without a load see no available locales; replaced by
        /// the list loaded in GetSupportedLocales, which only runs when translation is enabled.
        /// </summary>
        private IList<TranslationLocale> _translatedLocales = new List<TranslationLocale>();
        private System.Globalization.CultureInfo _translatedCultureInfo;
        private static readonly TranslationProviderKeyComparer _compareKeys = new TranslationProviderKeyComparer();

        /// <summary>
        /// Uses the shared comparer so keys built at lookup time match keys built from database
        /// rows by value rather than by reference.
        /// </summary>
        private Dictionary<TranslationProviderKey, string> _translatedStrings =
            new Dictionary<TranslationProviderKey, string>(_compareKeys);

        // Maps the user action and option name to the primary key of the option,
        // which is what the translated strings are keyed by.
        private Dictionary<Tuple<long, string>, long> _actionOptions = new Dictionary<Tuple<long, string>, long>();
        /// <summary>
        /// Built lazily on the first GetCaptchaLanguageCode call; null means not yet built.
        /// </summary>
        private Dictionary<long, string> _captchaLanguageCodes;
        /// <summary>
        /// The initialization for <see cref="TranslationProvider" />.
        /// </summary>
        /// <param name="session">The session to open a translation provider at.</param>
        /// <param name="template">The <see cref="UnityForm"/> to gather all translations from.</param>
        /// <param name="languageID">The language ID to use for gathering the translations.</param>
        /// <param name="loadAttachmentsOnly">True, if should load the attachment level data, otherwise false (to load everything).</param>
        public TranslationProvider(Session session, Meldanix.Common.Forms.UnityForm template, long languageID, bool loadAttachmentsOnly)
        {
            _session = session;
            _template = template;
            _languageID = languageID;
            // The language ID is treated as a Windows LCID, so it must fit in an int and name a
            // known culture or the constructor throws before anything is loaded.
            _translatedCultureInfo = System.Globalization.CultureInfo.GetCultureInfo(Convert.ToInt32(_languageID));

            // Initialize the Translation Provider. This skips load when translation is not enabled
            this.Initialize(loadAttachmentsOnly);
        }

        /// <summary>
        /// The underlying <see cref="UnityForm"/> that is being translated.
        /// </summary>
        public UnityForm Template
        {
            get { return _template; }
        }

        /// <summary>
        /// The language ID that translations are resolved for.
        /// </summary>
        public long LanguageID
        {
            get { return _languageID; }
        }

        /// <summary>
        /// Gets the content direction of the translated language. The direction of the element is returned
        /// when no translation is available.
        /// </summary>
        /// <param name="baseDirection">The default element direction.</param>
        /// <returns>The correct <see cref="ControlBase.ContentDirection"/>.</returns>
        public ControlBase.ContentDirection GetTranslatedDirection(ControlBase.ContentDirection baseDirection)
        {
            //Default to the element direction
            Meldanix.Common.Forms.ControlBase.ContentDirection retDirection = baseDirection;

            //Check to see if translations are allowed
            if (IsTranslationEnabled())
            {
                //Check the locale for a direct match
                if (IsTranslationForRequestedLocaleAvailable(_languageID))
                {
                    // A direct match for the requested locale takes the direction of that culture,
                    // even where the element declared another direction.
                    if (_translatedCultureInfo.TextInfo.IsRightToLeft)
                    {
                        retDirection = Meldanix.Common.Forms.ControlBase.ContentDirection.RightToLeft;
                    }
                    else
                    {
                        retDirection = Meldanix.Common.Forms.ControlBase.ContentDirection.LeftToRight;
                    }
                }
                //Check the next level in the locale for a supported locale.
                else if (IsLocaleSupported(_translatedCultureInfo.Parent.LCID))
                {
                    if (_translatedCultureInfo.Parent.TextInfo.IsRightToLeft)
                    {
                        retDirection = Meldanix.Common.Forms.ControlBase.ContentDirection.RightToLeft;
                    }
                    else
                    {
                        retDirection = Meldanix.Common.Forms.ControlBase.ContentDirection.LeftToRight;
                    }
                }
            }

            //Return the newly found or default element direction
            return retDirection;

        }

        /// <summary>
        /// Gets the translated string for an element keyed by its unique name.
        /// <para />
        /// </summary>
        /// <param name="baseValue">The default string to return back if no translation is available.</param>
        /// <param name="stringType">The type of string to retrieve the value for.</param>
        /// <param name="elementID">The Unique Name of the element being translated.</param>
        public string ResolveString(string baseValue, UnityFormStringType stringType, string elementID)
        {
            return FindTranslatedString(baseValue, stringType, elementID, 0);
        }

        /// <summary>
        /// Gets the translated string for an element keyed by its database ID.
        /// <para />
        /// </summary>
        /// <param name="baseValue">The default string to return back if no translation is available.</param>
        /// <param name="stringType">The type of string to retrieve the value for.</param>
        /// <param name="elementID">The database ID of the element being translated.</param>
        public string ResolveString(string baseValue, UnityFormStringType stringType, long elementID)
        {
            return FindTranslatedString(baseValue, stringType, string.Empty, elementID);
        }

        /// <summary>
        /// Gets the translated string for a user option.
        /// NOTE: This overload only applies to User Options translations.
        /// <para />
        /// </summary>
        /// <param name="baseValue">The default string to return back if no translation is available.</param>
        /// <param name="stringType">The type of string to retrieve the value for.</param>
        /// <param name="actionOptionKey">The user action along with its Option Name.</param>
        public string ResolveString(string baseValue, UnityFormStringType stringType, Tuple<long, string> actionOptionKey)
        {
            string retString = baseValue;
            Int64 actionOptionID;
            // Only action options are mapped by user action and option name; any other string type
            // returns the base value unchanged.
            if (stringType == UnityFormStringType.ActionOption)
            {
                // A pair never loaded, for example when only attachments were loaded, falls back
                // to the base value instead of throwing.
                if (_actionOptions.TryGetValue(actionOptionKey, out actionOptionID))
                {
                    retString = FindTranslatedString(baseValue, stringType, string.Empty, actionOptionID);
                }
            }
            return retString;
        }

        /// <summary>
        ///  Method to determine if a translation exists for the given key.
        /// </summary>
        /// <param name="stringType">The type of string to retrieve the value for.</param>
        /// <param name="elementID">The Unique Name of the element being translated.</param>
        public bool DoesTranslationExist(UnityFormStringType stringType, string elementID)
        {
            // Passing an empty base value makes an empty result mean no translation, since
            // FindTranslatedString hands the base value back on a miss.
            return StringUtils.IsNotNullOrEmpty(FindTranslatedString(string.Empty, stringType, elementID, 0));
        }
        
        /// <summary>
        /// Gets the translated language code, or the current language if there is no special captcha code.
        /// </summary>
        /// <returns>The language code.</returns>
        public string GetCaptchaLanguageCode()
        {
            if (_captchaLanguageCodes == null)
            {
                InitializeCaptchaLanguageCodes();
            }

            string code;
            // Codes are looked up by the exact requested language ID, not its parent.
            var codeFound = _captchaLanguageCodes.TryGetValue(_languageID, out code);
            if (!codeFound)
            {
                // Falls back to the culture's two letter name, for example "fr" for any French
                // locale not listed in the table.
                code = _translatedCultureInfo.TwoLetterISOLanguageName;
            }

            return code;
        }

        /// <summary>
        /// Initializes the captcha language codes that differ from the two letter ISO language name.
        /// </summary>
        private void InitializeCaptchaLanguageCodes()
        {
            // Only languages whose captcha code differs from the two letter ISO name are listed;
            // both Norwegian variants map to the same code.
            _captchaLanguageCodes = new Dictionary<long, string>()
            {
                { 2052, "zh-CN" }, // Chinese (Simplified)
                { 1028, "zh-TW" }, // Chinese (Traditional, Taiwan)
                { 3076, "zh-HK" }, // Chinese (Hong Kong S.A.R.)
                { 2057, "en-GB" }, // English (U.K.)
                { 3084, "fr-CA" }, // French (Canada)
                { 3079, "de-AT" }, // German (Austria)
                { 2055, "de-CH" }, // German (Switzerland)
                { 1037, "iw" }, // Hebrew
                { 1044, "no" }, // Norwegian (Bokmal)
                { 2068, "no" }, // Norwegian (Nynorsk)
                { 1046, "pt-BR" }, // Portuguese (Brazil)
                { 2070, "pt-PT" }, // Portuguese (Portugal)
                { 22538, "es-419" }, // Spanish (LATAM)
            };
        }

        /// <summary>
        /// Loads the translations when translation is enabled, either only the attachment translations or all of them.
        /// </summary>
        /// <param name="loadAttachmentsOnly">True, if should load the attachment level data, otherwise false (to load everything).</param>
        private void Initialize(bool loadAttachmentsOnly)
        {
            // When the template is not translated, or the requested language is the primary one,
            // nothing is loaded and every lookup returns its base value.
            if (IsTranslationEnabled())
            {
                if (loadAttachmentsOnly)
                {
                    this.LoadAttachmentTranslations();
                }
                else
                {
                    this.LoadAllTranslations();
                }
            }
        }

        private void LoadAllTranslations()
        {
            var translateDA = new UnityFormDataAccess(_session.DataSourceName);

            System.Collections.Generic.IList<Tuple<Schema.ufstring, Schema.ufstringref>> translations =
                new System.Collections.Generic.List<Tuple<Schema.ufstring, Schema.ufstringref>>();

            var supportedLocales = this.GetSupportedLocales();
            // With no translated locale available no strings or action options are loaded, so
            // action option lookups fall back to the base value.
            if (supportedLocales.Count > 0)
            {
                // Strings are loaded for the requested locale and its parent together, so both
                // fallback levels are in the cache before any lookup.
                translations = translateDA.GetTranslatedStringsForFormLocale(_template.ID, _template.RevisionNum, supportedLocales);

                //Initialize the collection to hold the field translations.  This is needed to support ResolveString
                InitializeTranslatedStringsCollection(translations);

                //Initialize the collection to hold the action option and its corresponding translation.  This is needed to support ResolveString for User Option translations
                InitializeActionOptions();
            }
        }

        private void LoadAttachmentTranslations()
        {
            var dataAccess = new UnityFormDataAccess(_session.DataSourceName);

            System.Collections.Generic.IList<Tuple<Schema.ufstring, Schema.ufstringref>> translations =
                new System.Collections.Generic.List<Tuple<Schema.ufstring, Schema.ufstringref>>();

            List<long> supportedLocales = this.GetSupportedLocales();
            if (supportedLocales.Count > 0)
            {
                // Attachment names and instructions are fetched in two separate calls and merged
                // into the same cache.
                translations = dataAccess.GetTranslatedAttachmentStringsForFormLocale(
                    _template.ID,
                    _template.RevisionNum,
                    supportedLocales,
                    (long)UnityFormStringType.AttachmentName);

                //Initialize the collection to hold the field translations.  This is needed to support ResolveString
                InitializeTranslatedStringsCollection(translations);

                translations = dataAccess.GetTranslatedAttachmentStringsForFormLocale(
                    _template.ID,
                    _template.RevisionNum,
                    supportedLocales,
                    (long)UnityFormStringType.AttachmentInstructions);

                //Initialize the collection to hold the field translations.  This is needed to support ResolveString
                InitializeTranslatedStringsCollection(translations);
            }
        }

        /// <summary>
        /// This method stores the given translations in a dictionary object, keyed by a TranslationProviderKey.
        /// </summary>
        /// <param name="translations">The translations that should be added to the translated strings.</param>
        private void InitializeTranslatedStringsCollection(IList<Tuple<Schema.ufstring, Schema.ufstringref>> translations)
        {
            if (translations != null)
            {

                foreach (var uf in translations)
                {
                    Schema.ufstring ufString = uf.Item1;
                    Schema.ufstringref ufStringRef = uf.Item2;
                    var keyTuple = new TranslationProviderKey(
                        ufStringRef.ufformnum,
                        ufStringRef.formrevnum,
                        ufString.exportlcid,
                        ufStringRef.ufattachdtnum,
                        ufStringRef.ufuseractoptnum,
                        ufStringRef.uffieldkey,
                        (UnityFormStringType)ufStringRef.ufstringtype);
                    // Add throws on a duplicate key, so two rows with the same form, revision,
                    // locale, reference and string type would fail the load.
                    _translatedStrings.Add(keyTuple, ufString.ufstringvalue);
                }
            }
        }

        /// <summary>
        /// This method is used to map the options name to the primary key in the option list.  It initializes <see cref="TranslationProvider._actionOptions"/> with
        /// the correct mapping.
        /// </summary>
        private void InitializeActionOptions()
        {
            var dataAccess = new UnityFormDataAccess(_session.DataSourceName);
            var options = dataAccess.GetActionOptions(_template.ID, _template.RevisionNum);
            foreach (Schema.ufuseractionoption option in options)
            {
                // Add throws if the same option name appears twice for one user action.
                _actionOptions.Add(new Tuple<long, string>(option.ufuseractionnum, option.ufoptionname), option.ufuseractoptnum);
            }
        }

        private List<long> GetSupportedLocales()
        {
            var retval = new List<long>();
            var locales = new List<long>();

            var data = new UnityFormDataAccess(_session.DataSourceName);

            // The requested locale goes first; lookups rely on this order to prefer it over its
            // parent.
            retval.Add(_languageID);

            //Add the parent locale for the selected locale.  This stands in case there is no information available for the specific country locale.
            if (_translatedCultureInfo.Parent != null)
            {
                retval.Add(_translatedCultureInfo.Parent.LCID);
            }

            //Initialize the list of available locales for this form
            _translatedLocales = data.GetTranslatedLanguagesForForm(_template.ID, _template.RevisionNum, retval);

            // Order of the supported locales is important.  Check the requested locale first, followed by the
            // locale's parent if a translation was not available for the specified locale.
            foreach (long langID in retval)
            {
                if (IsTranslationForRequestedLocaleAvailable(langID))
                {
                    locales.Add(langID);
                }
            }

            return locales;
        }

        /// <summary>
        /// The search pattern for each translation lookup.  The search is always for non primary translations.  If a match cannot be found,
        /// the inline text will be return instead.
        ///
        /// The search pattern is ordered by
        ///     1) non-primary (primary is always the in-line text)
        ///     2) Use specified locale if available
        ///     3) Use parent locale if translation has been specified
        ///
        /// Once found, there is no need to continue searching.
        /// <para />
        /// </summary>
        /// <param name="baseValue">The default value to return if no translation can be found.</param>
        /// <param name="stringType">The type of string to retrieve the translation for.</param>
        /// <param name="fieldID">The unique name for the element that should be searched for.  </param>
        /// <param name="dbObjectID">The primary key in the database for the element that should be searched for.  </param>
        /// <returns>The translated string, or the inputted string passed in.</returns>
        private string FindTranslatedString(string baseValue, UnityFormStringType stringType, string fieldID, long dbObjectID)
        {
            //default the string retrieved to the base value
            string retString = baseValue;
            bool translationFound = false;

            //The key into the cached translated strings
            TranslationProviderKey key = null;

            //Check to see if translations are allowed
            if (IsTranslationEnabled())
            {
                //Check the locale for a direct match
                if (IsLocaleSupported(_languageID))
                {
                    // The direct locale is skipped when it has no translations loaded, in which
                    // case the parent is tried.
                    key = this.GetReferenceKey(stringType, fieldID, dbObjectID, _languageID);
                    retString = this.GetTranslatedString(key);
                    // An empty translated value counts as missing, so the parent locale is tried
                    // next.
                    translationFound = StringUtils.IsNotNullOrEmpty(retString);
                }

                //Check the parent locale
                if (!translationFound && IsLocaleSupported(this._translatedCultureInfo.Parent.LCID))
                {
                    key = this.GetReferenceKey(stringType, fieldID, dbObjectID, this._translatedCultureInfo.Parent.LCID);
                    retString = this.GetTranslatedString(key);
                    translationFound = StringUtils.IsNotNullOrEmpty(retString);
                }

                //finally the fallback to primary translation if others could not be found
                if (!translationFound)
                {
                    // Restores the base value, because a failed lookup leaves an empty string
                    // behind.
                    retString = baseValue;
                }
            }

            //Return the results of the search
            return retString;
        }

        private bool IsTranslationEnabled()
        {
            // The primary language is the inline text, so it never needs a translation lookup.
            return this._template.IsTranslated && this._languageID != _template.PrimaryLanguage;
        }

        /// <summary>
        /// Is the requested translation locale id one that is available for the template and not the primary locale.
        /// </summary>
        /// <param name="languageID">The Language ID to check support for.</param>
        private bool IsLocaleSupported(long languageID)
        {
            return this.IsTranslationForRequestedLocaleAvailable(languageID) && languageID != _template.PrimaryLanguage;
        }

        /// <summary>
        /// GetReferenceKey - Returns the key of a translated string.  Attachment strings are keyed by the attachment,
        /// action options by the option, and all other strings by the field name.
        /// </summary>
        /// <returns>The key that is used to get the corresponding translated string.</returns>
        private TranslationProviderKey GetReferenceKey(UnityFormStringType stringType, string fieldID, long dbObjectID, long languageID)
        {
            TranslationProviderKey retKey = null;

            // Attachment and action option strings are keyed by database ID with the field name
            // left as passed; form and application strings by field name only. Zero fills the
            // unused ID slots, matching how rows are keyed when loaded.
            switch (stringType)
            {
                case UnityFormStringType.AttachmentName:
                case UnityFormStringType.AttachmentInstructions:
                    retKey = new TranslationProviderKey(_template.ID, _template.RevisionNum, languageID, dbObjectID, 0, fieldID, stringType);
                    break;
                case UnityFormStringType.ActionOption:
                    retKey = new TranslationProviderKey(_template.ID, _template.RevisionNum, languageID, 0, dbObjectID, fieldID, stringType);
                    break;
                case UnityFormStringType.Forms:
                case UnityFormStringType.Application:
                    retKey = new TranslationProviderKey(_template.ID, _template.RevisionNum, languageID, 0, 0, fieldID, stringType);
                    break;
                default:
                    string exceptionText =
                        string.Format("Unable to provide database key for reference type '{0}'.", stringType);
                    // Any string type without a known key layout throws rather than returning a
                    // base value.
                    throw new InvalidOperationException(exceptionText);
            }

            return retKey;
        }

        private bool IsTranslationForRequestedLocaleAvailable(long requestedLCID)
        {
            bool bRetVal = false;
            // Linear scan; the list holds at most the requested locale and its parent.
            foreach (TranslationLocale translatedLocale in _translatedLocales)
            {
                if (translatedLocale.LCID == requestedLCID)
                {
                    bRetVal = true;
                    break;
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// GetTranslatedString - Gets the cached translated string, or an empty string if there is none.
        /// </summary>
        /// <param name="providerKey">The key to the _translatedStrings element. The key identifies the uniqueness of the translated string.</param>
        private string GetTranslatedString(TranslationProviderKey providerKey)
        {
            // Make sure that the key passed in is not NULL
            Guard.VerifyArgumentNotNull(providerKey, "providerKey");

            string retString = String.Empty;

            string translatedString = String.Empty;

            // A missing key and an empty stored value both give an empty string.
            if (_translatedStrings.TryGetValue(providerKey, out translatedString))
            {
                if (StringUtils.IsNotNullOrEmpty(translatedString))
                {
                    retString = translatedString;
                }
            }
            return retString;
        }
    }
}
