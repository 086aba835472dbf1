/*
 * Returns the keyword values stored on the current document for the rule's keyword type, after
 * checking them against the rule. It can return several values, and the rule may be applied to any
 * of five attribute types.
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
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    [DefinedMethod("GetKeywordValues")]
    [AllowedAttributeType(IHEAttributeType.Coded,
        IHEAttributeType.ExtrinsicObject,
        IHEAttributeType.RegistryPackage,
        IHEAttributeType.Slot,
        IHEAttributeType.Association)]
    public class KeywordResolver : ResolverBase
    {
        public KeywordResolver(IResolverProperties properties, IAttribute attribute, IRule rule)
            : base(properties, attribute, rule)
        {
        }

        public IEnumerable<string> GetKeywordValues()
        {
            // The document is read through the transaction's data access root and filtered by
            // Rule.KeywordTypeID, so a document can return several assignments, or none, for one
            // rule.
            var keywordAssignments = ResolverProperties.Document.GetKeywordValues(
                ResolverProperties.TransactionRoot.DataAccessRoot,
                Rule.KeywordTypeID);

            // ValidateValues checks the whole sequence against the rule, where single-value
            // resolvers call ValidateValue.
            return ResolverProperties.RuleValueValidation.ValidateValues(
                keywordAssignments, Rule);
        }
    }
}
