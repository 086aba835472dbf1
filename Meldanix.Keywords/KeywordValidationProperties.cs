using System.Security.Cryptography;
using Meldanix.Search;

namespace Meldanix.Keywords
{
    /// <summary>
    /// This class represents common rules that are placed on a set of keywords.
    /// </summary>
    public class KeywordValidationProperties
    {
        /// <summary>
        /// All properties start at their default values until they are set.
        /// </summary>
        public KeywordValidationProperties() { }

        /// <summary>
        /// Gets or sets the configuration which disallows storage of restricted
        /// keyword values.
        /// </summary>
        public KeywordStorageValidationOptions KeywordStorageValidationOptions { get; set; }

        /// <summary>
        /// Gets or sets the keywords applicable for an encrypted keyword.
        /// </summary>
        public string HashedRestrictedKeywords { get; set; }

        /// <summary>
        /// Gets or sets the hashed keyword data options applicable for an encrypted keyword.
        /// </summary>
        public HashedKeywordDataOptions HashedKeywordDataOptions { get; set; }
    }
}
