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
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Guard = Meldanix.Common.Guard;
using static System.FormattableString;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template
{
    /// <summary>
    /// Internal class that represents the <see cref="IRuleValue" />'s value being split on repetition separators.
    /// </summary>
    internal sealed class RepetitionSeparator
    {
        private readonly IRuleValue _ruleValue;
        private readonly IDataAccessRoot _dataAccessRoot;

        /// <summary>
        /// Initializes a new instance of the <see cref="RepetitionSeparator" /> class.
        /// </summary>
        /// <param name="root">The <see cref="IDataAccessRoot" />.</param>
        /// <param name="ruleValue">The <see cref="IRuleValue" /> whose value will be split on repetition separators.</param>
        public RepetitionSeparator(IDataAccessRoot root, IRuleValue ruleValue)
        {
            Guard.VerifyArgumentNotNull(ruleValue, nameof(ruleValue));
            Guard.VerifyArgumentNotNull(root, nameof(root));
            _ruleValue = ruleValue;
            _dataAccessRoot = root;
        }

        /// <summary>
        /// A <see cref="IEnumerable{T}" /> that contains multiple <see cref="string" />s based on
        /// a <see cref="IRuleValue" />'s value. If the value does not include repetition separators, then a collection with the value will be returned.
        /// </summary>
        /// <returns>A <see cref="IEnumerable{T}" /> that represents each rule value.</returns>
        public IEnumerable<string> CreateNewValues()
        {
            // A value with no repetition separator yields exactly one value, unchanged.
            if (!_ruleValue.Value.Contains('~'))
            {
                return _ruleValue.Value.AsEnumerable();
            }

            // Splitting on the field separator finds which field carries repetitions; only one
            // such field is supported per value.
            string[] allFields = splitFields();
            int fieldsWithRepetitionsCount = allFields.Count(f => f.Contains('~'));

            // Two or more repeating fields would need a cross product of repetitions, so the value
            // is rejected instead.
            if (fieldsWithRepetitionsCount > 1)
            {
                IAttribute attribute = IHEAttribute.FromID(_dataAccessRoot, _ruleValue.Rule.AttributeID);
                string message = Invariant($"HL7 message: {_ruleValue.Value} found in attribute: {attribute.AttributeName} with rule: {_ruleValue.Rule.ID} contains multiple repeating fields and is invalid.");
                var exception = new RepositoryException(message, IHEStatusType.HL7RepeatingFieldsNotSupported);
                throw exception;
            }

            string fieldWithRepetitions = allFields.FirstOrDefault(f => f.Contains('~'));
            string[] allRepetitions = splitRepetitions(fieldWithRepetitions);
            ICollection<string> valsToParse = new Collection<string>();

            // One output value per repetition, e.g. "A|x~y|B" becomes "A|x|B" and "A|y|B"; an
            // empty repetition as in "x~" gives a value with that field blank.
            foreach (string rep in allRepetitions)
            {
                // Replace swaps every occurrence of the field text, so identical text elsewhere in
                // the value is replaced too.
                valsToParse.Add(_ruleValue.Value.Replace(fieldWithRepetitions, rep));
            }

            return valsToParse;
        }

        private string[] splitFields()
        {
            return _ruleValue.Value.Split('|');
        }

        private static string[] splitRepetitions(string field)
        {
            return field.Split('~');
        }
    }
}
