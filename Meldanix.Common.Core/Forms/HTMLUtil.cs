using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Core.HTML;

namespace Meldanix.Common.Core.Forms
{
    /// <summary>
    /// Helpers for HTML form post data.
    /// </summary>
    public static class HTMLUtil
    {
        /// <summary>
        /// The keywords that the post data holds, read and validated as
        /// <see cref="HTMLServices.GetKeywordsFromPostDataWithValidation"/> does.
        /// </summary>
        public static KeywordList GetKeywordsFromPostData(Session session, PostData postData)
        {
            var keywords = new KeywordList();
            HTMLServices.GetKeywordsFromPostDataWithValidation(session, postData, keywords);
            return keywords;
        }
    }
}
