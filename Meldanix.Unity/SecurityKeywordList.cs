using System;
using System.Linq;
using System.Xml.Serialization;
using Meldanix.Unity;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents a collection of <see cref="SecurityKeyword"/>.
    /// </summary>
    public sealed class SecurityKeywordList : IndexedList<SecurityKeyword>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityKeywordList"/> class.
        /// This constructor is intended for <see cref="Unity"/> framework code only.
        /// </summary>
        internal SecurityKeywordList() : base() { }

        #endregion

        /// <summary>
        /// Searches the list for the first entry that matches the specified keyword type.
        /// </summary>
        /// <param name="keywordType">The keyword type to search by.</param>
        /// <returns>The security keyword that matches the specified criteria. If no match is found, null is returned.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if the argument keywordType is null.</exception>
        /// <salesprofile>500</salesprofile>
        public SecurityKeyword Find(KeywordType keywordType)
        {
            if (keywordType == null)
            {
                throw ArgumentExceptions.ObjectNull("keywordType");
            }

            // Matches on KeywordType ID; an entry with a null Keyword or KeywordType throws rather
            // than being skipped.
            return this.FirstOrDefault(secKey => secKey.Keyword.KeywordType.ID == keywordType.ID);
        }

        /// <summary>
        /// Searches the list for all entries that match the specified keyword type.
        /// </summary>
        /// <param name="keywordType">The keyword type to search by.</param>
        /// <returns>A <see cref="Meldanix.Unity.SecurityKeywordList" /> of the matching security keywords.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown if the argument keywordType is null.</exception>
        /// <salesprofile>500</salesprofile>
        public SecurityKeywordList FindAll(KeywordType keywordType)
        {
            if (keywordType == null)
            {
                throw ArgumentExceptions.ObjectNull("keywordType");
            }

            // A new list is returned; the found entries are shared with this list, not copied.
            SecurityKeywordList matchingSecurityKeywords = new SecurityKeywordList();

            foreach (SecurityKeyword securityKeyword in this)
            {
                // Compared by ID, so different KeywordType instances with the same ID match.
                if (securityKeyword.Keyword.KeywordType.ID == keywordType.ID)
                {
                    matchingSecurityKeywords.Add(securityKeyword);
                }
            }

            // Empty when nothing matches, never null.
            return matchingSecurityKeywords;
        }
    }
}
