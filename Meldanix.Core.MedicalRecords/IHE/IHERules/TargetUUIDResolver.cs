/*
 * Finds the entryUUID of the target object for an association. HasMember looks up the document
 * entry among the registry objects, and DocumentRelationship reads it from the relationship's own
 * document entry. With SourceUUIDResolver this pairs a submission set source with a document entry
 * target for HasMember. Other contexts throw InvalidConfigurationException. Both found values go
 * through rule validation.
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
    [DefinedMethod("FindTargetUUID")]
    [AllowedAttributeType(IHEAttributeType.ExtrinsicObject)]
    public class TargetUUIDResolver : ResolverBase
    {
        public TargetUUIDResolver(IResolverProperties properties, IAttribute attribute, IRule rule)
            : base(properties, attribute, rule)
        {
        }

        public string FindTargetUUID()
        {
            string entryUUID;
            // Only HasMember performs a registry-object search; DocumentRelationship reads the
            // value directly from the relationship.
            switch (Attribute.Context)
            {
                case AttributeContextType.HasMember:
                    entryUUID = getHasMemberTargetUUID();
                    break;
                case AttributeContextType.DocumentRelationship:
                    entryUUID = getDocumentRelationshipTargetUUID();
                    break;
                default:
                    throw new InvalidConfigurationException(FormattableString.Invariant($"Cannot execute rule '{Rule.ID}' with atttribute {Attribute.DisplayName} for context '{Attribute.Context}'."));
            }
            return ResolverProperties.RuleValueValidation.ValidateValue(entryUUID, Rule);
        }

        private string getHasMemberTargetUUID()
        {
            var search = new AttributeSearch();
            var entryUUID = search.FindParentEntryUUID(
                ResolverProperties.RegistryObjects,
                AttributeContextType.DocumentEntry);

            // A blank result throws with RegistryMetadataError, a different status from the
            // RegistryError that SourceUUIDResolver uses.
            if (string.IsNullOrWhiteSpace(entryUUID))
            {
                throw new RepositoryException("Could not find DocumentEntry entryUUID for Association HasMember targetObject", IHEStatusType.RegistryMetadataError);
            }
            return entryUUID;
        }

        private string getDocumentRelationshipTargetUUID()
        {
            // No search or blank check happens here; the value is read from
            // ResolverProperties.DocumentRelationship, which must therefore be set.
            return ResolverProperties.DocumentRelationship.DocumentEntry.EntryUUID;
        }
    }
}
