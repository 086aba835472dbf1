/*
 * Wraps another filter key provider and checks every key once, at construction. Any exception from
 * the value check escapes the constructor. GetFilters then returns the same checked snapshot on
 * every call, without asking the inner provider again.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Epic.ROI.Services.Models;

namespace Meldanix.Epic.ROI.Services
{
    internal sealed class ValidiatingFilterKeyProvider : IFilterKeyProvider
    {
        private readonly IReadOnlyCollection<IFilterKey> _filterKeys;

        public ValidiatingFilterKeyProvider(IFilterKeyProvider filterKeyProvider, IKeywordValueProvider keywordValueProvider)
        {
            Guard.VerifyArgumentNotNull(filterKeyProvider, nameof(filterKeyProvider));
            Guard.VerifyArgumentNotNull(keywordValueProvider, nameof(keywordValueProvider));
            // Snapshot taken once, so later changes in the inner provider are not seen.
            _filterKeys = filterKeyProvider.GetFilters().ToReadOnlyCollection();

            foreach (var keyword in _filterKeys)
            {
                keywordValueProvider.ValidateKeywordValue(keyword.KeywordTypeID, keyword.KeywordValue);
            }
        }

        public IEnumerable<IFilterKey> GetFilters()
        {
            return _filterKeys;
        }
    }
}
