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
    /// This is the <see cref="DocumentEntryByEntryUUIDLoader"/> class.
    /// It is intended to retrieve a <see cref="IDocumentEntry"/> by the entry UUID.
    /// </summary>
    internal sealed class DocumentEntryByEntryUUIDLoader : IDocumentEntryLoader
    {
        private readonly IDataAccessRoot _dataAccessRoot;
        private readonly string _entryUUID;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentEntryByEntryUUIDLoader" /> class.
        /// </summary>
        /// <param name="root">The <see cref="IDataAccessRoot"/> to use.</param>
        /// <param name="entryUUID">The entry UUID used.</param>
        public DocumentEntryByEntryUUIDLoader(IDataAccessRoot root, string entryUUID)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            // A null entry UUID is rejected here; its format is not checked.
            Guard.VerifyArgumentNotNull(entryUUID, nameof(entryUUID));
            _dataAccessRoot = root;
            _entryUUID = entryUUID;
        }

        /// <summary>
        /// Used to load the <see cref="IDocumentEntry"/>.
        /// </summary>
        /// <returns>The <see cref="IDocumentEntry"/>.</returns>
        public IDocumentEntry LoadDocumentEntry()
        {
            // The lookup runs on each call; nothing is cached.
            return IHEDocumentEntry.FromEntryUUID(_dataAccessRoot, _entryUUID);
        }
    }
}
