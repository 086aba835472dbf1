namespace Meldanix.Unity
{
    /// <summary>
    /// The data of the external autofill keyset script event: the keyset and the primary keyword
    /// value to fill it from.
    /// </summary>
    public sealed class ExternalAutofillKeysetEventArgs : System.EventArgs
    {
        public Keyset AutofillKeywordSet { get; }

        public string PrimaryKeywordValue { get; }

        /// <summary>
        /// The keyword lists the script adds, one for each set of autofill values.
        /// </summary>
        public System.Collections.Generic.List<KeywordList> KeywordSetResults { get; } = new System.Collections.Generic.List<KeywordList>();

        internal ExternalAutofillKeysetEventArgs(Keyset autofillKeywordSet, string primaryKeywordValue)
        {
            AutofillKeywordSet = autofillKeywordSet;
            PrimaryKeywordValue = primaryKeywordValue;
        }
    }
}
