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

        internal ExternalAutofillKeysetEventArgs(Keyset autofillKeywordSet, string primaryKeywordValue)
        {
            AutofillKeywordSet = autofillKeywordSet;
            PrimaryKeywordValue = primaryKeywordValue;
        }
    }
}
