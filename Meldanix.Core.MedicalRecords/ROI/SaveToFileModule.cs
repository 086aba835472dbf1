/*
 * Serves the documents of an ROI request to a session that holds the edit/export privilege.
 * GetDocuments first picks the document IDs that make up the request. It then fills in each
 * document's name and type ID by running document queries over slices of those IDs.
 * GetDocumentStream returns one document, either as native content or as a PDF secured with a
 * password, and then saves an export audit entry. Before either method touches a document, it
 * checks the request's status with VerifyRequestStatus and calls the request's VerifyAccess.
 */
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using Meldanix.Common;
using Meldanix.Core.Audit;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.DocumentComposition.Shared;
using Meldanix.PDF;
using FenteLor;
using Meldanix.Types;
using Meldanix.Logging;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.MedicalRecords.ROI.Models;
using Meldanix.Common.MedicalRecords.ROI;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI
{
    public class SaveToFileModule : ROIPermissionsModuleBase
    {
        /// <summary>
        /// Inclusive bounds on password length in characters. They apply only when a non-empty
        /// password is given: 5 and 32 characters pass, while 4 or 33 throw.
        /// </summary>
        private const long PasswordMaxLength = 32;
        private const long PasswordMinLength = 5;
        /// <summary>
        /// Static writer, so every instance of the module shares one trace writer.
        /// </summary>
        private static readonly ContextualTraceLogWriter _traceWriter =
           new ContextualTraceLogWriter("None", "ROISaveToFileModule", string.Empty, false, Microsoft.Extensions.Logging.LogLevel.Trace);

        internal SaveToFileModule(Session session) : base(session)
        {
            // The privilege is checked as soon as the module is built, before any of its methods
            // can run.
            CheckPermissions(ROIPrivilegeType.EditExportPrivilege);
        }

        /// <summary>
        /// Gets the documents associated with the specified request and returns a list of those documents to save.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <returns>A list of documents to save.</returns>
        public GetDocumentsResult GetDocuments(long requestID)
        {
            // requestID must be greater than zero; zero or a negative value fails here, before any
            // lookup.
            Guard.VerifyArgumentGreaterThanZero(requestID, nameof(requestID));
            ROIRequest roiRequest = ROIRequest.GetRequest(Session, requestID, true);
            // A request object that comes back new, rather than loaded, is treated as not found.
            if (roiRequest.IsNew)
            {
                throw new InvalidOperationException("Invalid request");
            }

            VerifyRequestStatus(roiRequest);
            roiRequest.VerifyAccess();

            SaveToFileModelList documentsResult = new SaveToFileModelList();

            // Three cases give the list. A fully archived request yields its one packet ID. A
            // multi-packet request yields the cover sheet, invoice and inventory in that order,
            // then every packet. Any other request regenerates its single packet and uses it.
            if (roiRequest.IsFullPacketArchived)
            {
                _traceWriter.WriteInfo("Full packet is archived: {0}", roiRequest.PacketID);
                documentsResult.Add(new SaveToFileModel()
                {
                    DocumentID = roiRequest.PacketID
                });
            }
            else if (roiRequest.CreateMultiplePackets)
            {
                long coverSheetID;
                // Each of these three IDs is added only when its call returns true, so a request
                // may contribute none, some or all of them.
                if (roiRequest.GetOrCreateCoverSheet(out coverSheetID))
                {
                    _traceWriter.WriteInfo("Adding Cover Sheet: {0}", coverSheetID);
                    documentsResult.Add(new SaveToFileModel()
                    {
                        DocumentID = coverSheetID
                    });
                }

                long invoiceID;
                if (roiRequest.GetInvoice(out invoiceID))
                {
                    _traceWriter.WriteInfo("Adding Invoice: {0}", invoiceID);
                    documentsResult.Add(new SaveToFileModel()
                    {
                        DocumentID = invoiceID
                    });
                }

                long inventoryID;
                if (roiRequest.GetOrCreateInventory(out inventoryID))
                {
                    _traceWriter.WriteInfo("Adding Inventory: {0}", inventoryID);
                    documentsResult.Add(new SaveToFileModel()
                    {
                        DocumentID = inventoryID
                    });
                }

                // Packets follow the cover sheet, invoice and inventory, so the result keeps that
                // order.
                ROIRequestPacketList documents = ROIRequestPacket.GetPacketsForRequest(Session, roiRequest.ID);
                foreach (ROIRequestPacket packet in documents)
                {
                    _traceWriter.WriteInfo("Adding Packet: {0}", packet.ItemID);
                    documentsResult.Add(new SaveToFileModel()
                    {
                        DocumentID = packet.ItemID
                    });
                }
            }
            else
            {
                // The packet is regenerated before PacketID is read. It is added only when the
                // resulting ID is positive.
                roiRequest.RegenerateSinglePacket();
                if (roiRequest.PacketID > 0)
                {
                    documentsResult.Add(new SaveToFileModel()
                    {
                        DocumentID = roiRequest.PacketID
                    });
                }
            }

            // With no IDs, the name lookup and the security overrides are skipped entirely.
            if (documentsResult.HasItems())
            {
                _traceWriter.WriteDebug("Retrieving document names");

                // Both overrides are scoped by using blocks, so the normal security checks come
                // back once the lookup ends, even if a query throws.
                using (Session.Security.OverrideKeywordSecurityChecks())
                using (Session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    // Slice splits the IDs into batches, and one DocumentQuery runs per batch.
                    foreach (IEnumerable<long> idList in documentsResult.Select(i => i.DocumentID)
                        .Slice())
                    {
                        DocumentQuery docQuery = new DocumentQuery(Session);
                        docQuery.AddIDList(idList);
                        docQuery.ConsumeQuery = false;

                        using (DocumentResults docResults = docQuery.Execute())
                        {
                            foreach (Document doc in docResults)
                            {
                                // Every entry with a matching ID is updated, so duplicate IDs all
                                // get the name and type. IDs the query does not return keep their
                                // default name and type.
                                documentsResult.
                                    Where(i => i.DocumentID == doc.ID)
                                    .Action(d =>
                                    {
                                        d.DocumentName = doc.Name;
                                        d.DocumentTypeID = doc.DocumentTypeID;
                                    });
                            }
                        }
                    }
                }
            }

            // PacketID and IsFullPacketArchived are passed back with the list so the caller knows
            // which case produced it.
            return new GetDocumentsResult
            {
                Files = documentsResult,
                PacketID = roiRequest.PacketID,
                IsFullPacketArchived = roiRequest.IsFullPacketArchived
            };
        }

        /// <summary>
        /// Returns the a stream of the document from the specified request.
        /// </summary>
        /// <param name="requestID">The request ID that has a packet with the specified document.</param>
        /// <param name="documentID">The document ID.</param>
        /// <param name="password">Optional password. If supplied, the document will be converted to a PDF and secured with the specified password.</param>
        /// <returns>A specified file containing a stream to the document.</returns>
        public StreamedFile GetDocumentStream(long requestID, long documentID, string password = null)
        {
            // Both IDs must be greater than zero.
            Guard.VerifyArgumentGreaterThanZero(documentID, nameof(documentID));
            Guard.VerifyArgumentGreaterThanZero(requestID, nameof(requestID));

            ROIRequest request = ROIRequest.GetRequest(Session, requestID, true);
            // Both a null result and a new object count as a missing request.
            if (request == null || request.IsNew)
            {
                throw new InvalidOperationException(string.Format("Could not find Request ID ({0})", requestID));
            }

            // Null or empty skips the length check. A password of only spaces, 5 to 32 long,
            // passes this check yet still takes the native path below, which tests for whitespace.
            if (!string.IsNullOrEmpty(password))
            {
                if (password.Length < PasswordMinLength || password.Length > PasswordMaxLength)
                {
                    throw new InvalidOperationException(string.Format("Password must be between {0} and {1} characters", PasswordMinLength, PasswordMaxLength));
                }
            }

            // Status, access and then membership of the document in the request are all checked
            // before the document itself is loaded.
            VerifyRequestStatus(request);
            request.VerifyAccess();
            VerifyPacketDocumentForRequest(request, documentID);

            Stream returnStream = null;

            _traceWriter.WriteDebug($"Getting Document ({documentID}) for User ({Session.User.DisplayName})...");

            DocumentDataProvider dataProvider = new DocumentDataProvider(Session);

            Document doc;
            // The override covers only the lookup by ID. It ends before any content is read.
            using (Session.Security.OverrideDocumentQuerySecurityChecks())
            {
                doc = Document.FromID(Session, documentID);
                if (doc == null)
                {
                    throw new InvalidOperationException(string.Format("Could not find document ID ({0})", documentID));
                }
            }

            if (string.IsNullOrWhiteSpace(password))
            {
                _traceWriter.WriteDebug("Retrieving page data for document ({0})...", doc.ID);
                // Returns the native content of the default rendition of the latest revision,
                // without conversion.
                returnStream = dataProvider.GetDocument(doc.DefaultRenditionOfLatestRevision, ContentType.Native).Stream;
            }
            else
            {
                _traceWriter.WriteDebug("Initializing PDF library...");

                // The library object is held for the whole convert, secure and save sequence, and
                // disposed afterwards.
                using (PDFLibrary.GetPDFLibrary())
                {
                    _traceWriter.WriteDebug("Converting OnBase document to PDF document...");
                    PDFDocument pdfDoc = ROIPDFUtility.ConvertToPDFDocument(doc);

                    _traceWriter.WriteDebug("Securing PDF document...");
                    // The secured PDF allows printing and is encrypted with AES-256, using the
                    // supplied password.
                    pdfDoc.Secure(PDFDocument.PDFPermissionsFlags.PERMIT_PRINTING,
                                  null,
                                  password,
                                  PDFDocument.PDFEncryptionType.AES_256);

                    _traceWriter.WriteDebug("Saving to stream...");
                    // The whole PDF is written into memory. Saving leaves the stream positioned at
                    // its end.
                    returnStream = new MemoryStream();
                    pdfDoc.Save(returnStream, PDFDocument.PDFContentType.PLATFORM_SPECIFIC);
                }
            }

            // Reset position
            if (returnStream.Position > 0)
            {
                // Rewinds so the caller reads from the first byte. For example, a 10,000-byte PDF
                // would leave Position at 10000 after saving. A stream already at 0 is left as is.
                returnStream.Seek(0, SeekOrigin.Begin);
            }

            // The audit entry is saved only after a stream has been produced. Any earlier
            // exception returns with no export logged.
            Meldanix.Core.Audit.LogTransactionItem.DocumentProcessExported log = AuditEntry.NewEntry<Meldanix.Core.Audit.LogTransactionItem.DocumentProcessExported>(Session);
            log.Document = doc;
            log.Save();

            _traceWriter.WriteDebug("Done.");

            return new StreamedFile(returnStream);
        }

        /// <summary>
        /// Closed, Fulfilled and Finalized requests must also not be locked. Rejected requests pass
        /// with no lock check. Every other status throws.
        /// </summary>
        private void VerifyRequestStatus(ROIRequest request)
        {
            switch (request.Status)
            {
                case ROIRequestStatus.Closed:
                case ROIRequestStatus.Fulfilled:
                case ROIRequestStatus.Finalized:
                    ROIRequest.VerifyNotLocked(Session, request.ID);
                    break;
                case ROIRequestStatus.Rejected:
                    break;
                default:
                    throw new InvalidOperationException("Cannot save request to file, invalid request status");
            }
        }

        /// <summary>
        /// A document belongs to the request when it is the request's packet, one of its packets,
        /// or one of its XDC items. The checks run in that order, and each later query runs only if
        /// nothing has matched yet.
        /// </summary>
        private void VerifyPacketDocumentForRequest(ROIRequest request, long documentID)
        {
            bool docFound = false;

            docFound = (request.PacketID == documentID);

            if (!docFound)
            {
                docFound = ROIRequestPacket.GetPacketsForRequest(Session, request.ID)
                    .Any(d => d.ItemID == documentID);
            }

            if (!docFound)
            {
                docFound = ROIRequestXDCItem.GetRequestDCItems(Session, request.ID)
                   .Any(i => i.ItemID == documentID);
            }

            if (!docFound)
            {
                // Thrown when none of the three sources holds the document, so an unrelated
                // document ID cannot be streamed through a request the user can access.
                throw new InvalidOperationException(string.Format("Could not find document ({0}) on ROI Request ({1})", documentID, request.ID));
            }
        }

        /// <summary>
        /// Result of GetDocuments: the ordered file list plus the request's packet ID and archive
        /// flag.
        /// </summary>
        public class GetDocumentsResult
        {
            public SaveToFileModelList Files { get; set; }
            public long PacketID { get; set; }
            public bool IsFullPacketArchived {  get; set; }
        }
    }
}
