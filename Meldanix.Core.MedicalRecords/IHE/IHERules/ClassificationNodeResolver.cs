/*
 * Resolves rules for ExtrinsicObject attributes that are registered under the GetClassifiedObject
 * method. It searches the registry objects built so far in this transaction for the submission
 * set, takes its entryUUID, and hands that value to the rule's value validation.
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
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    [DefinedMethod("GetClassifiedObject")]
    [AllowedAttributeType(IHEAttributeType.ExtrinsicObject)]
    public class ClassificationNodeResolver : ResolverBase
    {
        public ClassificationNodeResolver(IResolverProperties properties, IAttribute attribute, IRule rule)
            : base(properties, attribute, rule)
        {
        }

        /// <summary>
        /// Returns the entryUUID of the submission set, which is the object this classification
        /// refers to. The attribute's own context is ignored.
        /// </summary>
        public string GetClassifiedObject()
        {
            var search = new AttributeSearch();
            // The submission set must already be among RegistryObjects when this runs, because the
            // search only sees objects built earlier.
            var entryUUID = search.FindParentEntryUUID(
                ResolverProperties.RegistryObjects,
                AttributeContextType.SubmissionSet);

            // The search result goes straight to validation, even when it is empty, with no null
            // or whitespace check that throws first.
            return ResolverProperties.RuleValueValidation.ValidateValue(entryUUID, Rule);
        }
    }
}
