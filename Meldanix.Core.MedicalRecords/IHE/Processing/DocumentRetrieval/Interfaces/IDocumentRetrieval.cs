/*
 * Extends IDocumentResults with one callback per retrieval step, so each object can be handed to
 * the implementation as it is loaded and used to build ResultItem.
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
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces
{
    /// <summary>
    /// Callbacks run as the entry, the repository document and the document are retrieved in turn.
    /// </summary>
    public interface IDocumentRetrieval<T> : IDocumentResults<T>
    { 
        void OnDocumentEntryRetrieved(IDocumentEntry documentEntry);
        void OnRepositoryDocumentRetrieved(IRepositoryDocument repositoryDocument);
        /// <summary>
        /// Receives the wrapped core document, the last of the three objects
        /// IDocumentRetrievalResults records.
        /// </summary>
        void OnDocumentRetrieved(ICoreDocumentWrapper document);
    }
}
