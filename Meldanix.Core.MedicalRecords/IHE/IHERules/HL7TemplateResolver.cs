/*
 * Builds a list of values from the HL7 template named by the rule's TemplateID, using the current
 * document and transaction, and returns them after rule validation.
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
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    /// <summary>
    /// A resolver which builds a string based on data values from a passed in HL7 Template.
    /// </summary>
    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.MXP, IHEAttributeType.OID, IHEAttributeType.CX, IHEAttributeType.TS, IHEAttributeType.ST)]
    public class HL7TemplateResolver : ResolverBase
    {
        public HL7TemplateResolver(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
        { }

        /// <summary>
        /// Holds the same text as GetHL7Template and is the value given to DefinedMethod on the
        /// class.
        /// </summary>
        public const string MethodName = "GetHL7Template";

        /// <summary>
        /// Unlike the other resolvers, this returns a sequence of strings, and the whole sequence
        /// is checked through ValidateValues rather than ValidateValue.
        /// </summary>
        public IEnumerable<string> GetHL7Template()
        {
            ICoreDocumentWrapper document = ResolverProperties.Document;
            // The field value validation is handed to the template builder, so individual fields
            // are checked while the message is built, before the rule check on the results.
            var results = IHEHL7Field.BuildMessageFromTemplateID(ResolverProperties.TransactionRoot, document, Rule.TemplateID, ResolverProperties.FieldValueValidation);
            return ResolverProperties.RuleValueValidation.ValidateValues(results, Rule );
        }
    }
}
