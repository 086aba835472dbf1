/*
 * Finds the entryUUID of the source object for an association, using the attribute's Context to
 * decide which registry object to search for. A HasMember association takes its source from the
 * submission set. A DocumentRelationship association takes it from the document entry. Other
 * contexts, or a blank search result, throw. A found value goes through rule validation before it
 * is returned.
 */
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
using System;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    [DefinedMethod("FindSourceUUID")]
    [AllowedAttributeType(IHEAttributeType.ExtrinsicObject)]
    public class SourceUUIDResolver : ResolverBase
    {
        public SourceUUIDResolver(IResolverProperties properties, IAttribute attribute, IRule rule)
            : base(properties, attribute, rule)
        {
        }

        public string FindSourceUUID()
        {
            AttributeContextType searchType;
            // Maps the association context to the object type to search for. For example,
            // HasMember searches for the SubmissionSet entry, and DocumentRelationship searches
            // for the DocumentEntry.
            switch (Attribute.Context)
            {
                case AttributeContextType.HasMember:
                    searchType = AttributeContextType.SubmissionSet;
                    break;
                case AttributeContextType.DocumentRelationship:
                    searchType = AttributeContextType.DocumentEntry;
                    break;
                default:
                    throw new InvalidConfigurationException(FormattableString.Invariant($"Cannot execute rule '{Rule.ID}' with attribute {Attribute.DisplayName} for context '{Attribute.Context}'."));
            }
            var search = new AttributeSearch();
            var entryUUID = search.FindParentEntryUUID(ResolverProperties.RegistryObjects, searchType);
            // A null, empty or whitespace result throws with RegistryError instead of being passed
            // to validation.
            if (string.IsNullOrWhiteSpace(entryUUID))
            {
                throw new RepositoryException(
                    FormattableString.Invariant($"Could not find entryUUID of sourceObject when building Association with context: '{Attribute.Context}'."), IHEStatusType.RegistryError);
            }
            return ResolverProperties.RuleValueValidation.ValidateValue(entryUUID, Rule);            
        }
    }
}
