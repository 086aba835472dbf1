using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.Security;
using Microsoft.Owin.Logging;

namespace Meldanix.Core.FHIR.Wrappers.Keywords
{
    /// <summary>
    /// Service that retrieves a list of keywords using autofill keyset (AFKS) reverse lookup.
    /// </summary>
    internal sealed class AutofillKeywordService : IAutofillKeywordService
    {
        private readonly ILogger _logger;
        private readonly IMedicalRecordsWrapper _medicalRecordsWrapper;
        private readonly IKeysetWrapper _keysetWrapper;
        private readonly ICoreSessionProvider _coreSessionProvider;

        public AutofillKeywordService(
            Microsoft.Owin.Logging.ILoggerFactory loggerFactory,
            IMedicalRecordsWrapper medicalRecordsWrapper,
            IKeysetWrapper keysetWrapper,
            ICoreSessionProvider coreSessionProvider)
        {
            _logger = loggerFactory?.Create(typeof(AutofillKeywordService).FullName);
            Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
            Guard.VerifyArgumentNotNull(medicalRecordsWrapper, nameof(medicalRecordsWrapper));
            Guard.VerifyArgumentNotNull(keysetWrapper, nameof(keysetWrapper));
            Guard.VerifyArgumentNotNull(coreSessionProvider, nameof(coreSessionProvider));

            _medicalRecordsWrapper = medicalRecordsWrapper;
            _keysetWrapper = keysetWrapper;
            _coreSessionProvider = coreSessionProvider;
        }

        /// <summary>
        /// Retrieves a list of keywords from the autofill keyset (reverse lookup), and merges them with the inputted keywords. 
        /// The list of keywords is returned, containing either the original input keyword, or the retrieved keyword from AFKS.
        /// </summary>
        /// <param name="documentType">Document Type that is to be filed</param>
        /// <param name="keywords">Keywords to lookup</param>
        /// <returns>List of Core keywords</returns>
        public IEnumerable<IKeyword> GetKeywordsFromReverseLookupUsingPrimaryValues(
            IDocumentType documentType, IEnumerable<IKeyword> keywords)
        {
            Guard.VerifyArgumentNotNull(documentType, nameof(documentType));
            Guard.VerifyArgumentNotNull(keywords, nameof(keywords));

            if (!keywords.HasItems())
            {
                return keywords;
            }

            // Get Keysets for the document type
            IEnumerable<IKeyset> keysets = getKeysetForDocumentType(documentType);
            if (keysets == null || !keysets.HasItems())
            {
                return keywords;
            }
            
            // Keyed by keyword type ID, so each type appears once across all keysets. A later
            // keyset overwrites values filled by an earlier one.
            var afksKeywords = new Dictionary<long, IKeyword>();
            foreach (IKeyset keyset in keysets)
            {
                IEnumerable<IKeysetValue> reverseLookupKeywords = getReverseLookupKeywords(keyset, keywords);

                if (reverseLookupKeywords.HasItems())
                {
                    mergeKeywordsWithAutofillResults(afksKeywords, reverseLookupKeywords);
                }
            }

            return validateAutofilledKeywordValues(afksKeywords, keywords);
        }

        /// <summary>
        /// Gets keysets associated with a document type.
        /// </summary>
        /// <param name="documentType">Document type to use for the keyset</param>
        /// <returns>List of keysets, or null if the document type has at most one keyword type</returns>
        private IEnumerable<IKeyset> getKeysetForDocumentType(IDocumentType documentType)
        {
            // Typically for keywordTypes.Count = 1 keyset functionality is not required.
            if (documentType.KeywordTypes.Count <= 1)
            {
                return null;
            }

            IEnumerable<IKeyset> keysets = new List<IKeyset>();

            // Always add the document type keysetID keyset if it is set
            if (documentType.KeysetID > 0)
            {
                IKeyset docTypeKeyset = _keysetWrapper.FindByKeysetID(documentType.KeysetID);
                if (docTypeKeyset != null)
                {
                    keysets = keysets.Append(docTypeKeyset);
                }
            }
            
            foreach (IKeywordType keywordType in documentType.KeywordTypes)
            {
                IKeyset keyset = _keysetWrapper.FindByKeywordType(keywordType);
                // Contains keeps a keyset shared by several keyword types from being queried
                // twice.
                if (keyset != null && !keysets.Contains(keyset))
                {
                    keysets = keysets.Append(keyset);
                }
            }

            return keysets;
        }

