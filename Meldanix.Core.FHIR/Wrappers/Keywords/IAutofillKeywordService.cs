/*
 * Given a document type and primary keyword values, returns further keywords found through a
 * reverse lookup on those values.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Keywords;


namespace Meldanix.Core.FHIR.Wrappers.Keywords
{
    internal interface IAutofillKeywordService
    {
        IEnumerable<IKeyword> GetKeywordsFromReverseLookupUsingPrimaryValues(IDocumentType documentType, IEnumerable<IKeyword> keywords);
    }
}
