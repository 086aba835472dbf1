/*
 * Turns keyword value mappings into keyword objects for a given document type.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Keywords;


namespace Meldanix.Core.FHIR.Wrappers.Keywords
{
    public interface IKeywordHandler
    {
        IEnumerable<IKeyword> GetKeywords(IDocumentType documentType, IEnumerable<IKeywordValueMapping> keywordValues);
    }
}
