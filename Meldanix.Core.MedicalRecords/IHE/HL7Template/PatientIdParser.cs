/*
 * Picks the patient ID out of values that the base message parser has already parsed, by
 * overriding OnValuesParsed. The constructor only hands its validation, rule values, translation
 * provider and escaper to that base.
 */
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
using System.Linq;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Base;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template
{
	internal sealed class PatientIdParser : MessageParserBase<String>
	{
		/// <summary>
		/// All arguments go unchanged to the base constructor; this class keeps no state of its
		/// own.
		/// </summary>
		public PatientIdParser(TransactionRoot root, FieldValueValidation fieldValueValidation, IEnumerable<IRuleValue> hl7RuleValues, IValueTranslationProvider provider, IEscaper escaper)
			: base(root, fieldValueValidation, hl7RuleValues, provider, escaper)
		{
		}

		/// <summary>
		/// Returns the first parsed value whose repository field holds the patient ID, or null when
		/// there is none.
		/// </summary>
		protected override String OnValuesParsed(IEnumerable<IParsedValue> parsedValues)
		{
			// The ContainsPatientId flag on the repository field marks the value. If several
			// values carry it, the first one enumerated wins and the rest are ignored.
			IParsedValue patientID = parsedValues.FirstOrDefault((p) => p.RepositoryField.ContainsPatientIdValue);

			String retVal = null;
			if(patientID != null)
			{
				// The matched value is returned as stored, with no trimming or format check.
				retVal = patientID.Value;
			}

			return retVal;
		}
	}
}
