/*
 * Blocks release of documents that carry all configured keyword filter values. The filter keys are
 * read once in the constructor, and their keyword types are resolved then. IsReleasable compares
 * each keyword the document has of those types against the filter keys of the same type. It
 * returns true as soon as one filter value differs, and false only when the number of matches
 * equals the number of filter keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Epic.Logging;
using Meldanix.Epic.ROI.Services.Models;
using Meldanix.Keywords;

namespace Meldanix.Epic.ROI.Services
{
    internal sealed class KeywordValueDocumentFilter : IDocumentFilter
    {
        private readonly KeywordTypeList _filterKeywordTypes;
        /// <summary>
        /// Built on first use from the fixed key snapshot; a type ID with no keys gives an empty
        /// sequence, not an exception.
        /// </summary>
        private readonly Lazy<ILookup<long, IFilterKey>> _filterKeysByKeywordTypeID;
        private readonly IKeywordValueProvider _keywordValueProvider;
        private readonly IReadOnlyCollection<IFilterKey> _filterKeys;

        private ILookup<long, IFilterKey> FilterKeysByKeywordTypeID => _filterKeysByKeywordTypeID.Value;

        public KeywordValueDocumentFilter(IFilterKeyProvider filterKeyProvider, IKeywordValueProvider keywordValueProvider)
        {
            Guard.VerifyArgumentNotNull(filterKeyProvider, nameof(filterKeyProvider));
            Guard.VerifyArgumentNotNull(keywordValueProvider, nameof(keywordValueProvider));

            _keywordValueProvider = keywordValueProvider;
            _filterKeys = filterKeyProvider.GetFilters().ToReadOnlyCollection();
            // Throws during construction if any configured keyword type ID cannot be resolved for
            // this data source.
            _filterKeywordTypes = buildFilterKeywordTypes(keywordValueProvider.DataSourceName, _filterKeys);
            _filterKeysByKeywordTypeID = new Lazy<ILookup<long, IFilterKey>>(() =>
                _filterKeys.ToLookup(filterKey => filterKey.KeywordTypeID));
        }

        public bool IsReleasable(Core.Session session, IDocument document)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));

            // With no filters configured, nothing is blocked.
            if (_filterKeys.Count == 0)
            {
                TraceWriterProvider.Current.WriteVerbose(ROITraceCategory.DocumentFilter,
                    $"No filter keys are configured, document '{document.ID}' is releasable.");
                return true;
            }

            // Counts matches across all filter types; compared against the total key count after
            // the loop.
            int foundKeywordValues = 0;

            // for each of the keywords we're filtering on, get the document's values
            foreach (Keyword documentKeyword in document.GetKeywordsOfType(_filterKeywordTypes))
            {
                // build our configured filters from those keywords
                foreach (var filterKeyValue in FilterKeysByKeywordTypeID[documentKeyword.KeywordType.ID])
                {
                    // The filter's string value is turned into a keyword value for this session
                    // again for each comparison.
                    var filterKeyword = _keywordValueProvider.CreateKeywordValue(session, filterKeyValue.KeywordTypeID, filterKeyValue.KeywordValue);

                    // compare the filter value to the document's value, does it match?
                    if (filterKeyword.Equals(documentKeyword.Value))
                    {
                        // If we've found the value, increment the count.
                        foundKeywordValues++;
                        // Moves to the next filter key of the same type, so one document keyword
                        // is compared against every key of its type.
                        continue;
                    }

                    // If one item is not found, the document is releasable, and we're done now.
                    TraceWriterProvider.Current.WriteInfo(ROITraceCategory.DocumentFilter,
                        $"Filter key value '{filterKeyword.KeywordType.ID}:{filterKeyword.GetNormalizedString()}' is not present on the document, document '{document.ID}' is releasable.");
                    // Example: filters 10:"A" and 20:"B", and the document has 10:"C". The first
                    // comparison fails, so the method returns true here.
                    return true;
                }
            }

            // Example: filters 10:"A" and 20:"B". A document with both values reaches 2 of 2 and
            // is blocked. A document with only 10:"A" reaches 1 of 2 and is releasable.
            if (foundKeywordValues == _filterKeys.Count)
            {
                TraceWriterProvider.Current.WriteInfo(ROITraceCategory.DocumentFilter,
                    $"All filter values are present on the document, document '{document.ID}' is NOT releasable.");
                return false;
            }

            TraceWriterProvider.Current.WriteInfo(ROITraceCategory.DocumentFilter,
                $"Not all filter values are present on the document, document '{document.ID}' is releasable.");

            return true;
        }

        /// <summary>
        /// Resolves each distinct keyword type ID once, so two keys of type 10 add type 10 only
        /// once. A list made read-only is returned, and the guard throws for an unknown ID.
        /// </summary>
        private static KeywordTypeList buildFilterKeywordTypes(string datasourceName, IEnumerable<IFilterKey> filterKeys)
        {
            var returnValue = new KeywordTypeList(
                filterKeys.Select(filterKey => filterKey.KeywordTypeID)
              .Distinct()
              .Select(keywordTypeID =>
              {
                  var keywordType = KeywordType.FromID(datasourceName, keywordTypeID);

                  Guard.VerifyArgumentNotNull(keywordType, nameof(keywordType), FormattableString.Invariant(
                      $"Could not locate a keyword type with ID '{keywordTypeID}'."));

                  return keywordType;
              }));

            returnValue.MakeReadOnly();

            return returnValue;
        }
    }
}
