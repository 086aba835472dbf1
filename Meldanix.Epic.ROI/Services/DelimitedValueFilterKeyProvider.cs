/*
 * Parses one configured string into ROI filter keys, each a keyword type ID paired with a value.
 * Pairs are separated by "|~~~|", and the ID and value within a pair by "|~|", so
 * "101|~|ABC|~~~|202|~|XYZ" yields (101, "ABC") and (202, "XYZ"). Parsing happens once, in the
 * constructor, and GetFilters returns that same collection each time. A malformed string throws
 * ArgumentException during construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Epic.Logging;
using Meldanix.Epic.ROI.Services.Models;
using Meldanix.Epic.Services;

namespace Meldanix.Epic.ROI.Services
{
    /// <inheritdoc cref="IFilterKeyProvider"/>
    /// <seealso cref="IAppSettingsProvider"/>
    internal sealed class DelimitedValueFilterKeyProvider : IFilterKeyProvider
    {
        private const string _valueSeparator = "|~|";
        private static readonly string[] _valueSeparatorArray = new string[1] { _valueSeparator };
        private static readonly string[] _keyValuePairSeparator = new string[1] { "|~~~|" };

        private readonly IEnumerable<IFilterKey> _filterKeys;

        public DelimitedValueFilterKeyProvider(string delimitedFilterKeys)
        {
            // A null, empty or whitespace string means there are no filter keys: GetFilters then
            // returns an empty sequence instead of throwing.
            if (string.IsNullOrWhiteSpace(delimitedFilterKeys))
            {
                TraceWriterProvider.Current.WriteInfo(ROITraceCategory.DocumentFilter, $"No ROI Filter keys are configured.");
                _filterKeys = Enumerable.Empty<IFilterKey>();
                return;
            }

            // This only checks that "|~|" occurs somewhere in the whole string; each pair is
            // checked on its own in createFilterKey.
            guardHasValueSeparator(delimitedFilterKeys);

            IEnumerable<string> keyValuePairs = delimitedFilterKeys.Split(_keyValuePairSeparator, StringSplitOptions.None);

            _filterKeys = keyValuePairs.Select(keyValuePair => createFilterKey(keyValuePair)).ToReadOnlyCollection();
        }

        public IEnumerable<IFilterKey> GetFilters()
        {
            return _filterKeys;
        }

        #region private methods
        private static IFilterKey createFilterKey(string keyValuePair)
        {
            string[] tokens = keyValuePair.Split(_valueSeparatorArray, StringSplitOptions.None);

            // Exactly two tokens are needed. "101" alone gives one token and throws, "101|~|"
            // gives ("101", "") and is accepted with an empty value, and a value that itself
            // contains "|~|" gives three tokens and throws.
            if (tokens.Length != 2)
            {
                throw new ArgumentException($"Invalid configuration in OnBase external system tables.  Verify ROI Filter Keywords have a value.");
            }

            string keywordTypeIDString = tokens[0];
            // The ID part must parse as a long, so "abc|~|X" throws with "abc" named in the
            // message.
            if (!long.TryParse(keywordTypeIDString, out long keywordTypeID))
            {
                throw new ArgumentException(FormattableString.Invariant($"Invalid configuration in OnBase external system tables.  Invalid ROI Filter Keyword Type ID '{keywordTypeIDString}'."));
            }

            IFilterKey filterKey = new FilterKey(keywordTypeID, tokens[1]);
            TraceWriterProvider.Current.WriteInfo(ROITraceCategory.DocumentFilter, $"Loaded ROI Filter key: KeywordTypeID '{filterKey.KeywordTypeID}', Value '{filterKey.KeywordValue}'.");
            return filterKey;
        }

        private static void guardHasValueSeparator(string delimitedFilterKeys)
        {
            if (delimitedFilterKeys.IndexOf(_valueSeparator, StringComparison.OrdinalIgnoreCase) == -1)
            {
                throw new ArgumentException($"Invalid configuration in OnBase external system tables.  KeywordTypeID/Value separator is missing or invalid.");
            }
        }
        #endregion private methods
    }
}
