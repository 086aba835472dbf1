/*
 * Declares classifier lookups and writes: a document type by GUID string, a keyword phrase by tool
 * and name, and a per-document-type count for a phrase. Inserts return a bool, and the count
 * update returns a long.
 */
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public interface IHintClassifierOnBaseContext
    {
        classifydoctypes GetDocTypeByGUID(string clsdoctypeguid);
        classifynbkeywords GetPhraseByTool(long cltoolnum, string nbkeywordname);
        classifynbdoctypes GetNBCountByDocTypeAndPhrase(long clnbdoctypenum, long nbkeywordnum);
        long UpdateNBDocCountByID(long nbnbrdocs, long clsdoctypenum);
        bool InsertClassifynbkeywordsItem(classifynbkeywords phrase);
        bool InsertClassifyNBDocTypeItem(classifynbdoctypes phrase);

    }
}
