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
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Types;
using Guard = Meldanix.Data.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers
{
    /// <summary>
    /// Associates an IHE association with a OnBase document.
    /// </summary>
    internal class DocumentAssociation : IDocumentAssociation
    {
        private readonly ICoreDocumentWrapper _document;
        private readonly IAssociation _association;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentAssociation"/> class.
        /// </summary>
        /// <param name="document">The OnBase document.</param>
        /// <param name="association">The IHE association.</param>
        internal DocumentAssociation(ICoreDocumentWrapper document, IAssociation association)
        {
            // Both references are required, so consumers can read Document and Association without
            // null checks.
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(association, nameof(association));

            _document = document;
            _association = association;
        }

        /// <inheritdoc />
        public ICoreDocumentWrapper Document => _document;

        /// <inheritdoc />
        public IAssociation Association => _association;
    }
}
