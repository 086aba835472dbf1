using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// Extension methods that give access to localized configuration texts.
    /// </summary>
	public static class LocalizedConfigItemExtensionMethods
	{
        /// <summary>
        /// Gets the localized name of the keyword type
        /// </summary>
        /// <param name="keywordType">Keyword type on which to get localized name.</param>
        /// <returns>The name of the keyword type</returns>
        public static string GetLocalizedName(this IKeywordType keywordType)
        {
            // Non-KeywordType implementations have no localized name, so they fall back to the
            // plain Name.
            string delegated = keywordType.Name;

            var concreteType = keywordType as KeywordType;

            if (concreteType != null)
            {
                return concreteType.NameLocalized;
            }

            return delegated;
        }
    }
}
