/*
 * Translates a single value through an HL7 translation table loaded by ID. A translator built by
 * the injected factory tries each table entry in turn, and the first one that can replace the
 * value sets the result. If the table has no entries, or no entry matches, the result reports that
 * nothing was translated and its Value is left null.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Base;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template
{
    /// <summary>
    /// Internal implementation of the <see cref="IValueTranslationProvider" /> interface.
    /// </summary>
    internal sealed class ValueTranslationProvider : IValueTranslationProvider
    {
        private readonly IDataAccessRoot _dataAccessRoot;
        /// <summary>
        /// Factory that pairs one table entry with the input value; Translate calls it once per
        /// entry until an entry matches.
        /// </summary>
        private readonly Func<IHL7TableMapValue, string, IValueTranslation> _getTranslator;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueTranslationProvider" /> class.
        /// </summary>
        /// <param name="root">The <see cref="IDataAccessRoot" />.</param>
        /// <param name="getTranslator"> The method used to create the translation object needed to translate the value.</param>
        public ValueTranslationProvider(IDataAccessRoot root, Func<IHL7TableMapValue, string, IValueTranslation> getTranslator)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            Guard.VerifyArgumentNotNull(getTranslator, nameof(getTranslator));
            _getTranslator = getTranslator;
            _dataAccessRoot = root;
        }

        /// <summary>
        /// Translates the <see cref="string"/> value using the translation table represented by the given <paramref name="tableID"/>.
        /// </summary>
        /// <param name="tableID">The ID of the HL7 translation table.</param>
        /// <param name="value">The value to translate.</param>
        /// <returns>The <see cref="ITranslationResult" />.</returns>
        public ITranslationResult Translate(long tableID, string value)
        {
            // Every entry of the table with this ID is loaded on each call; the method does no
            // caching of its own.
            System.Collections.Generic.IEnumerable<IHL7TableMapValue> tableValues = HL7TableMapValue.FromID(_dataAccessRoot, tableID);

            var translationResult = new TranslationResult();
            // An empty table returns at once with ValueTranslated false, before the table name is
            // read.
            if (!tableValues.Any())
            {
                IHEWriter.WriteDebug($"No entries found to translate value: [{value}] for table with ID: [{tableID}]");
                return translationResult;
            }

            // The name is taken from the first entry and used in all the log lines, because the
            // entries belong to the same table ID.
            string tableName = tableValues.FirstOrDefault().TableName;

            foreach (IHL7TableMapValue tableValue in tableValues)
            {
                IHEWriter.WriteDebug($"Getting HL7 translation table: [{tableName}] to translate value: [{value}]");

                IValueTranslation valueTranslation = _getTranslator(tableValue, value);
                string translatedValue;
                // ValueTranslated is overwritten on each pass, but a true result breaks out of the
                // loop, so after the loop it is true only when some entry matched.
                translationResult.ValueTranslated = tryPerformTranslation(valueTranslation, out translatedValue);

                if (translationResult.ValueTranslated)
                {
                    translationResult.Value = translatedValue;
                    IHEWriter.WriteInfo(
                        $"Successfully translated value: [{value}] to: [{translatedValue}] using table: [{tableName}]");
                    
                    // The first matching entry wins. With three entries where the second and third
                    // both match, the result comes from the second.
                    break;
                }
            }

            if (!translationResult.ValueTranslated)
            {
                IHEWriter.WriteDebug(
                    $"Could not match value: [{value}] to any configured values using translation table: [{tableName}]");
            }

            return translationResult;
        }

        /// <summary>
        /// A translation object that cannot replace the value gives false and a null out value;
        /// otherwise its replacement value is returned with true.
        /// </summary>
        private static bool tryPerformTranslation(IValueTranslation valueTranslation, out string translatedValue)
        {
            Guard.VerifyArgumentNotNull(valueTranslation, nameof(valueTranslation));
            bool canReplaceValues = valueTranslation.CanReplaceValues();

            if (!canReplaceValues)
            {
                translatedValue = null;
                return false;
            }

            translatedValue = valueTranslation.GetReplacementValue();
            return true;
        }

        /// <summary>
        /// Internal implementation of <see cref="ITranslationResult" />.
        /// </summary>
        private class TranslationResult : ITranslationResult
        {
            /// <inheritdoc />
            public bool ValueTranslated { get; set; }

            /// <inheritdoc />
            public string Value { get; set; }
        }
    }
}
