/*
 * Holds one template group's source fields for building a segment, split into the fields whose
 * ValueRequiredToBuild flag is set and the rest.
 */
using System;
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
using Meldanix.Core.MedicalRecords.IHE.Base;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.API.Interfaces;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.API
{
    /// <summary>
    /// Source fields to be used for building source hl7 messages.
    /// </summary>
    internal sealed class SourceFieldGroup : FieldGroupBase, ISourceFieldGroup
    {
        /// <summary/>
        public IEnumerable<ISourceField> GroupItems { get; }
        /// <inheritdoc/>
        public IEnumerable<ISourceField> RequiredItems { get; }

        /// <summary/>
        public SourceFieldGroup(IEnumerable<ISourceField> allGroupItems, long groupID, long templateID)
            : base(groupID, templateID)
        {
            Guard.VerifyArgumentNotNull(allGroupItems, nameof(allGroupItems));
            // RequiredItems is copied into a list at once, but GroupItems is a deferred Except. It
            // is recomputed against the fixed required list on each enumeration and yields each
            // remaining field once.
            RequiredItems = allGroupItems.Where(f => f.ValueRequiredToBuild).ToList();
            GroupItems = allGroupItems.Except(RequiredItems);
        }
    }
}
