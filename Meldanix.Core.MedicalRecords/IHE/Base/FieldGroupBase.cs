/*
 * Base for field groups that pairs a group ID with a template ID. Both are fixed at construction
 * and exposed read-only, with no checks on their values.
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
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Base
{
    /// <inheritdoc />
    public abstract class FieldGroupBase : IFieldGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldGroupBase" /> class.
        /// </summary>
        public FieldGroupBase(long groupID, long templateID)
        {
            // Any long is accepted here, including zero or negative IDs.
            GroupID = groupID;
            TemplateID = templateID;
        }

        /// <inheritdoc />
        public long GroupID { get; }

        /// <inheritdoc />
        public long TemplateID { get; }
    }
}
