/*
 * Builds the document responses returned from retrieval, with one method for success and one for
 * failure.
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
    public interface IResponseCreator
    {
        /// <summary>
        /// The success path needs the request properties plus the streamed file ID and MIME type.
        /// The error path instead takes a transaction root and the RepositoryException to report.
        /// </summary>
        IIHEDocumentResponse CreateSuccessResponse(IDocumentUIDRetrievalProperties properties,
            string streamedFileId, string mimeType);

        IIHEDocumentResponse CreateErrorResponse(
            TransactionRoot root,
            RepositoryException exception);
    }
}
