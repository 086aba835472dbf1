using System.Collections.Generic;
using Meldanix.Common.Core.Adapters;
using Meldanix.Common.Core.Forms;
using Meldanix.Common.Core.Keywords;

namespace Meldanix
{
    /// <summary>
    /// Checks the keyword fields of form post data against their keyword types.
    /// </summary>
    public static class PostDataUtility
    {
        /// <summary>
        /// The names of the keyword fields (OBKey_Name_n, OBKey__id_n) whose value does not read as
        /// a value of the keyword type the name gives, as the form filler reads it (trimmed, line
        /// breaks as two spaces, in the user's culture). Fields naming no keyword type of the
        /// context are not checked. With <paramref name="stripInvalidKeywords"/> every value of an
        /// invalid field is removed from the post data.
        /// </summary>
        public static List<string> FindInvalidKeywords(PostData postData, FormFillerContextBase context, bool stripInvalidKeywords = false)
        {
            List<string> invalidNames = new List<string>();
            KeywordTypeList keywordTypes = context.KeywordTypes;
            foreach (string name in postData.FieldNames)
            {
                KeywordControl control = HTMLUtil.GetKeyControl(keywordTypes, name);
                if (!control.IsValid ||
                    (control.ElementType != ElementType.ElementTypeKeyword && control.ElementType != ElementType.ElementTypeHiddenKeyword))
                {
                    continue;
                }

                Keyword keyword = control.KeywordType.CreateKeyword(context.Session);
                foreach (string value in postData.GetValues(name))
                {
                    if (!keyword.TrySetLocalizedString(value.Replace("\r\n", "  ").Trim()))
                    {
                        invalidNames.Add(name);
                        break;
                    }
                }
            }

            if (stripInvalidKeywords)
            {
                foreach (string name in invalidNames)
                {
                    postData.RemoveField(name);
                }
            }
            return invalidNames;
        }
    }
}
