namespace Meldanix.Core
{
    /// <summary>
    /// A text search handed through statement rendering: what is looked for and the document that
    /// collects the hits. <see cref="Zero"/> stands for "no search".
    /// </summary>
    public class DYNTEXTSEARCHINFO
    {
        /// <summary>
        /// The instance passed when no text is searched for.
        /// </summary>
        public static DYNTEXTSEARCHINFO Zero = new DYNTEXTSEARCHINFO();

        public string SearchText { get; set; }

        public bool CaseSensitive { get; set; }

        public bool UseWildCards { get; set; }

        public CoreDynamicDocument DynamicDoc { get; set; }

        public bool IsEmpty()
        {
            return ReferenceEquals(this, Zero);
        }
    }
}
