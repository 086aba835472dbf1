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
    using Base;
    using Common;
    using Common.MedicalRecords.IHE;
    using CoreWrappers.Interfaces;
    using Data.Interfaces;
    using IHE.Interfaces;
    using Interfaces;

    /// <summary>
    /// This is the <see cref="DocumentLoggingRetrieval"/> class which represents a <see cref="IDocumentRetrievalStrategy{LogItem}"/>. This
    /// strategy is used retrieve a <see cref="ICoreDocumentWrapper"/> by document entry ID and creates a <see cref="LogItem"/>.
    /// </summary>
    internal sealed class DocumentLoggingRetrieval : RetrievalBase<LogItem>
    {
        /// <summary>
        /// Used only in log messages; the lookup goes through the loader.
        /// </summary>
        private readonly long _documentEntryID;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentLoggingRetrieval" /> class.
        /// </summary>
        /// <param name="root">The <see cref="IDataAccessRoot"/> to use.</param>
        /// <param name="loader">The <see cref="IDocumentEntryLoader"/> to use.</param>
        /// <param name="documentEntryID">The document entry id used.</param>
        public DocumentLoggingRetrieval(IDataAccessRoot root, IDocumentEntryLoader loader, long documentEntryID) : base(root, loader)
        {
            _documentEntryID = documentEntryID;
        }

        /// <summary>
        /// Gets the result item.
        /// </summary>
        /// <value>The <see cref="LogItem" />.</value>
        public override LogItem ResultItem { get; protected set; }

        /// <summary>
        /// Called when a <see cref="IDocumentEntry" /> is retrieved.
        /// </summary>
        /// <param name="documentEntry">The <see cref="IDocumentEntry" />.</param>
        public override void OnDocumentEntryRetrieved(IDocumentEntry documentEntry)
        {
            // Failures are only logged and stop the retrieval; ResultItem stays unset, so callers
            // get null.
            if (documentEntry == null)
            {
                IHEWriter.WriteError(
                    $"Loading of document failed: Could not find document entry with ID: {_documentEntryID}.");
                TerminateRetrieval();
            }
        }

        /// <summary>
        /// Called when a <see cref="ICoreDocumentWrapper" /> is retrieved.
        /// </summary>
        /// <param name="document">The <see cref="ICoreDocumentWrapper" />.</param>
        public override void OnDocumentRetrieved(ICoreDocumentWrapper document)
        {
            if (document == null)
            {
                IHEWriter.WriteError(
                    $"Loading of document failed: Could not find core document using document ID: {Results.RepositoryDocument.DocumentID} and document entry ID: {_documentEntryID}.");
                TerminateRetrieval();
            }
            else
            {
                // The result pairs the document with the entry loaded earlier in the same
                // retrieval.
                ResultItem = new LogItem(document, Results.DocumentEntry);
            }
        }

        /// <summary>
        /// Called when an <see cref="IRepositoryDocument" /> is retrieved.
        /// </summary>
        /// <param name="repositoryDocument">The <see cref="IRepositoryDocument" />.</param>
        public override void OnRepositoryDocumentRetrieved(IRepositoryDocument repositoryDocument)
        {
            // Only a null stops the retrieval; a found document leaves state unchanged.
            if (repositoryDocument == null)
            {
                IHEWriter.WriteError(
                    $"Loading of document failed: Could not find repository document using document entry ID: {_documentEntryID}.");
                TerminateRetrieval();
            }
        }
    }
}
