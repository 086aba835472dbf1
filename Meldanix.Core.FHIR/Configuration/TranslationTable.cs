namespace Meldanix.Core.FHIR.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Common;
    using Meldanix.Logging;
    using Microsoft.Extensions.Logging;

    /// <inheritdoc />
    internal sealed class TranslationTable : ITranslationTable
    {
        private readonly IReadOnlyDictionary<string, ITranslation> _translations = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="TranslationTable"/> class.
        /// </summary>
        /// <param name="tableID">The table identifier.</param>
        /// <param name="translations">The translations.</param>
        public TranslationTable(long tableID, IEnumerable<ITranslation> translations)
        {
            Guard.VerifyArgumentGreaterThanZero(tableID, nameof(tableID));
            Guard.VerifyArgumentNotNull(translations, nameof(translations));

            ID = tableID;

            // FromValues are grouped case-insensitively, so "ABC" and "abc" count as duplicates of
            // each other.
            var nonUniqueValues =
                 from x in translations
                 group x by x.FromValue.ToLowerInvariant() into g
                 where g.Count() > 1
                 select g.FirstOrDefault();

            foreach (var nonUnique in nonUniqueValues)
            {
                // One warning is logged per duplicated value, not per row.
                Logger.ILogger.LogWithProfile(LogLevel.Warning, "trace", $"A non-unique HL7 value '{nonUnique.FromValue}' was found. All instances of this value have been omitted from translation table [{tableID}].");
            }

            // Every value that is duplicated is left out entirely. For example, rows a→1, A→2 and
            // b→3 keep only b→3.
            var unique =
                from x in translations
                group x by x.FromValue.ToLowerInvariant() into g
                where g.Count() == 1
                select g.FirstOrDefault();

            // Lookups ignore case, which matches the lowercased grouping above, so no key
            // collisions are possible here.
            _translations = unique.ToDictionary(t => t.FromValue, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the table identifier.
        /// </summary>
        /// <value>The table identifier.</value>
        public long ID { get; }

        /// <summary>
        /// Uses the translation table to convert a value.
        /// </summary>
        /// <param name="fromValue">From value.</param>
        /// <returns>Translated value, if found; otherwise the value provided.</returns>
        public string TranslateValue(string fromValue)
        {
            // A null fromValue makes TryGetValue throw.
            if (_translations.TryGetValue(fromValue, out var value))
            {
                return value.ToValue;
            }

            // Values not in the table are passed back unchanged, not rejected.
            return fromValue;
        }
    }
}
