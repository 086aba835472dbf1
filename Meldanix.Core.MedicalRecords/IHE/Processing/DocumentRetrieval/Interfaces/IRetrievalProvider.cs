/*
 * Offers three retrievals that share one result wrapper, IDocumentResults, typed by what each
 * caller needs: a document response for a unique ID lookup, a log item by numeric ID, and a
 * storage action by target UUID.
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
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces
{
    public interface IRetrievalProvider
    {
        /// <summary>
        /// The properties bundle supplies its own loader, response creator and streaming provider,
        /// so the caller chooses those collaborators.
        /// </summary>
        IDocumentResults<IIHEDocumentResponse> RetrieveDocumentByUniqueId(IDocumentUIDRetrievalProperties properties);
        IDocumentResults<LogItem> RetrieveDocumentForLogging(long ID);
        IDocumentResults<StorageAction> RetrieveTargetDocument(string targetUUID);
    }
}