        private IEnumerable<IKeysetValue> getReverseLookupKeywords(
            IKeyset keyset,
            IEnumerable<IKeyword> inputKeywordValues)
        {
            IEnumerable<IKeywordType> keywordTypes = _medicalRecordsWrapper
                .GetPrimaryKeywordTypesForMedicalKeyset(keyset);
            if (keywordTypes == null || !keywordTypes.HasItems())
            {
                return Enumerable.Empty<IKeysetValue>();
            }

            IEnumerable<IKeyword> keywords = getPrimarySearchKeywordValues(keywordTypes, inputKeywordValues);
            // Every primary type, including any assigning authority, must have an input value; a
            // partial key is never searched.
            bool primaryValuesSpecied = keywordTypes.All(
                kwt => keywords.Any(kw => kw.KeywordType.ID == kwt.ID));
            if (!keywords.HasItems() || !primaryValuesSpecied)
            {
                return Enumerable.Empty<IKeysetValue>();
            }

            using (IKeysetDataResults results = _keysetWrapper.FindData(keyset, keywords))
            {
                if (results == null || !results.MoveNext())
                {
                    return Enumerable.Empty<IKeysetValue>();
                }

                IKeysetData data = results.Current;
                // Exactly one row must match. Zero or several matches mean no autofill, because
                // picking one could file the document under the wrong record.
                if (data == null || results.MoveNext())
                {
                    // The quadruple braces in the interpolated string render as literal double
                    // braces around each keyword.
                    string keywordsString = string.Join("; ", keywords
                        .Select(kw => $"{{{{{kw.KeywordType.Name}({kw.KeywordType.ID}): [{kw.GetNormalizedString()}]}}}}"));
                    _logger.WriteWarning(
                        $"Multiple results found in keyset [{keyset.Name}({keyset.ID})] for given keywords: {keywordsString}");
                    return Enumerable.Empty<IKeysetValue>();
                }

                // The values are read before the results are disposed.
                return data.KeysetValues;
            }
        }

        private IEnumerable<IKeyword> getPrimarySearchKeywordValues(
            IEnumerable<IKeywordType> primaryKeywordTypes,
            IEnumerable<IKeyword> inputKeywordValues)
        {
            var retVal = new List<IKeyword>();
            foreach (IKeywordType primary in primaryKeywordTypes)
            {
                // If an input has several keywords of one primary type, all of them are passed to
                // the search.
                retVal.AddRange(inputKeywordValues.Where(kw => kw.KeywordType.ID == primary.ID));
            }
            return retVal;
        }

        /// <summary>
        /// This methods takes a list of autofill keyset values and merges them into the dictionary of autofilled keywords.
        /// A keyword type not yet in the dictionary is added; an existing keyword is overwritten with the autofill
        /// value when the values differ.
        /// </summary>
        /// <param name="keywords">Autofilled keywords, keyed by keyword type ID</param>
        /// <param name="autofillKeywords">List of autofilled keywords (reverse lookup)</param>
        private void mergeKeywordsWithAutofillResults(Dictionary<long, IKeyword> keywords, IEnumerable<IKeysetValue> autofillKeywords)
        {
            Session session = _coreSessionProvider.GetSession();
            Guard.VerifyArgumentNotNull(session, nameof(session));

            if (autofillKeywords == null || !autofillKeywords.HasItems())
            {
                return;
            }

            foreach (IKeysetValue afks in autofillKeywords)
            {
                // If the AFKS contains a keyword value that does not already exist in keywords list
                // initialize a new keyword copy the keyword value to it, and add it to keywords list.
                if (!keywords.Keys.Contains(afks.KeywordType.ID))
                {
                    IKeyword newAfksKeyword = afks.KeywordType.CreateKeyword(session);
                    afks.CopyValueToKeyword(newAfksKeyword);
                    keywords.Add(newAfksKeyword.KeywordType.ID, newAfksKeyword);
                }
                // Otherwise, just check the keyword values and override if different
                else
                {
                    if (keywords.TryGetValue(afks.KeywordType.ID, out IKeyword inputKwAfks))
                    {
                        // Only a nonzero comparison triggers the copy, so matching values are left
                        // untouched.
                        long comparisonResult = afks.CompareToKeyword(inputKwAfks);
                        if (comparisonResult != 0)
                        {
                            afks.CopyValueToKeyword(inputKwAfks);
                        }
                    }
                }
            }
        }

        private IEnumerable<IKeyword> validateAutofilledKeywordValues(
            Dictionary<long, IKeyword> afksKeywords, IEnumerable<IKeyword> inputkeywords)
        {
            foreach (var inputKeyword in inputkeywords)
            {
                if (afksKeywords.TryGetValue(inputKeyword.KeywordType.ID, out IKeyword autofilledKeywordValue))
                {
                    // The comparison ignores case, so a difference in case alone keeps the
                    // autofilled value.
                    if (!autofilledKeywordValue.NormalizedValue.Equals(inputKeyword.NormalizedValue, StringComparison.OrdinalIgnoreCase))
                    {
                        // Input values always override autofilled ones. Input keywords with no
                        // autofill match are added as they are.
                        autofilledKeywordValue.CopyValueFrom(inputKeyword);
                    }
                }
                else
                {
                    afksKeywords.Add(inputKeyword.KeywordType.ID, inputKeyword);
                }
            }
            return afksKeywords.Values;
        }
    }
}
