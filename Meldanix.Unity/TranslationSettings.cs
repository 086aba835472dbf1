namespace Meldanix.Unity
{
    /// <summary>
    ///     Holds the language settings used when executing requests.
    /// </summary>
    public sealed class TranslationSettings
    {
        /// <summary>
        ///     Gets the language code of the user interface.
        /// </summary>
        public string LanguageCode { get; }

        /// <summary>
        /// Rejects null and empty codes because every request sends this code as its UI language.
        /// </summary>
        internal TranslationSettings( string languageCode )
        {
            if ( string.IsNullOrEmpty( languageCode ) ) throw ArgumentExceptions.StringNullOrEmpty( "languageCode", languageCode );

            LanguageCode = languageCode;
        }
    }
}
