/*
 * Resolves a patient ID from one rule value by building a PatientIdParser on each request and
 * returning what Parse yields. The stored transaction root supplies the data access root twice:
 * once to the value translator, which uses HL7 table maps, and once to the field validator. The
 * validator's failures go to a RegistryTransactionFailure for that root. The root is the only
 * state kept; the translator, escaper, validator and parser are created fresh on every call.
 */
using System;
using System.Collections.Generic;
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
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.IHE.HL7Template;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Base;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    internal sealed class PatientIdProvider : IPatientIdProvider
    {
        private readonly TransactionRoot _transactionRoot;

        public PatientIdProvider(TransactionRoot root)
        {
            // A null root is rejected here at construction rather than on the first GetPatientId
            // call.
            Guard.VerifyArgumentNotNull(root, nameof(root));
            _transactionRoot = root;
        }

        public string GetPatientId(IRuleValue patientIdRuleValue)
        {
            Guard.VerifyArgumentNotNull(patientIdRuleValue, nameof(patientIdRuleValue));

            IValueTranslationProvider translationProvider = new ValueTranslationProvider(
                _transactionRoot.DataAccessRoot, 
                HL7TableMapValue.BuildRepositoryValueTranslation);

            IEscaper escaper = new RepositoryEscaper();
            // Validation failures go to RegistryTransactionFailure, which gets only the root, so
            // no pending item is passed into this path.
            IFailedValidation failedValidation = new RegistryTransactionFailure(_transactionRoot);
            // The parser takes a sequence of rule values, so the single rule value is passed in
            // through AsEnumerable.
            PatientIdParser parser = new PatientIdParser(_transactionRoot, 
                new FieldValueValidation(_transactionRoot.DataAccessRoot, failedValidation), 
                patientIdRuleValue.AsEnumerable(), translationProvider, escaper);

            return parser.Parse();
        }
    }
}
