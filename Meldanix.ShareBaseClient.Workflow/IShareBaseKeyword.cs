/*
 * Resolves a keyword type from its numeric id for keyword mapping.
 */
using Meldanix.Keywords;

namespace Meldanix.ShareBaseClient.Workflow
{
    public interface IShareBaseKeyword
    {
       IKeywordType KeywordTypeFromID(long id);
    }
}
