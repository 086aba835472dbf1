/*
 * Holds one template group's repository fields, split into match fields that carry
 * SearchUsingStaticValue and the remaining fields. It decides whether incoming component data
 * matches the group.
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
using Meldanix.Core.MedicalRecords.IHE.Base;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.API
{
    /// <summary>
    /// Master field group built from hl7 template fields.
    /// </summary>
    internal sealed class RepositoryFieldGroup : FieldGroupBase, IRepositoryFieldGroup
    {
        public IEnumerable<IRepositoryField> MatchFields { get; }

        public IEnumerable<IRepositoryField> RepositoryFields { get; }

        /// <summary/>
        public RepositoryFieldGroup(IEnumerable<IRepositoryField> repositoryFields)
            : base(-1, -1)
        {
            // This overload has no group or template, so -1 is passed for both IDs. The split is
            // the same as in the other constructor, and Except also drops repeated fields.
            MatchFields = repositoryFields.Where(r => r.SearchUsingStaticValue).ToList();
            RepositoryFields = repositoryFields.Except(MatchFields).ToList();
        }

        /// <summary/>
        public RepositoryFieldGroup(IEnumerable<IRepositoryField> repositoryFields, long groupID, long templateID)
            : base(groupID, templateID)
        {
            MatchFields = repositoryFields.Where(r => r.SearchUsingStaticValue).ToList();
            RepositoryFields = repositoryFields.Except(MatchFields).ToList();
        }

        /// <inheritdoc/>
        public bool IsMatch(IEnumerable<IComponentData> componentData)
        {
            // A group with no match fields matches any input, including an empty sequence.
            if(!MatchFields.Any())
            {
                return true;
            }
            // Every match field must be satisfied: each needs some component with an equal
            // identifier and a value equal to its static value, ignoring case. With match fields
            // A='X' and B='Y', components A='x' and B='y' match, but A='x' alone fails on B.
            foreach (IRepositoryField field in MatchFields)
            {
                IFieldIdentifier identifier = new FieldIdentifier(field.FullFieldIdentifier);
                //Search for any values based on the field identifier and staticValue
                if (!componentData.Any(c => FieldIdentifierComparer.Instance.Equals(c, identifier)
                 && c.Value.Equals(field.StaticValue, StringComparison.OrdinalIgnoreCase)))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
