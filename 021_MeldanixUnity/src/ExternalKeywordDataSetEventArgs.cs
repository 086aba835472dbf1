namespace Meldanix.Unity
{
    /// <summary>
    /// The data of the external keyword data set script event: the keyword type whose data set is
    /// asked for.
    /// </summary>
    public sealed class ExternalKeywordDataSetEventArgs : System.EventArgs
    {
        public KeywordType KeywordType { get; }

        internal ExternalKeywordDataSetEventArgs(KeywordType keywordType)
        {
            KeywordType = keywordType;
        }
    }
}
