/*
 * Builds the two kinds of document retrieval response. The error response wraps the exception in a
 * registry response and marks the document unavailable. It also copies the exception's message and
 * type onto the transaction, writes the error and logs the IHE event. The success response carries
 * the streamed file id, MIME type, document and community identifiers, and the ebXML RegRep
 * success status.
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
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;

using Meldanix.Core.MedicalRecords.IHE.CoreWrappers;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval
{
    internal sealed class ResponseCreator : IResponseCreator
    {
        /// <summary>
        /// Besides returning the response, this mutates root.Transaction and writes to both the IHE
        /// writer and the event log, so each call leaves a logged error.
        /// </summary>
        public IIHEDocumentResponse CreateErrorResponse(TransactionRoot root, RepositoryException exception)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            Guard.VerifyArgumentNotNull(exception, nameof(exception));

            var iheResponse = new IHEDocumentResponseModel();
            var registryResponse = new RegistryResponseModel(exception);
            iheResponse.RegistryResponse = iheResponse.RegistryResponse.Concat(registryResponse);
            iheResponse.IsDocumentAvailable = false;
            // Error fields are set before WriteError and LogIHEEvent run; WriteError writes the
            // message read back from the transaction.
            root.Transaction.ErrorMessage = exception.Message;
            root.Transaction.ErrorType = exception.ErrorType;
            IHEWriter.WriteError(root.Transaction.ErrorMessage);
            IHEEventLog.LogIHEEvent(root);
            return iheResponse;
        }

        /// <summary>
        /// Only the three arguments are guarded. properties.Community must also be non-null, or the
        /// initializer throws a NullReferenceException.
        /// </summary>
        public IIHEDocumentResponse CreateSuccessResponse(IDocumentUIDRetrievalProperties properties, string streamedFileId, string mimeType)
        {
            //header, mimeType, payload
            Guard.VerifyArgumentNotNull(properties, nameof(properties));
            Guard.VerifyArgumentNotNull(streamedFileId, nameof(streamedFileId));
            Guard.VerifyArgumentNotNull(mimeType, nameof(mimeType));
            // Home community and repository ids come from the request's community rather than the
            // loaded document.
            var iheResponse = new IHEDocumentResponseModel
            {
                StreamedFileId = streamedFileId,
                MimeType = mimeType,
                DocumentUniqueID = properties.UniqueId,
                HomeCommunityID = properties.Community.ExternalCommunityID,
                RepositoryUniqueID = properties.Community.RepositoryId,
                IsDocumentAvailable = true
            };

            // This is the standard ebXML RegRep Success status URN; an error response sets its
            // status through the exception-based constructor instead.
            var registryResponse = new RegistryResponseModel
            {
                RegistryResponseStatus = "urn:oasis:names:tc:ebxml-regrep:ResponseStatusType:Success"
            };
            iheResponse.RegistryResponse = iheResponse.RegistryResponse.Concat(registryResponse);
            return iheResponse;
        }
    }
}
