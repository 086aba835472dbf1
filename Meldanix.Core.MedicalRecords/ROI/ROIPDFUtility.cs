/*
 * Builds the PDF packet for an ROI request. CombinePacketDocuments joins the cover sheet, the
 * bill, the inventory and then the packet's documents by Sequence into one in-memory PDF, turning
 * each stored document into a PDF through ConvertToPDFDocument. InsertComposedDocument renders a
 * composition template against the request's XML through CreateComposedDocument and puts the
 * resulting pages at the head of an existing PDF. Every step runs under the caller's Session,
 * which supplies the data access and the security overrides.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.Core.MedicalRecords;
using Meldanix.Common.Core;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords.ROI;
using System.Linq;
using Meldanix.PDF;
using Meldanix.Types;
using Meldanix.Logging;
using Meldanix.Common.Core.DocumentComposition;

namespace Meldanix.Core.MedicalRecords.ROI
{
    /// <summary>
    /// Utility class that contains helper methods for anything related to PDF Rendering.
    /// </summary>
    public static class ROIPDFUtility
    {
        /// <summary>
        /// Returns a MemoryStream rewound to the start, or an empty stream if the request has no
        /// cover, bill, inventory or packet document with an item ID.
        /// </summary>
        internal static Stream CombinePacketDocuments(Session session, ROIRequest request)
        {
            // Create the output stream where the PDF will be made available
            Stream stream = new MemoryStream();

            // Get the facility ID from the passed request
            ROIFacility facility = ROIFacility.FromID(session, request.FacilityID);

            //Create a new PDF Document based on the cover sheeet result.
            using (PDFLibrary.GetPDFLibrary())
            {
                // Document query security is overridden while this block runs, so the packet's
                // documents are fetched whatever the user's query rights are.
                using (var so = session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    // This stays null until the first part is found; that part becomes the base
                    // PDF and each later part is appended to it, so the order of the blocks below
                    // is the page order.
                    PDFDocument combinedPDF = null;
                    var pkts = ROIRequestPacket.GetPacketsForRequest(session, request.ID);

                    long coverID;
                    // When this returns false, no cover is added and the bill or a later part
                    // becomes the base PDF.
                    if (request.GetOrCreateCoverSheet(out coverID))
                    {
                        var cover = Document.FromID(session, coverID);
                        if (cover == null)
                        {
                            ErrorViewerWriter.WriteMessage("Could not find Document ({0})", coverID);
                            // A missing document aborts the whole packet instead of skipping that
                            // part; the ID is written to the error viewer before the throw.
                            throw new InvalidOperationException();
                        }
                        combinedPDF = ConvertToPDFDocument(cover);
                    }

                    // Only the first BILL item is used, even when the request has several.
                    var billXdc = ROIRequestXDCItem.GetRequestDCItems(session, request.ID).FirstOrDefault(d => d.TemplateType == ROITemplateType.BILL);
                    if (billXdc != null)
                    {
                        var bill = Document.FromID(session, billXdc.ItemID);
                        if (bill == null)
                        {
                            ErrorViewerWriter.WriteMessage("Could not find Document ({0})", billXdc.ItemID);
                            throw new InvalidOperationException();
                        }

                        if (combinedPDF == null)
                        {
                            combinedPDF = ConvertToPDFDocument(bill);
                        }
                        else
                        {
                            combinedPDF.Append(ConvertToPDFDocument(bill), true, false);
                        }
                    }

                    //Get or create the inventory (if we need to and add it to the collection
                    long inventoryID;
                    if (request.GetOrCreateInventory(out inventoryID))
                    {
                        var inventory = Document.FromID(session, inventoryID);
                        if (inventory == null)
                        {
                            ErrorViewerWriter.WriteMessage("Could not find Document ({0})", inventoryID);
                            throw new InvalidOperationException();
                        }

                        if (combinedPDF == null)
                        {
                            combinedPDF = ConvertToPDFDocument(inventory);
                        }
                        else
                        {
                            combinedPDF.Append(ConvertToPDFDocument(inventory), true, false);
                        }
                    }

                    //Now start adding the packet components, in the order in which they appear.
                    foreach (ROIRequestPacket pkt in pkts.OrderBy(p => p.Sequence))
                    {
                        // Entries with an ItemID of zero or less are skipped rather than treated
                        // as missing documents.
                        if (pkt.ItemID > 0)
                        {
                            var document = Document.FromID(session, pkt.ItemID);
                            if (document == null)
                            {
                                ErrorViewerWriter.WriteMessage("Could not find Document ({0})", pkt.ItemID);
                                throw new InvalidOperationException();
                            }

                            if (combinedPDF == null)
                            {
                                combinedPDF = ConvertToPDFDocument(document);
                            }
                            else
                            {
                                combinedPDF.Append(ConvertToPDFDocument(document), true, false);
                            }
                        }
                    }

                    //Finally, save the document to our output stream
                    if (combinedPDF != null)
                        combinedPDF.Save(stream, PDFDocument.PDFContentType.PDF);
                }
            }


            // Save leaves the position at the end of the data, so the stream is rewound for
            // readers; when nothing was saved, the position is already zero.
            if (stream.Position > 0)
                stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        /// <summary>
        /// Nothing is done when templateID is zero or less, which matches the facility rule that a
        /// zero template ID turns that document off.
        /// </summary>
        public static void InsertComposedDocument(this PDFDocument document, Session session, ROIRequest request, long templateID, string bookmark, ROIRequestPacket pkt)
        {
            //Run through and get any "Other documents" based on the packet components. 
            //We could cut down on this code, but further refactoring of the PDF library may necessitate moving off this type.
            if (templateID > 0)
            {
                // The template is rendered with this packet entry's data, so a per-component
                // template can show that component's details.
                var preDoc = new PDFDocument(ROIPDFUtility.CreateComposedDocument(session, request, templateID, bookmark, pkt));
                if (document == null)
                    document = preDoc;
                else
                    document.InsertDocument(preDoc);
            }
        }

        private static void InsertDocument(this PDFDocument document, PDFDocument docToInsert)
        {
            // Page i goes after index i - 1; for a three-page insert the positions are -1, 0 and
            // 1, so the inserted pages keep their own order.
            for (int i = 0; i < docToInsert.PageCount; i++)
                        document.InsertPageAfter(-1 + i, docToInsert.GetPage(i));
        }

        /// <summary>
        /// Throws MedicalRecordsException when the latest revision's default rendition has no PDF
        /// content, so only PDF-capable documents can be combined.
        /// </summary>
        public static PDFDocument ConvertToPDFDocument(this Document onbaseDocument)
        {
            DocumentDataProvider ddp = new DocumentDataProvider(onbaseDocument.Session);
            ISecurityOverride ddpSess = onbaseDocument.Session.Security;
            // EXPORT_DOCUMENT and EXPORT_ORIGINAL checks are overridden only for the single
            // GetDocument call inside the using block below.
            List<DocumentPrivilege> ddpPrivileges = new List<DocumentPrivilege>();
            ddpPrivileges.Add(DocumentPrivilege.EXPORT_DOCUMENT);
            ddpPrivileges.Add(DocumentPrivilege.EXPORT_ORIGINAL);
            PageData pdfData;
            using(ddpSess.OverrideDocumentTypePrivilegeChecks(ddpPrivileges))
                pdfData = ddp.GetDocument(onbaseDocument.DefaultRenditionOfLatestRevision, ContentType.PDF);

            // A null result means no PDF could be produced for the rendition.
            if (pdfData == null)
            {
                throw new MedicalRecordsException("Document Composition templates must be configured to save as a PDF document.");
            }

            // The PDF is built from the rendition's stream as it was returned.
            return new PDFDocument(pdfData.Stream);
        }

        /// <summary>
        /// Composes the template with preview forbidden, feeds it the request's XML for the given
        /// packet entry, and converts the raw output to PDF.
        /// </summary>
        private static Stream CreateComposedDocument(Session session, ROIRequest request, long templateID, String bookmark, ROIRequestPacket pkt = null)
        {
            //Access the ROIModule
            var module = new Meldanix.DocumentComposition.Core.Modules.Module(session);

            //Set up the request info
            var docReqInfo = new DocumentRequestInfo()
            {
                TemplateID = templateID,
                ForbidPreview = true,
                Xml = request.ToXml(pkt)
            };

            //Call COmposeDocument to get the output.  We don't care if we return a PDF type in the results
            module.ComposeDocument(docReqInfo, false);

            //Create a memory stream based on the contents.
            FileType fileType = FileType.FromID(session.DataSourceName, Meldanix.FileTypes.PDF);
            // The converter is chosen from the data source's PDF file type, so its input is read
            // as that file type even though the output is always PDF.
            Meldanix.Rendering.Convertors.IConverter convertor = Meldanix.Rendering.Convertors.ConverterFactory.GetConverter(fileType.DisplayType, fileType.FileTypeID);
            // DocumentResults is read as a byte array. The raw stream is disposed once ConvertTo
            // returns, so the returned stream must not depend on it.
            using (var rawStream = new MemoryStream((byte[])docReqInfo.DocumentResults))
            {
                return convertor.ConvertTo(rawStream, Meldanix.Rendering.Convertors.TargetFileType.Pdf,
                    new Meldanix.Rendering.Convertors.ConversionProperties());
            }
        }
    }
}
