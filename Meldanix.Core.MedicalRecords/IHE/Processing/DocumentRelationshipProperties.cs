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
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    /// <summary>
    /// Relationship of a document to a previously registered document within an IHE document transaction
    /// </summary>
    internal class DocumentRelationshipProperties : IDocumentRelationship
    {
        /// <inheritdoc />
        public AssociationType AssociationType { get; set; }

        /// <inheritdoc />
        public IDocumentEntry DocumentEntry { get; set; }

        /// <inheritdoc />
        public bool MustCheckMetadata { get; set; }
    }
}
