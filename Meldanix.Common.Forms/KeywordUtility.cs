using Meldanix.Common.Core.Keywords;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// Keyword values as form fields take them.
    /// </summary>
    public static class KeywordUtility
    {
        /// <summary>
        /// The keyword's stored value, typed and without its security mask; null when it is blank.
        /// </summary>
        public static object GetUnmaskedKeywordRawValue(Keyword keyword)
        {
            return keyword.RawValue;
        }
    }
}
