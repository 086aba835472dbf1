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
namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval
{
    using Common;
    using Data.Interfaces;
    using IHE.Interfaces;
    using Interfaces;

    /// <summary>
    /// This is the <see cref="DocumentEntryByUniqueIdLoader"/> class.
    /// It is intended to retrieve a <see cref="IDocumentEntry"/> by the unique ID.
    /// </summary>
    internal sealed class DocumentEntryByUniqueIdLoader : IDocumentEntryLoader
    {
        private readonly IDataAccessRoot _dataAccessRoot;
        private readonly string _uniqueId;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentEntryByUniqueIdLoader" /> class.
        /// </summary>
        /// <param name="root">The <see cref="IDataAccessRoot"/> to use.</param>
        /// <param name="uniqueId">The unique ID of the document.</param>
        public DocumentEntryByUniqueIdLoader(IDataAccessRoot root, string uniqueId)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            // A null unique ID is rejected here; an empty one is passed to the lookup as is.
            Guard.VerifyArgumentNotNull(uniqueId, nameof(uniqueId));
            _dataAccessRoot = root;
            _uniqueId = uniqueId;
        }

        /// <summary>
        /// Used to load the <see cref="IDocumentEntry"/>.
        /// </summary>
        /// <returns>The <see cref="IDocumentEntry"/>.</returns>
        public IDocumentEntry LoadDocumentEntry()
        {
            // The lookup runs on each call; nothing is cached.
            return IHEDocumentEntry.FromUniqueID(_dataAccessRoot, _uniqueId);
        }
    }
}
