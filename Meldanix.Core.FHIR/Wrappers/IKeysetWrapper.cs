/*
 * Finds keysets by keyword type or by keyset ID, gets a keyset's primary keyword type, and finds
 * keyset data matching the given keywords.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Keywords;


namespace Meldanix.Core.FHIR.Wrappers
{
    internal interface IKeysetWrapper
    {
        IKeyset FindByKeywordType(IKeywordType keywordType);

        IKeywordType GetPrimaryKeywordType(IKeyset keyset);

        IKeysetDataResults FindData(IKeyset keyset, IEnumerable<IKeyword> keywords);

        IKeyset FindByKeysetID(long KeysetID);
    }
}
