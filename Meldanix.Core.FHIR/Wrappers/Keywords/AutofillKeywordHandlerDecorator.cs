using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Keywords;

namespace Meldanix.Core.FHIR.Wrappers.Keywords
{
    /// <summary>
    /// Keyword handler implementation that decorates the Keyword handler with autofill behavior.
    /// </summary>
    internal class AutofillKeywordHandlerDecorator : IKeywordHandler
    {
        private readonly IKeywordHandler _keywordHandlerBase;
        private readonly IAutofillKeywordService _autofillKeywordService;

        public AutofillKeywordHandlerDecorator(IKeywordHandler keywordHandler, IAutofillKeywordService autofillKeywordService)
        {
            Guard.VerifyArgumentNotNull(keywordHandler, nameof(keywordHandler));
            Guard.VerifyArgumentNotNull(autofillKeywordService, nameof(autofillKeywordService));

            _keywordHandlerBase = keywordHandler;
            _autofillKeywordService = autofillKeywordService;
        }

        /// <summary>
        /// Gets a list of Keywords based on given Keyword Type and Values.
        /// </summary>
        /// <param name="documentType">DocumentType instance containing the keyword types</param>
        /// <param name="keywordValues">List of keyword values (FHIR) to process</param>
        /// <returns>IEnumerable of type Keyword or null if no eligible keywords found</returns>
        public IEnumerable<IKeyword> GetKeywords(IDocumentType documentType, IEnumerable<IKeywordValueMapping> keywordValues)
        {
            Guard.VerifyArgumentNotNull(documentType, nameof(documentType));
            Guard.VerifyArgumentNotNull(keywordValues, nameof(keywordValues));

            IEnumerable<IKeyword> keywords = _keywordHandlerBase.GetKeywords(documentType, keywordValues);

            // Null or empty results from the inner handler pass through unchanged, so a null
            // result stays null for callers.
            if (keywords == null || !keywords.HasItems())
            {
                return keywords;
            }

            // Autofill runs only on keywords the inner handler has already built and filtered.
            return _autofillKeywordService.GetKeywordsFromReverseLookupUsingPrimaryValues(documentType, keywords);
        }
    }
}
