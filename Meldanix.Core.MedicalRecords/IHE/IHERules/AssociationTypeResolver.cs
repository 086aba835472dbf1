/*
 * Resolves the association type for an ExtrinsicObject attribute by reading its Context. In a
 * HasMember context the attribute's own configured value is used. In a DocumentRelationship
 * context the value comes from the relationship held in the resolver properties. Whichever branch
 * runs, the result goes through the rule's value validation before it is returned.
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
    /// <summary>
    /// The DefinedMethod string matches the public method GetAssociationType, and RuleLoader.Find
    /// only returns this type for attributes whose AttributeType is ExtrinsicObject.
    /// </summary>
    [DefinedMethod("GetAssociationType")]
    [AllowedAttributeType(IHEAttributeType.ExtrinsicObject)]
    public class AssociationTypeResolver : ResolverBase
    {
        public AssociationTypeResolver(IResolverProperties properties, IAttribute attribute, IRule rule)
            : base(properties, attribute, rule)
        {
        }

        public string GetAssociationType()
        {
            string associationType;
            // Only HasMember and DocumentRelationship contexts yield a value; any other context
            // throws InvalidConfigurationException, so validation never runs for it.
            if (Attribute.Context == AttributeContextType.HasMember)
            {
                associationType = getHasMemberAssociationType();
            }
            else if (Attribute.Context == AttributeContextType.DocumentRelationship)
            {
                associationType = getDocumentRelationshipAssociationType();
            }
            else
            {
                throw new InvalidConfigurationException(FormattableString.Invariant($"Cannot execute rule '{Rule.ID}' with attribute {Attribute.DisplayName} for context '{Attribute.Context}'."));                
            }
            return ResolverProperties.RuleValueValidation.ValidateValue(associationType, Rule);
        }

        private string getHasMemberAssociationType()
        {
            // HasMember takes the attribute's configured value as it stands, with no lookup.
            return Attribute.AttributeValue;
        }

        private string getDocumentRelationshipAssociationType()
        {
            // DocumentRelationship translates the relationship's AssociationType through
            // DocumentRelationshipAssociationType.Find, so ResolverProperties.DocumentRelationship
            // must be set for this context.
            return DocumentRelationshipAssociationType.Find(ResolverProperties.DocumentRelationship.AssociationType);
        }
    }
}
