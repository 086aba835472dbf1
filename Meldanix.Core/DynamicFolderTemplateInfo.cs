/*
 * Pairs a template's normal keywords with the keyword types that must be null.
 */
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core
{
    internal struct DynamicFolderTemplateInfo
    {
        internal KeywordList normalKeywords;
        internal KeywordTypeList requiredNullKeywordTypes;
    }
}
