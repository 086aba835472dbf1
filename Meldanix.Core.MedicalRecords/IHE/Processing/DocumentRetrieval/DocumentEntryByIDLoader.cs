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
    /// This is the <see cref="DocumentEntryByIDLoader"/> class.
    /// It is intended to retrieve a <see cref="IDocumentEntry"/> by the id.
    /// </summary>
    internal sealed class DocumentEntryByIDLoader : IDocumentEntryLoader
    {
        private readonly IDataAccessRoot _dataAccessRoot;
        private readonly long _ID;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentEntryByIDLoader" /> class.
        /// </summary>
        /// <param name="root">The <see cref="IDataAccessRoot"/> to use.</param>
        /// <param name="ID">The id used.</param>
        public DocumentEntryByIDLoader(IDataAccessRoot root, long ID)
        {
            // The ID is not checked, so any long value, zero included, goes to the lookup.
            Guard.VerifyArgumentNotNull(root, nameof(root));
            _dataAccessRoot = root;
            _ID = ID;
        }

        /// <summary>
        /// Used to load the <see cref="IDocumentEntry"/>.
        /// </summary>
        /// <returns>The <see cref="IDocumentEntry"/>.</returns>
        public IDocumentEntry LoadDocumentEntry()
        {
            // The lookup runs on each call; nothing is cached.
            return IHEDocumentEntry.FromID(_dataAccessRoot, _ID);
        }
    }
}
