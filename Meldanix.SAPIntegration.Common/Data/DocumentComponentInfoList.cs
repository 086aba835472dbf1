/*
 * Holds the components of one document in a list and finds them either by position or by SAP
 * component ID. The string lookup ignores case, and for IDs of 40 characters or more it also tries
 * a looser match.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Meldanix.SAPIntegration.Common.Data
{
    public class DocumentComponentInfoList
    {
        private List<DocumentComponentInfo> documentComponentInfoList;

        public DocumentComponentInfoList()
        {
            documentComponentInfoList = new List<DocumentComponentInfo>();
        }

        public int Count
        {
            get { return documentComponentInfoList.Count; }
        }

        /// <summary>
        /// Returns the backing list itself, so changes made to it show up in this collection.
        /// SetDocumentComponentInfoList likewise adopts the given list as the backing list.
        /// </summary>
        public List<DocumentComponentInfo> GetDocumentComponentInfoList()
        {
            return documentComponentInfoList;
        }

        public void SetDocumentComponentInfoList(List<DocumentComponentInfo> obj)
        {
            documentComponentInfoList = obj;
        }

        /// <summary>
        /// Compares upper-cased IDs and returns the first component whose SAPCompId matches
        /// exactly, or null when none matches by either rule.
        /// </summary>
        public DocumentComponentInfo this[string compId]
        {
            get
            {
                string compKey = compId.ToUpper();
                foreach (DocumentComponentInfo documentComponentInfo in documentComponentInfoList)
                {
                    string key = documentComponentInfo.SAPCompId.ToUpper();
                    if (key.CompareTo(compKey) == 0)
                    {
                        return documentComponentInfo;
                    }
                    else if (compKey.Length >= 40)
                    {
                        // For a long passed ID only the first 40 characters are kept, and then
                        // both sides have every non-word character removed before they are
                        // compared. So a stored ID containing spaces or dashes can match a passed
                        // ID whose cut form differs from it only by such characters.
                        compKey = compKey.Substring(0, 40);
                        const string spacePattern = @"[\W*]  # Matches any non-word characters zero or more time."; // To ignore blank spaces present in passed value and DB value
                        var sapCompId = Regex.Replace(key, spacePattern, string.Empty, RegexOptions.IgnorePatternWhitespace).Trim();
                        var compIdWithoutBlankSpace = Regex.Replace(compKey, spacePattern, string.Empty, RegexOptions.IgnorePatternWhitespace).Trim();
                        if (sapCompId.CompareTo(compIdWithoutBlankSpace) == 0)
                        {
                            return documentComponentInfo;
                        }
                    }
                }
                return null;
            }
        }

        public DocumentComponentInfo this[int index]
        {
            // An index outside the list throws the List's out-of-range exception.
            get { return documentComponentInfoList[index]; }
        }

        public void Add(DocumentComponentInfo item)
        {
            documentComponentInfoList.Add(item);
        }
    }
}
