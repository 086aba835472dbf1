using Meldanix.Common.Core.Keywords;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A keyword value that a form input hands to a data adapter: the keyword type and the value
    /// in its localized text.
    /// </summary>
    public class KeywordValue
    {
        public KeywordValue(KeywordType keywordType, string value)
        {
            KeywordType = keywordType;
            Value = value;
        }

        public KeywordType KeywordType { get; private set; }

        /// <summary>The value in its localized (current culture) text.</summary>
        public string Value { get; private set; }
    }
}
