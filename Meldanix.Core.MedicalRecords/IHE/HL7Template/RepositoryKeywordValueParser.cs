/*
 * Turns the parsed values of the base message parser into keyword records. It keeps only values
 * whose repository field is marked to use a keyword and pairs each value with that field's keyword
 * type ID. Values for fields that don't use keywords are dropped.
 */
using System;
using System.Linq;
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
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Base;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template
{
    internal sealed class RepositoryKeywordValueParser : MessageParserBase<IEnumerable<IKeywordData>>
    {
        public RepositoryKeywordValueParser(TransactionRoot root, FieldValueValidation fieldValueValidation, IEnumerable<IRuleValue> hl7RuleValues, IValueTranslationProvider provider, IEscaper escaper)
            : base(root, fieldValueValidation, hl7RuleValues, provider, escaper)
        {
        }

        /// <inheritdoc />
        protected override IEnumerable<IKeywordData> OnValuesParsed(IEnumerable<IParsedValue> parsedValues)
        {
            ICollection<IKeywordData> keywordValues = new Collection<IKeywordData>();

            foreach (IParsedValue parsedValue in parsedValues)
            {
                // Output keeps the input order; if no value qualifies, or the input is empty, an
                // empty collection is returned rather than null.
                if (parsedValue.RepositoryField.RepositoryUseKeyword)
                {
                    var keywordData = new KeywordData
                    {
                        KeywordTypeID = parsedValue.RepositoryField.KeywordTypeID,
                        Value = parsedValue.Value
                    };

                    keywordValues.Add(keywordData);
                }
            }

            return keywordValues;
        }
    }
}
