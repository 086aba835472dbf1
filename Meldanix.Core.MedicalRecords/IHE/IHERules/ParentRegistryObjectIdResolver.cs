/*
 * Finds the entryUUID of the parent registry object for the attribute's context and returns it
 * after rule validation.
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
    [DefinedMethod("GetParentId")]
    [AllowedAttributeType(IHEAttributeType.ExtrinsicObject)]
    public class ParentRegistryObjectIdResolver : ResolverBase
    {
        public ParentRegistryObjectIdResolver(IResolverProperties properties, IAttribute attribute, IRule rule)
            : base(properties, attribute, rule)
        {
        }

        public string GetParentId()
        {
            var search = new AttributeSearch();
            // The search uses the attribute's own context as the search type. The result is not
            // checked for blank here, unlike in SourceUUIDResolver and TargetUUIDResolver.
            var entryUUID = search.FindParentEntryUUID(
                ResolverProperties.RegistryObjects,
                base.Attribute.Context);

            return ResolverProperties.RuleValueValidation.ValidateValue(entryUUID, Rule);
        }
    }
}
