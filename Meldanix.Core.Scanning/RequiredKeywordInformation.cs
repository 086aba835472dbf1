using Meldanix.Types;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Details about required <see cref="Keyword"/>s used in the scanning process.
    /// </summary>
    public class RequiredKeywordInformation
    {
        /// <summary>
        /// The ID of the <see cref="KeywordType"/> of this required keyword.
        /// </summary>
        public long KeywordID { get; set; }
        /// <summary>
        /// The ID of the <see cref="KeywordTypeGroup"/> if <see cref="KeywordID"/> is 0 (none)
        /// </summary>
        public long GroupID { get; set; }
        /// <summary>
        /// The number of occurrences that this required keyword must have.
        /// </summary>
        public int OccurrencesCount { get; set; }
        /// <summary>
        /// The number of values across all occurrences of this keyword that must be present.
        /// </summary>
        public int ValuesCount { get; set; }
    }
}
