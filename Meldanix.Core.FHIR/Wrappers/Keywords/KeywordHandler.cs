/*
 * Turns FHIR keyword value mappings into Core Keywords for one document type. For each mapping, in
 * input order, it resolves the keyword type by ID in the session's data source. It skips currency
 * types and types not assigned to the document type, logging each skip. It then runs the value
 * through a translation table when one exists for the mapping. Date-kind types are parsed against
 * fixed ISO-style formats, and values that fail are dropped with a warning issue; other types take
 * the translated value as a normalized string. Duplicate mappings are not merged, so each one
 * yields its own keyword.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.FHIR.Configuration;
using Meldanix.Core.FHIR.Logging;
using Meldanix.Keywords;
using Meldanix.Security;
using Microsoft.Owin.Logging;
using System.Globalization;

namespace Meldanix.Core.FHIR.Wrappers.Keywords
{
    /// <summary>
    /// Carries out all the client functionality for creating Keywords for a given lis of Keyword Type and Values.
    /// </summary>
    internal sealed class KeywordHandler : IKeywordHandler
    {
        private readonly IIssueWriter _issueWriter;
        private readonly ICoreSessionProvider _coreSessionProvider;
        private readonly ITranslationProvider _translationProvider;
        private readonly ILogger _logger;

        public KeywordHandler(
            IIssueWriter issueWriter,
            ICoreSessionProvider coreSessionProvider,
            ITranslationProvider translationProvider,
            ILoggerFactory loggerFactory)
        {
            Guard.VerifyArgumentNotNull(issueWriter, nameof(issueWriter));
            Guard.VerifyArgumentNotNull(coreSessionProvider, nameof(coreSessionProvider));
            Guard.VerifyArgumentNotNull(translationProvider, nameof(translationProvider));
            Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));
            
            _issueWriter = issueWriter;
            _coreSessionProvider = coreSessionProvider;
            _translationProvider = translationProvider;
            // The logger category is the short class name; the Guard after creation covers a
            // factory that returns no logger.
            _logger = loggerFactory.Create(nameof(KeywordHandler));
            Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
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

            // The result is a KeywordList that is empty, not null, when no mapping qualifies.
            return getKeywordsForDocumentType(documentType, keywordValues);
        }

        /// <summary>
        /// Gets Core Keywords applicable for a given document type for each mapping.
        /// </summary>
        private KeywordList getKeywordsForDocumentType(IDocumentType documentType,
            IEnumerable<IKeywordValueMapping> keywordValues)
        {
            var keywords = new KeywordList();

            // One session is used for every mapping, and its DataSourceName decides where keyword
            // type IDs are resolved.
            Session session = _coreSessionProvider.GetSession();
            Guard.VerifyArgumentNotNull(session, nameof(session));

            foreach (IKeywordValueMapping keywordMapping in keywordValues)
            {
                var keywordType = KeywordType.FromID(session.DataSourceName, keywordMapping.KeywordTypeID);
                // A keyword type ID that does not resolve goes to Guard rather than to the logged
                // skip used for ineligible types.
                Guard.VerifyArgumentNotNull(keywordType, nameof(keywordType));
                
                if (isEligibleKeyword(keywordType, documentType, keywordMapping))
                {
                    Keyword keyword = getKeyword(session, keywordType, keywordMapping);
                    // getKeyword returns null only when a date-kind value fails to parse; that
                    // mapping is left out and the loop goes on.
                    if (keyword != null)
                    {
                        keywords.Add(keyword);
                    }
                }
            }

            return keywords;
        }

        private bool isEligibleKeyword(KeywordType keywordType, IDocumentType documentType, IKeywordValueMapping keywordMapping)
        {
            // The currency check comes first, so a currency type is skipped even when it is
            // assigned to the document type.
            if (keywordType.IsCurrencyKind)
            {
                _issueWriter.LogVerbose(_logger, $"Keyword Type: {keywordType.Name}[{keywordType.ID}] is a currency keyword and will be skipped.");
                return false;
            }

            // Eligibility uses the mapping's KeywordTypeID against the document type's own keyword
            // types; a null Find result means the type is not assigned.
            if (documentType.KeywordTypes.Find(keywordMapping.KeywordTypeID) == null)
            {
                _issueWriter.LogVerbose(_logger, $"Keyword Type: {keywordType.Name}[{keywordType.ID}] is not assigned to Document Type: {documentType.Name}[{documentType.ID}] and will be skipped.");
                return false;
            }

            return true;
        }

        private Keyword getKeyword(Session session, KeywordType keywordType, IKeywordValueMapping keywordMapping)
        {
            string translatedKeywordValue = getTranslatedKeywordValue(keywordMapping);

            // The date check uses the translated value, so a translation table can turn a code
            // into a date string before parsing.
            if (keywordType.IsDateKind())
            {
                return getDateTimeKeyword(translatedKeywordValue, session, keywordType);
            }

            Keyword retVal = KeywordType.CreateKeyword(session, keywordType);
            retVal.SetNormalizedString(translatedKeywordValue);

            return retVal;
        }

        private string getTranslatedKeywordValue(IKeywordValueMapping mapping)
        {
            // If no table matches the mapping's TranslationTableID, the raw value is used
            // unchanged and nothing is logged.
            ITranslationTable translationTable = _translationProvider.FromID(mapping.TranslationTableID);
            if (translationTable == null)
            {
                return mapping.Value;
            }

            string translatedValue = translationTable.TranslateValue(mapping.Value);

            // The comparison ignores case, so a translation that only changes case is logged as
            // "not translated", yet the translated casing is still returned.
            if (!translatedValue.Equals(mapping.Value, StringComparison.OrdinalIgnoreCase))
            {
                _issueWriter.LogVerbose(_logger,
                    $"Translated keyword '{mapping.KeywordTypeName}' value from [{mapping.Value}] to [{translatedValue}].");
            }
            else
            {
                _issueWriter.LogVerbose(_logger,
                    $"Keyword '{mapping.KeywordTypeName}' with value '{mapping.Value}' was not translated using translation table '{mapping.TranslationTableID}'.");
            }

            return translatedValue;
        }

        private Keyword getDateTimeKeyword(string keywordValue, Session session, KeywordType keywordType)
        {
            DateTime keywordDateTime;

            // Values with a time and a zone come first: "2021-03-04T10:15:30Z" matches the first
            // pattern and "2021-03-04T10:15:30.123+02:00" matches the second, and both are
            // converted to local time. Values without a time fall back to the date-only patterns
            // with no zone handling: "2021" becomes 2021-01-01 and "2021-03" becomes 2021-03-01,
            // both at midnight.
            bool success = DateTime.TryParseExact(keywordValue, new string[] { "yyyy-MM-dd'T'HH:mm:ssK", "yyyy-MM-dd'T'HH:mm:ss.fffK" },
                CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out keywordDateTime)
                || DateTime.TryParseExact(keywordValue, new string[] { "yyyy", "yyyy-MM", "yyyy-MM-dd" },
                CultureInfo.InvariantCulture, DateTimeStyles.None, out keywordDateTime);

            if (!success)
            {
                // The warning is recorded as a Value issue with an empty final argument, and the
                // keyword is dropped without stopping the other mappings.
                _issueWriter.AddWarningIssue(_logger,
                    $"Mapped value for Keyword Type: {keywordType.Name}[{keywordType.ID}] Value: [{keywordValue}] is not in a valid date/time format and will be skipped.",
                    IssueType.Value, "");
                return null;
            }

            Keyword retVal = KeywordType.CreateKeyword(session, keywordType);
            // Date keywords are set from the parsed DateTime rather than the string, so the stored
            // value does not depend on the input's formatting.
            retVal.SetValue(keywordDateTime);
            return retVal;
        }
    }
}
