using System.Linq;

namespace Meldanix.Core.FHIR
{
    /// <summary>
    /// Represents a mapping from a value to a keyword type.
    /// </summary>
    public sealed class KeywordValueMapping : IKeywordValueMapping
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KeywordValueMapping"/> class.
        /// </summary>
        /// <param name="keywordTypeID">
        /// Represents a keyword type ID.
        /// </param>
        /// <param name="value">
        /// Represents the value of the keyword.
        /// </param>
        /// <param name="keywordTypeName">
        /// Represents the keyword type name.
        /// </param>
        /// <param name="translationTableID">
        /// Represents the translation table that maps a keyword value to a FHIR coding concept.
        /// </param>
        public KeywordValueMapping(long keywordTypeID, string value, string keywordTypeName, long translationTableID)
        {
            // None of the arguments is checked, so value and keywordTypeName can be null and the
            // numeric identifiers can be zero or negative.
            KeywordTypeID = keywordTypeID;
            Value = value;
            KeywordTypeName = keywordTypeName;
            TranslationTableID = translationTableID;
        }

        /// <summary>
        /// Gets the keyword type ID.
        /// </summary>
        public long KeywordTypeID { get; }

        /// <summary>
        /// Gets the value of the keyword.
        /// </summary>
        public string Value { get; }

        /// <summary>
        /// Gets the keyword type name.
        /// </summary>
        public string KeywordTypeName { get; }

        /// <summary>
        /// Gets the translation table ID.
        /// </summary>
        public long TranslationTableID { get; }
    }
}
