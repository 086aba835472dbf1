using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.PDF.Datalogics;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Data.Legacy;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.Drawing;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Localization;
using Meldanix.Rendering.Convertors;
using FenteLor;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Microsoft.Extensions.Logging;
using Meldanix.PDF;
using Meldanix.Core.ReportCapture;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI.Scheduler {
	/// <summary>
	/// Scheduler task that drains queued ROI packet batches one at a time, building, saving and
	/// uploading a PDF for each pending or processing packet. Cancellation is cooperative: OnCancel
	/// only sets a flag that the loops check between steps.
	/// </summary>
	public class ROIGeneratePacketTask : ISchedulable {
		#region Members

		/// <summary>
		/// Logging Writer.
		/// </summary>
		private static readonly ContextualTraceLogWriter _traceWriter = new ContextualTraceLogWriter("None", "ROI Packet Generator", "");

		/// <summary>
		/// The number of packet items to process before creating a new packet section.
		/// It is more effecient for PDF Lib to create packets from a packet section than to add individuals items to the base pakcet.
		/// </summary>
		private const int PACKET_FRAGMENT_SIZE = 500;

		/// <summary>
		/// The standard output DPI.
		/// </summary>
		private const int STANDARD_DPI = 300;

		/// <summary>
		/// The standard page width in inches.
		/// </summary>
		private const double STANDARD_WIDTH = 8.0;

		/// <summary>
		/// The standard page height in inches.
		/// </summary>
		private const double STANDARD_HEIGHT = 11.5;

		/// <summary>
		/// Indicates whether a cancel has been requested.
		/// </summary>
		private bool _cancelRequested = false;

		/// <summary>
		/// Indicates whether a cancel was performed.
		/// </summary>
		private bool _executionCancelled = false;

		/// <summary>
		/// Indicates whether we should standardize packet pages to the standard size.
		/// </summary>
		private bool _standardizeDpi = false;

		/// <summary>
		/// Temporary File Storage.
		/// </summary>
		private TempFileStorage _tempStorage;

		#endregion Members

		#region Public

		/// <summary>
		/// Gets whether the task completed with any items being cancelled.
		/// </summary>
		public bool WasCancelled {
			get { return _executionCancelled; }
		}

		/// <summary>
		/// Executes the task.
		/// </summary>
		public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress) {
			// Reset per run so a cancel from a previous execution does not stop this one.
			_cancelRequested = false;
			_executionCancelled = false;

			var systemSettings = ROISystemSettings.GetROISystemSettings(session.DataSourceName);
			// Read once per run; every document converted in this run uses the same sizing choice.
			_standardizeDpi = systemSettings.StandardizePacketPages;

			long batchCounter = 0;

			//Initialize Temporary File Storage
			using (_tempStorage = new TempFileStorage()) {

				//Verify access to temp storage
				if (!_tempStorage.VerifyAccess()) {
					_traceWriter.WriteError("Error: Failed to access temporary storage '{0}'.", TempFileStorage.TempDirectory);
					ErrorViewerWriter.WriteMessage("ROI Packet Generator Error: Failed to access temporary storage '{0}'.", TempFileStorage.TempDirectory);
					return 0;
				}

				//Load Next Batch
				var batch = ROIPacketBatch.GetNextBatch(session);
				if (batch == null) {
					_traceWriter.WriteInfo("No work found.");
					return 0;
				}

				// The PDF library handle stays open across all batches and is released only after
				// the loop ends.
				using (PDFLibrary.GetPDFLibrary()) {

					_traceWriter.WriteDebug("Begin Processing Requests...");

					do {

						try {
							// Checked before any work so a cancel requested during the previous
							// batch skips fetching its packets.
							if (_cancelRequested) {
								_executionCancelled = true;
								break;
							}

							using (_traceWriter.UseMethodNameForTag(batch.RequestID.ToString())) {

								ReportProgress(progress, Strings.GetString("STR_RC_ROI_GENERATEPACKET_PROGRESS"), batch.RequestID);

								_traceWriter.WriteInfo("Request [{0}]: Creating Packet(s)...", batch.RequestID);
								batch.MarkInProgress();

								// A failure in one batch marks only that batch in error; the loop
								// continues with the next batch.
								try {
									if (GeneratePackets(session, batch))
										_traceWriter.WriteInfo("Request [{0}]: Done.", batch.RequestID);
								} catch (Exception e) {
									ErrorViewerWriter.Write(e);
									_traceWriter.WriteError("Request [{0}]: Error (see error tab for more details)", batch.RequestID);
									batch.MarkInError();
								}

								// Counts batches attempted, including ones that failed or were
								// only partly done.
								batchCounter++;

								if (_cancelRequested) {
									_executionCancelled = true;
									break;
								}
							}

						} finally {
							// Runs on every path, including break and exceptions, so a batch lock
							// is never left held by this task.
							batch.ReleaseLock();
						}
						// Fetched after the lock is released; an empty result ends the run.
						batch = ROIPacketBatch.GetNextBatch(session);
					} while (batch != null);

					//Done
					_traceWriter.WriteDebug("Processing Complete: {0} Request(s) processed.", batchCounter);

					return batchCounter;
				}
			}
		}

		/// <summary>
		/// Called when the cancel button is pressed.
		/// </summary>
		public void OnCancel() {
			_traceWriter.WriteDebug("Cancellation requested...");
			_cancelRequested = true;
		}

		#endregion Public

		#region Private

		/// <summary>
		/// Reports Progress
		/// </summary>
		private void ReportProgress(IProgress<ExecuteTaskProgressInfo> progress, string progressText, params object[] args) {
			if (progress != null) {
				// progressText is a format string; args fill its placeholders, so literal braces
				// in the localized text would throw FormatException.
				progress.Report(new ROIProgressInfo(String.Format(progressText, args)));
			}
		}

		/// <summary>
		/// Creates the PDF packet.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="pkt">The packet.</param>
		/// <param name="request">The request.</param>
		/// <param name="facility">The facility.</param>
		/// <param name="filePath">The file path.</param>
		/// <exception cref="System.ArgumentNullException">
		/// session
		/// or
		/// pkt
		/// or
		/// pktfacility
		/// </exception>
		private bool CreatePDFPacket(Session session, ROIRequestPacket pkt, ROIRequest request, ROIFacility facility, string filePath) {
			// Builds one packet PDF at filePath. Returns false when cancelled, leaving the packet
			// status at Pending with progress 0; throws on conversion, overlay or
			// composed-document failure.
			bool isCancelled = false;

			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(pkt, nameof(pkt));
			Guard.VerifyArgumentNotNull(facility, "pktfacility");

			//Initialize Overlay List.
			var overlayList = new ROITextOverlayList();

			//Add any template overlays.
			if (facility.PacketTemplateID > 0) {
				var template = ROIPacketTemplate.FromID(session.DataSourceName, facility.PacketTemplateID);
				overlayList.AddRange(template.Overlays);
			}

			//Create a new Empty Packet in POD Mode
			using (Packet rootPacket = new Packet(Packet.PacketFlags.Pod | Packet.PacketFlags.SplitAnnotations))
			{
				// Items are gathered into fragments of PACKET_FRAGMENT_SIZE and added to the root
				// packet in bulk rather than one by one.
				PacketFragment pkgFragment = new PacketFragment();

				pkt.UpdateStatus(session, Common.Core.MedicalRecords.ROI.ROIRequestPacketStatus.Processing);

				// Progress is computed against this count; an empty item list skips the loop and
				// yields an empty packet.
				int total = pkt.Items.Count;
				int pcount = 0;
				foreach (var overlay in overlayList) {
					// Global overlays are registered before items are added; they are only drawn
					// later by ApplyDeferredTextOverlays.
					rootPacket.AddGlobalOverlay(ROITextOverlay.ConvertToTextOverlay(overlay));
				}

				//foreach Child in pkt
				foreach (ROIRequestPacketItem pktItem in pkt.Items) {
					pcount++;

					_traceWriter.WriteDebug("Request[{0}]: Converting {1} of {2}", pkt.RequestID, pcount, total);

					if (_cancelRequested) {
						_traceWriter.WriteInfo("Request [{0}]: Cancelled.", pkt.RequestID);
						isCancelled = true;

						//Set Status back to Pending
						pkt.UpdateProgress(session, Common.Core.MedicalRecords.ROI.ROIRequestPacketStatus.Pending, 0);
						break;
					}

					//Convert to Packet Items
					//Note: Some image types may returns zero packet items (like ROIFaxImageDocument)
					//Or more than one packet item.
					var pktItems = ConvertToPacketItem(session, pktItem.RequestItem, pkt.ID);

					//Store Number of Pages in Req Pkt Itm.
					pktItem.PageCount = pktItems.Sum<PacketItem>(p => p.PageCount);

					if (pktItems.HasItems()) {
						// Only the first converted item counts, since any later items are note
						// images. Example: a converted item of 8 pages plus 2 excluded pages gives
						// an expected count of 10.
						long expectedPageCount = pktItems[0].PageCount + pktItem.RequestItem.ExcludedPagesList.Count();
						if (expectedPageCount != pktItem.RequestItem.PageCount) {
							_traceWriter.WriteDebug(string.Format("Request[{0}]: Updated page count for Document [{1}] from {2} to {3}", pkt.RequestID, pktItem.ItemID, pktItem.RequestItem.PageCount, expectedPageCount));
							pktItem.RequestItem.PageCount = expectedPageCount;
							pktItem.RequestItem.Update();
						}
					}

					pkgFragment.AddRange(pktItems);

					// Flushes every 500th item and also on the last item, so a final partial
					// fragment is still added. With 1200 items, flushes happen at 500, 1000 and
					// 1200.
					if ((pcount % PACKET_FRAGMENT_SIZE) == 0 || pcount == pkt.Items.Count) {
						
						rootPacket.AddPacketFragment(pkgFragment);
						pkgFragment.Dispose();
						pkgFragment = new PacketFragment();
					}

					//Update Packet Progress
					pkt.UpdateProgress(session, (pcount * 100) / total);
				}

				// Disposes the fragment left over after a flush or after a cancel break, even
				// though it is never added to the packet.
				pkgFragment.Dispose();

				if (!isCancelled) {

					_traceWriter.WriteDebug("Request[{0}]: Completed converting documents for packet ID {1}", pkt.RequestID, pkt.ID);

					//Apply free text overlays
					//Only have to look at them once instead of each individual document.
					try {
						if (overlayList.HasItems()) {

							var builder = new StringBuilder();
							builder.AppendLine(string.Format("Request [{0}]: Adding {1} Text Overlay(s):", pkt.RequestID, overlayList.Count));
							foreach (var overlay in overlayList) {
								builder.AppendLine(string.Format("    [{0}] {1}", overlay.ID, overlay.Name));
							}

							// Removes the trailing newline left by the last AppendLine; on Windows
							// that drops only the '\n' and leaves the '\r'.
							builder.Length--;

							_traceWriter.WriteDebug(builder.ToString());						

							rootPacket.ApplyDeferredTextOverlays();
						}
					} catch(Exception) {
						new ROIRequestAudit(session, request.ID) {
							ActionType = Common.MedicalRecords.ROI.ROILogActions.ErrorDuringAddtlOverlay,
							ExtraInfo1 = pkt.ID
						}.Save();
						// The audit row is written first, then the exception is rethrown so the
						// caller marks the packet in error.
						throw;
					}

					//Check Cancel

					if (_cancelRequested)
						return false;


					//Add Chart Cover and/or Chart Inventory
					//Only perform for multiple packet requests.
					if (request.CreateMultiplePackets) {
						// Cover and inventory sheets need the packet as a loaded PDFDocument, so
						// the packet is saved to memory and reloaded instead of saved straight to
						// file.
						if (facility.ChartInventoryTemplateID > 0 || facility.ChartCoverTemplateID > 0) {

							long activeComposedDocID = 0;
							try {

								using (var ms = new MemoryStream()) {

									_traceWriter.WriteDebug("Request [{0}]: Saving Packet for adding composed documents...", pkt.RequestID);
									rootPacket.Save(ms);
									// Once closed, the packet is not used again; the file at
									// filePath is written from pdfDoc.
									rootPacket.Close();

									//Check Cancel
									if (_cancelRequested)
										return false;

									//Load Packet into a PDF Document
									using (var pdfDoc = new Meldanix.PDF.PDFDocument(ms)) {

										using (FileStream fs = new FileStream(filePath, FileMode.Create)) {

											if (facility.ChartInventoryTemplateID > 0) {
												// Records which template is being inserted so the
												// catch can audit it. It is reset to 0 after both
												// inserts, so a failure while saving is audited with
												// ID 0.
												activeComposedDocID = facility.ChartInventoryTemplateID;
												_traceWriter.WriteDebug("Request [{0}]: Adding Chart Inventory sheet...", pkt.RequestID);
												pdfDoc.InsertComposedDocument(session, request, facility.ChartInventoryTemplateID, "Inventory", pkt);
											}

											if (facility.ChartCoverTemplateID > 0) {
												activeComposedDocID = facility.ChartCoverTemplateID;
												_traceWriter.WriteDebug("Request [{0}]: Adding Chart Cover sheet...", pkt.RequestID);
												// The cover sheet is inserted after the inventory
												// sheet.
												pdfDoc.InsertComposedDocument(session, request, facility.ChartCoverTemplateID, "Cover Sheet", pkt);
											}

											activeComposedDocID = 0;
											_traceWriter.WriteDebug("Request [{0}]: Saving Packet to temporary storage...", pkt.RequestID);
											pdfDoc.Save(fs, Meldanix.PDF.PDFDocument.PDFContentType.PDF);
										}
									}
								}

								// Returns early because filePath has already been written; the
								// plain save below must not run.
								return true;
							} catch (Exception) {
								string templateName;

								// Looking up the template name is best effort; any failure falls
								// back to the unknown text so the audit entry is still saved.
								try {
									var module = new ConfigModule(session);
									var template = module.GetTemplate(activeComposedDocID);
									templateName = template.Name;
								} catch (Exception) {
									templateName = Strings.GetString("STR_RC_UNKNOWN");
								}

								new ROIRequestAudit(session, request.ID) {
									ActionType = Common.MedicalRecords.ROI.ROILogActions.ErrorDuringComposedDoc,
									ExtraInfo1 = pkt.ID,
									ExtraInfo2 = activeComposedDocID,
									AdditionalLogInfo = templateName
								}.Save();
								throw;
							}
						}
					}

					//Save Packet to File.
					_traceWriter.WriteDebug("Request [{0}]: Saving Packet to temporary storage...", pkt.RequestID);
					rootPacket.Save(filePath);
					rootPacket.Close();
				}
			} // end "using (Packet rootPacket..."

			// False after a cancel, so the caller does not upload a half-built file.
			return (!isCancelled);
		}

		/// <summary>
		/// Generates the packets.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="batch">The batch.</param>
		/// <returns>True when complete.</returns>
		/// <exception cref="System.ArgumentNullException">
		/// session
		/// or
		/// batch
		/// </exception>
		private bool GeneratePackets(Session session, ROIPacketBatch batch) {
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(batch, nameof(batch));

			//Load the Request
			var request = ROIRequest.GetRequest(session, batch.RequestID, true);
			if (request == null)
				throw new InvalidOperationException(String.Format("Could not find Request [{0}]", batch.RequestID));

			//Load the Facility
			var facility = ROIFacility.FromID(session, request.FacilityID);
			if (facility == null)
				throw new InvalidOperationException(String.Format("Could not find Facility [{0}]", request.FacilityID));		

			//Load all packets for the request
			ROIRequestPacketList pkts = ROIRequestPacket.GetPacketsForRequest(session, batch.RequestID);

			//Loop through the packets
			foreach (ROIRequestPacket pkt in pkts) {

				//Check to see if our batch is cancelled because the request timed out.
				if(!ROIPacketBatch.BatchIsInProgress(session, batch.ID))
					break;

				// Checked between packets only; a packet already being built checks the flag
				// itself.
				if (_cancelRequested)
					break;

				// Packets already Complete or in Error are skipped, so rerunning a batch resumes
				// only the unfinished ones.
				if (pkt.Status == Common.Core.MedicalRecords.ROI.ROIRequestPacketStatus.Pending ||
					pkt.Status == Common.Core.MedicalRecords.ROI.ROIRequestPacketStatus.Processing) {
					try {
						//Create PDF Packet
						using (var pktFile = _tempStorage.CreateNewTempFile(ExtensionString.pdf, isBinary: true)) {
							//Create a PDF Packet for the packet
							if (CreatePDFPacket(session, pkt, request, facility, pktFile.FilePath)) {
								_traceWriter.WriteDebug("Request [{0}]: Uploading Packet...", pkt.RequestID);

								//Mark the packet as complete by uploading it to storage.
								if (pkt.MarkPacketComplete(batch.ID, pktFile.FilePath, facility.PacketDocumentTypeIDResolved, request.CreatePacketKeywords(pkt)))
									_traceWriter.WriteDebug("Request [{0}]: Finished Uploading Packet...", pkt.RequestID);
								else
									_traceWriter.WriteDebug("Request [{0}]: An error occurred uploading packet.", pkt.RequestID);
							}
						}
					} catch (Exception) {
						_traceWriter.WriteDebug("Request [{0}]: Error generating Packet.  Marking packet {1} in Error.", pkt.RequestID, pkt.ID);
						// Marks only the failing packet; the rethrow stops the remaining packets
						// of this request.
						pkt.UpdateStatus(session, Common.Core.MedicalRecords.ROI.ROIRequestPacketStatus.Error);
						throw;
					}
				}
			}


			// Uses the in-memory packet objects; a failed upload or a cancel leaves the batch not
			// complete.
			bool isCompleted = pkts.All(p => p.Status == Common.Core.MedicalRecords.ROI.ROIRequestPacketStatus.Complete);

			//Mark batch.
			if (isCompleted) {
				batch.MarkComplete(pkts.Select(p => p.TotalPages).Sum());
			}

			return isCompleted;
		}

		/// <summary>
		/// Converts to packet item.
		/// </summary>
		/// <param name="document">The document.</param>
		private List<PacketItem> ConvertToPacketItem(Session session, RequestItem document, long packetID) {
			var retVal = new List<PacketItem>();
			string docName = Strings.GetString("STR_RC_UNKNOWN");

			try {
				var doc = Document.FromID(session, document.ItemID);
				docName = doc?.NameLocalized ?? Strings.GetString("STR_RC_UNKNOWN");

				// A missing or deleted document is an error and takes the audit path in the catch
				// below.
				if (doc == null || doc.IsDeleted) {
					throw new InvalidOperationException(String.Format("Request [{0}]: Error: Could not find Document [{1}].", document.RequestID, document.ItemID));
				}

				PageRangeSet pageRange = PageRangeSet.AllPages();

				//We need to calculate our own page range because sometimes the UI will show it as
				//the page displayed.
				if (document.ExcludedPagesList.HasItems()) {
					pageRange = new PageRangeSet();
					// Excluded pages are 1-based; page ranges are 0-based. Example: with 5 pages
					// and page 3 excluded, ranges 0,1,3,4 are kept.
					for (int i = 1; i < document.PageCount + 1; i++) {
						if (!document.ExcludedPagesList.Contains(i))
							pageRange.AddRange(i - 1, i - 1);
					}
				}

				//Setup POD Properties
				var props = new GetDocumentProperties() {
					OverlaySettings = OverlaySetting.SystemDefault,
					RenderNoteAnnotations = false,
					RenderNoteText = false,
					PageRanges = pageRange
				};

				//Standardize DPI?
				if (_standardizeDpi) {
					props.DotsPerInch = STANDARD_DPI;
					// 8.0 × 300 = 2400 and 11.5 × 300 = 3450 pixels, keeping the aspect ratio.
					var resizeInformation = new Drawing.ResizeStyle(Drawing.ResizeMethod.FitToExtent, (long)(STANDARD_WIDTH * STANDARD_DPI), (long)(STANDARD_HEIGHT * STANDARD_DPI));
					props.ResizeInformation = resizeInformation;
				}
				var docProvider = new DocumentDataProvider(session);

				//Temp remove applicable document type privs for ROI Service Account.
				var previousPrivs = new List<DocumentPrivilege>() {
					DocumentPrivilege.View, DocumentPrivilege.IncludeInPODPacket
				};

				// Privilege checks for View and IncludeInPODPacket are bypassed only inside this
				// block.
				using (session.Security.OverrideDocumentTypePrivilegeChecks(previousPrivs)) {

					var revision = doc.Revisions.FirstOrDefault(r => r.ID == document.RevisionID);

					//ERROR: Did not find the required revision.
					if (revision == null)
						throw new InvalidOperationException(String.Format("Request [{0}]: Error Could not find Revision [{1}] for Document [{2}].", document.RequestID, document.RevisionID, document.ItemID));

					var rendition = revision.Renditions.Cast<Rendition>().FirstOrDefault(r => r.ID == document.RenditionID);

					//ERROR: Did not find the required rendition.
					if (rendition == null)
						throw new InvalidOperationException(String.Format("Request [{0}]: Error Could not find Rendition [{1}] for Document [{2}].", document.RequestID, document.RenditionID, document.ItemID));


					var builder = new StringBuilder();
					builder.AppendLine(string.Format("Request [{0}]: Adding '{1}'...", document.RequestID, doc.NameLocalized));
					builder.AppendLine(string.Format("    File Type: {0}", rendition.FileType.NameLocalized));
					builder.AppendLine(string.Format("    Revision: {0}", document.RevisionID));
					builder.AppendLine(string.Format("    Rendition: {0}", document.RenditionID));
					builder.Append(string.Format("    Excluded Pages: {0}", document.ExcludedPages));

					_traceWriter.WriteDebug(builder.ToString());

					PacketItem pktItem;

					//Exclude image documents from the handler image converter
					//Instead, convert them to PDF first to make use of special PDF Rendering options.
					if (rendition.FileType.FileTypeID == FileTypes.CAR ||
						rendition.FileType.FileTypeID == FileTypes.G4_TIF ||
						rendition.FileType.FileTypeID == FileTypes.TIFF) {

						using (var data = docProvider.GetDocument(rendition, ContentType.TiffImage)) {
							ConversionProperties properties = new ConversionProperties();

							//Setup conversion props for standardized size
							if (rendition.FileType.FileTypeID == FileTypes.G4_TIF && _standardizeDpi) {
								// Converts pixels to PDF points at 72 per inch: 2400 / 300 × 72 =
								// 576 and 3450 / 300 × 72 = 828. This assumes the values are
								// integers that divide evenly.
								properties.PageWidth = props.ResizeInformation.Width / props.DotsPerInch * 72;
								properties.PageHeight = props.ResizeInformation.Height / props.DotsPerInch * 72;
							}

							//Convert to PDF
							using (var pdf = ConverterFactory.GetConverter(rendition.FileType.DisplayType, rendition.FileType.FileTypeID).ConvertTo(data.Stream, TargetFileType.PDF, properties)) {

								// Create Packet Item
								pktItem = new PDFStreamPacketItem(pdf, demandLoad: true);

								//Remove excluded pages, last page first
								for (int i = document.ExcludedPagesList.Count; i > 0; i--) {
									int pageIndex = Convert.ToInt32(document.ExcludedPagesList[i - 1]) - 1;
									pktItem.DeleteDocumentPages(pageIndex, pageIndex);
								}
							}
						}
					} else {
						// Here page exclusion and resizing come from props, not from deleting
						// pages afterwards.
						pktItem = new PDFStreamPacketItem(docProvider.GetDocument(rendition, ContentType.PDF, props).Stream, demandLoad: false);
					}

					if (pktItem.Permissions != PDFDocument.PDFPermissionsFlags.None) {
						_traceWriter.WriteInfo("Request [{0}]: Document [{1}] has special PDF permissions [{2}], converting to image...", document.RequestID, document.ItemID, pktItem.Permissions);
						// A PDF with any permission flags is rebuilt from raster images so it can
						// be merged.
						using (var data = docProvider.GetDocument(rendition, ContentType.TiffImage, props)) 
						using (var pdf = PDFUtility.CreatePDFFromImageStream(data.Stream, new PDFGeneratorProperties())) {
							pktItem.Dispose();
							pktItem = new PDFStreamPacketItem(pdf, demandLoad: true);
						}
					}

					pktItem.Bookmark = doc.NameLocalized;
			
					retVal.Add(pktItem);

					//Append notes if applicable
					foreach (var image in NoteDrawer.RenderNoteTextAsSeparateImage(session, rendition, props.PageRanges, props)) {
						using (image) {
							ImageSaveProps saveProps = new ImageSaveProps() {
								FileType = Meldanix.Drawing.ImageFileType.OBTiff,
								//Converting image to a PDF
								//PDF Renderer checks for JPEG/TIFF classic threshold
								//setting when the OBTiff image type is specified.
								JPEGTIFFSystemSetting = false
							};

							var data = image.SaveToMemoryStream(saveProps);
							retVal.Add( new PDFStreamPacketItem(data, demandLoad: true));
						}
					}			
				}

				return retVal;

			} catch (Exception e) {
				// Audits with the document name when it was resolved, otherwise the unknown text,
				// then rethrows so the packet is marked in error.
				new ROIRequestAudit(session, document.RequestID) {
					ActionType = Common.MedicalRecords.ROI.ROILogActions.ErrorPacketItem,
					ExtraInfo1 = packetID,
					ExtraInfo2 = document.ItemID,
					AdditionalLogInfo = docName
				}.Save();
				_traceWriter.WriteError(string.Format("Request [{0}]: Error occurred adding Document [{1}]: {2}. See Error log for more details.",document.RequestID, document.ItemID, e.Message));
				ErrorViewerWriter.WriteMessage(string.Format("Error occurred adding Document [{0}] to Request [{1}]", document.ItemID, document.RequestID));
				throw;
			}
		}

		#endregion Private
	}
}
