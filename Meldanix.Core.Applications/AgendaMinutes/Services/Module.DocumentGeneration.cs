namespace Meldanix.Core.Applications.AgendaMinutes.Services
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;

	using Meldanix.Applications.AgendaMinutes.Common;
	using Meldanix.Applications.AgendaMinutes.Common.Model;
	using Meldanix.Common;
	using Meldanix.Common.Core;
	using Meldanix.Core.Applications.AgendaMinutes.Data;
	using Meldanix.Core.Applications.AgendaMinutes.DocumentGeneration;
	using Meldanix.Core.PDF.Datalogics;
	using Meldanix.Entity;
	using Meldanix.Impersonation;
	using Meldanix.PDF;
	using Meldanix.Rendering.Convertors;
	using Meldanix.Types;


	using FileType = Meldanix.Core.FileType;
	using LogLevel = Microsoft.Extensions.Logging.LogLevel;
	using AgendaItem = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaItem;
	using Meeting = Meldanix.Core.Applications.AgendaMinutes.Data.Meeting;
	using AgendaItemType = Meldanix.Core.Applications.AgendaMinutes.Data.AgendaItemType;
	using MeetingDocument = Meldanix.Applications.AgendaMinutes.Common.Model.MeetingDocument;

	#region Module

	/// <summary>TIM Module</summary>
	public partial class Module
	{
		#region Util

		/// <summary>
		/// Fetches the meetings list but removes those that are closed.
		/// </summary>
		/// <param name="agendaItemTypeIDs">the list of not null valid agenda item types</param>
		/// <param name="meetingId">the id of the meeting to exclude</param>
		/// <returns> list of meetings</returns>
		public ElementList GetMeetingListForAgendaItemCopyMultipleTo(List<long> agendaItemTypeIDs, long meetingId)
		{
			// The returned meetings are filtered again below, so any meeting flagged Closed is
			// dropped even when this query returns it.
			MeetingList meetingsAllActive = ObData.GetMeetingListForCopyMutipleTo(agendaItemTypeIDs, meetingId);
			MeetingList meetingsActive = new MeetingList();
			foreach(Meeting curMeeting in meetingsAllActive)
			{
				if(!FlagUtility.IsFlagSet(curMeeting.Flags, AgendaMeetingFlags.Closed))
				{
					// This overwrites Name on the fetched Meeting objects themselves, so the list
					// carries display text (name plus time) rather than the stored name.
					curMeeting.Name = string.Format(Meldanix.Localization.Strings.GetString("STR_AM_MEETINGDROPDOWNLIST"), curMeeting.Name, curMeeting.Time.ToString());
					meetingsActive.Add(curMeeting);
				}
			}
			return meetingsActive.ToElementList();
		}

		/// <summary>
		/// Generates the agenda document as a stream
		/// </summary>
		/// <param name="meetingId">the id of the meeting for this document</param>
		/// <param name="template">the template for the agenda</param>
		/// <param name="convertToPdf">whether to convert to pdf or not</param>
		/// <param name="fileType">An output parameter with the created Document's type.
		/// The document could remain in DOCX format even with conversion to PDF specified.</param>
		/// <returns>The newly created document in a stream.</returns>
		public Stream GenerateAgendaDocumentFile(long meetingId, MeetingDocumentTemplate template, bool convertToPdf, out FileTypes fileType)
		{
			// The out fileType comes from the generator. It may still be a non-PDF type when
			// convertToPdf is true, so callers must read it rather than assume PDF.
			var agendaDocument = GenerateAgendaDocumentXslt(meetingId, template, convertToPdf, out fileType);

			return agendaDocument;
		}

		/// <summary>
		/// Generates a packet <see cref="Stream"/> with all supporting documents
		/// only if atleast one supporting document exists for this packet
		/// </summary>
		/// <param name="options">the options for generating a packet</param>
		/// <param name="agendaDocument">the agenda document</param>
		/// <param name="impersonationHelper">windows identity impersonation helper</param>
		/// <param name="convertToPdf">flag for if to convert the agenda document to pdf</param>
		/// <param name="pdfExceptions">the pdf exceptions</param>
		/// <param name="ex">out the exception</param>
		/// <returns>The packet document as a stream.</returns>
		public Stream GeneratePacketFile(GeneratePacketOptions options, Stream agendaDocument, WindowsIdentityImpersonationHelper impersonationHelper, bool convertToPdf, List<String> pdfExceptions, out Exception ex)
		{
			// This stays null when generation throws. The caller then sees a null result and must
			// inspect ex, because exceptions are captured rather than propagated.
			Stream packetDocument = null;
			ex = null;
			try
			{
				// Conversion and packet assembly both run under the impersonated identity. The
				// scope ends before the stream is returned, so later reads by the caller happen
				// under the original identity.
				using(impersonationHelper.Impersonate())
				{
					// A null agenda document skips conversion and is passed through, so the packet
					// is built from supporting documents alone.
					if(agendaDocument != null)
					{
						if(convertToPdf)
						{
							FileType pdfFileType = FileType.FromID(_session.DataSourceName, FileTypes.Doc);
							agendaDocument = ConverterFactory.GetConverter(pdfFileType.DisplayType, pdfFileType.FileTypeID)
								.ConvertTo(agendaDocument, TargetFileType.PDF, new ConversionProperties());
							// The converter's output is rewound so generatePacket reads it from
							// the first byte.
							agendaDocument.Seek(0, SeekOrigin.Begin);
						}
					}

					packetDocument = generatePacket(options, agendaDocument, pdfExceptions);

				}
			}
			catch(Exception e)
			{
				// Every failure, including impersonation and conversion errors, is reported only
				// through ex.
				ex = e;
			}
			return packetDocument;
		}

		/// <summary>
		/// Generates a packet <see cref="Document"/> with all supporting documents
		/// only if atleast one supporting document exists for this packet
		/// </summary>
		/// <param name="options">the options for generating a packet</param>
		/// <param name="agendaDocument">the agenda document</param>
		/// <param name="impersonationHelper">windows identity impersonation helper</param>
		/// <param name="convertToPdf">flag for if to convert the agenda document to pdf</param>
		/// <param name="pdfExceptions">the pdf exceptions</param>
		/// <param name="ex">out the exception</param>
		/// <returns>The packet document.</returns>
		public Document GeneratePacketDocument(GeneratePacketOptions options, Stream agendaDocument, WindowsIdentityImpersonationHelper impersonationHelper, bool convertToPdf, List<String> pdfExceptions, out Exception ex)
		{
			// This stays null both on failure and when options.DocumentTypeId is not positive. In
			// the second case the packet stream is built and then disposed in the finally block.
			Document packetDocument = null;
			Stream packetDocumentStream = null;
			ex = null;
			try
			{
				using(impersonationHelper.Impersonate())
				{
					// Conversion happens only when there is an agenda document and PDF output was
					// requested.
					if(agendaDocument != null & convertToPdf)
					{
						FileType pdfFileType = FileType.FromID(_session.DataSourceName, FileTypes.Doc);
						agendaDocument = ConverterFactory.GetConverter(pdfFileType.DisplayType, pdfFileType.FileTypeID)
							.ConvertTo(agendaDocument, TargetFileType.PDF, new ConversionProperties());
						// The converted stream is rewound before packet assembly reads it.
						agendaDocument.Seek(0, SeekOrigin.Begin);
					}

					packetDocumentStream = generatePacket(options, agendaDocument, pdfExceptions);
					if(options.DocumentTypeId > 0) // create document only if we have a document type id. allows option for no packet doc being created, only file/stream returned.
					{
						// The packet is archived with the "pdf" extension whatever the agenda's
						// input type was.
						packetDocument = archiveDocument(options.DocumentTypeId, packetDocumentStream, options.MeetingId, "pdf");
						// The stream was handed to archiving, so it is cleared here to keep the
						// finally block from disposing it.
						packetDocumentStream = null;

						//create meeting document
						MeetingDocument meetingDocument = new MeetingDocument();
						meetingDocument.DocumentId = packetDocument.ID;
						meetingDocument.MeetingId = options.MeetingId;

						// Packet types other than Agenda or Minutes leave DocGenType at its
						// default value.
						if(options.PacketTemplate.PacketType == (long)PacketTypes.Agenda)
							meetingDocument.DocGenType = (long)DocumentGenerationTypes.AgendaPacket;
						else if(options.PacketTemplate.PacketType == (long)PacketTypes.Minutes)
							meetingDocument.DocGenType = (long)DocumentGenerationTypes.MinutesPacket;

						var type = Repository.GetType(MeetingDocument.EntityName);
						var item = meetingDocument.BackingElement;
						// The MeetingDocument link row is saved only after the packet document
						// exists, because it needs packetDocument.ID.
						type.CreateItem(_session, item).Save();
					}
				}
			}
			catch(Exception e)
			{
				// The link save also runs inside this try. If it fails, the archived document
				// remains but the method returns null with ex set.
				ex = e;
			}
			finally
			{
				// This disposes the stream only when it was not handed to archiving, either
				// because no document type id was set or because an exception occurred first.
				if(packetDocumentStream != null)
					packetDocumentStream.Dispose();
			}
			return packetDocument;
		}

		/// <summary>
		/// Generates a <see cref="Document"/> from the agenda document, using xslt to generate openXml
		/// creates meetingdocument 
		/// </summary>
		/// <param name="meetingId">The meeting the document is for.</param>
		/// <param name="template">The template for the agenda.</param>
		/// <param name="convertToPdf">Whether or not to convert to PDF.</param>
		/// <returns>The archived document</returns>
		public Document GenerateAgendaDocumentXslt(long meetingId, MeetingDocumentTemplate template, bool convertToPdf)
		{
			// The out file type is discarded. ArchiveMeetingDocument is called with convertToPdf
			// false, so any PDF conversion must already have happened in the generator.
			var agendaDocument = GenerateAgendaDocumentXslt(meetingId, template, convertToPdf, out var convertedFileTypeId);

			return ArchiveMeetingDocument(agendaDocument, meetingId, template, false);
		}

		/// <summary>
		/// Converts the Doc stream to PDF
		/// </summary>
		/// <param name="stream">Stream</param>
		/// <returns>Stream</returns>
		public Stream ConvertToPdf(Stream stream)
		{
			var pdfFileType = FileType.FromID(_session.DataSourceName, FileTypes.Doc);
			var converter = ConverterFactory.GetConverter(pdfFileType.DisplayType, pdfFileType.FileTypeID);
			// The converted stream is returned without being rewound. Callers that read it
			// directly may need to seek to the start first.
			return converter.ConvertTo(stream, TargetFileType.PDF, new ConversionProperties());
		}

		/// <summary>
		/// Archives the stream as a meeting document, converting it to PDF if specified
		/// </summary>
		/// <param name="stream">Stream</param>
		/// <param name="meetingId">ID for the meeting this document is for.</param>
		/// <param name="template">For agenda, template, convert to pdf</param>
		/// <param name="convertToPdf">whether to convert to pdf</param>
		/// <returns>Document</returns>
		public Document ArchiveMeetingDocument(Stream stream, long meetingId, MeetingDocumentTemplate template, bool convertToPdf)
		{
			// This returns null when template.DocumentTypeId is not positive. In that case the
			// input stream is disposed and nothing is archived.
			Document meetingDocumentPacket = null;
			try
			{
				//convert to pdf if specified
				if(convertToPdf)
				{
					var pdfFileType = FileType.FromID(_session.DataSourceName, FileTypes.Doc);
					var converter = ConverterFactory.GetConverter(pdfFileType.DisplayType, pdfFileType.FileTypeID);
					// The input stream is replaced by the converter's output. From here the
					// finally block disposes only the converted stream, not the original.
					stream = converter.ConvertTo(stream, TargetFileType.PDF, new ConversionProperties());
				}

				// The recorded file type follows the actual content: Pdf after conversion,
				// otherwise the type derived from the template.
				long convertedFileTypeId = convertToPdf ? (long)FileTypes.Pdf : (long)getFileTypeId(template);

				if(template.DocumentTypeId > 0) // create document only if we have a document type id. allows option for no document being created, only file/stream returned.
				{
					meetingDocumentPacket = ArchiveDocument(template.DocumentTypeId, stream, meetingId, convertedFileTypeId);
					// This is cleared after handing the stream to ArchiveDocument so the finally
					// block does not dispose it.
					stream = null;

					MeetingDocument meetingDocument = new MeetingDocument();
					meetingDocument.DocumentId = meetingDocumentPacket.ID;
					meetingDocument.MeetingId = meetingId;
					// The link row takes its generation type from the template, so one archive
					// path serves every meeting document kind.
					meetingDocument.DocGenType = template.DocGenType;

					var type = Repository.GetType(MeetingDocument.EntityName);
					var item = meetingDocument.BackingElement;
					type.CreateItem(_session, item).Save();
				}
			}
			finally
			{
				if(stream != null)
					stream.Dispose();
			}
			// On exception nothing is caught here. The stream is still disposed when it was never
			// handed off, and the exception propagates.
			return meetingDocumentPacket;
		}

		/// <summary>
		/// Archives the stream as a minutes document, converting it to PDF if specified
		/// </summary>
		/// <param name="stream">Stream</param>
		/// <param name="meetingId">ID for the meeting this document is for.</param>
		/// <param name="template">For agenda, template, convet to pdf</param>
		/// <param name="convertToPdf">whether to convert to pdf</param>
		/// <returns>Document</returns>
		public Document ArchiveMinutesDocument(Stream stream, long meetingId, MinutesDocumentTemplate template, bool convertToPdf)
		{
			// This mirrors ArchiveMeetingDocument for minutes templates. It returns null, and
			// disposes the stream, when DocumentTypeID is not positive.
			Document minutesDocument = null;
			try
			{
				//convert to pdf if specified
				if(convertToPdf)
				{
					var pdfFileType = FileType.FromID(_session.DataSourceName, FileTypes.Doc);
					var converter = ConverterFactory.GetConverter(pdfFileType.DisplayType, pdfFileType.FileTypeID);
					stream = converter.ConvertTo(stream, TargetFileType.PDF, new ConversionProperties());
				}

				// Pdf is recorded after conversion, otherwise the type derived from the minutes
				// template.
				long convertedFileTypeId = convertToPdf ? (long)FileTypes.Pdf : (long)getMinutesFileTypeId(template);

				if(template.DocumentTypeID > 0) // create document only if we have a document type id. allows option for no document being created, only file/stream returned.
				{
					minutesDocument = ArchiveDocument(template.DocumentTypeID, stream, meetingId, convertedFileTypeId);
					// Ownership of the stream passed to ArchiveDocument, so the finally block must
					// skip it.
					stream = null;

					MeetingDocument meetingDocument = new MeetingDocument();
					meetingDocument.DocumentId = minutesDocument.ID;
					meetingDocument.MeetingId = meetingId;
					// The minutes template's Type is stored as the generation type of the link
					// row.
					meetingDocument.DocGenType = template.Type;

					var type = Repository.GetType(MeetingDocument.EntityName);
					var item = meetingDocument.BackingElement;
					type.CreateItem(_session, item).Save();
				}
			}
			finally
			{
				if(stream != null)
					stream.Dispose();
			}
			return minutesDocument;
		}

		#region Supporting Document Management

		/// <summary>
		/// Generates an agenda item packet and saves it to Unity backing the Agenda Packet Section. 
		/// </summary>
		/// <param name="agendaItemId">agenda item to generate the packet for</param>
		/// <param name="template">AgendaItemPacket template object</param>
		/// <param name="sectionId">the id of the section the document is for</param>
		/// <param name="meetingId">the id of the meeting this section is for</param>
		/// <param name="pdfExceptions"> collection of pdf exception ignore names</param>
		/// <returns>Document</returns>
		public Document GenerateAgendaItemPacketDocument(long agendaItemId, AgendaItemPacketTemplate template, long sectionId, long meetingId, List<String> pdfExceptions)
		{
			AgendaItem agendaItem;
			Stream packetStream = null;
			Document agendaItemPacket = null;

			try
			{
				// When the agenda item is missing, the generator returns null for both outputs,
				// and this method returns null before any archiving.
				packetStream = GenerateAgendaItemPacket(agendaItemId, template, sectionId, meetingId, pdfExceptions, out agendaItem);
				if(agendaItem == null)
					return null;

				// An empty stream means there were no supporting documents or none could be added.
				// In that case nothing is archived and null is returned.
				if(packetStream.Length > 0)
				{
					// Closed-session items are archived under a separate document type from open
					// items.
					long documentTypeId = agendaItem.IsClosedSession ? template.ClosedDocumentTypeID : template.DocumentTypeID;

					// A positive id means the item already has a packet. That packet is either
					// revised in place or replaced.
					long packetDocumentId = getPacketIdForAgendaItem(agendaItemId);
					if(packetDocumentId > 0)
					{
						var storageProvider = new StorageProvider(_session);

						var existingAgendaItemPacket = Document.FromID(_session, packetDocumentId);
						// A new revision is added only when the existing document's type allows
						// revisions and matches the type now required. Otherwise a new revision
						// could land under the wrong type, such as a closed item keeping an
						// open-session type.
						if(existingAgendaItemPacket.DocumentType.Options.Revisable && existingAgendaItemPacket.DocumentType.ID == documentTypeId)
						{
							//we can use existing Document object to archive the file.
							archiveRevision(existingAgendaItemPacket, packetStream, template.FileTypeID);
							// The stream was handed to the revision archive, so the finally block
							// must not dispose it.
							packetStream = null;
							agendaItemPacket = existingAgendaItemPacket;
						}
						else
						{
							//delete the existing packet document.
							storageProvider.DeleteDocument(existingAgendaItemPacket);
							//create new packet document.
							agendaItemPacket = ArchiveDocument(documentTypeId, packetStream, meetingId, template.FileTypeID, agendaItem.ID);
							packetStream = null;
						}
					}
					else
					{
						//create new packet document.
						agendaItemPacket = ArchiveDocument(documentTypeId, packetStream, meetingId, template.FileTypeID, agendaItem.ID);
						packetStream = null;
					}
				}
			}
			finally
			{
				if(packetStream != null)
					packetStream.Dispose();
			}
			// This is null when the stream was empty or the item was not found.
			return agendaItemPacket;
		}

		/// <summary>
		/// Generates an agenda item packet as a stream.
		/// </summary>
		/// <param name="agendaItemId">agenda item to generate the packet for</param>
		/// <param name="template">AgendaItemPacket template object</param>
		/// <param name="sectionId">the id of the section the document is for</param>
		/// <param name="meetingId">the id of the meeting this section is for</param>
		/// <param name="pdfExceptions"> collection of pdf exception ignore names</param>
		/// <param name="agendaItem">the returned agenda item</param>
		public Stream GenerateAgendaItemPacket(long agendaItemId, AgendaItemPacketTemplate template, long sectionId, long meetingId, List<String> pdfExceptions, out AgendaItem agendaItem)
		{
			agendaItem = ObData.GetAgendaItem(agendaItemId);
			// A missing item returns a null stream, not an empty one. Callers must check
			// agendaItem or the stream for null before using Length.
			if(agendaItem == null)
				return null;

			AgendaSection section = ObData.GetAgendaSection(sectionId);
			Meeting meeting = ObData.GetMeeting(meetingId);
			SupportingDocumentList supportingDocuments = SupportingDocumentList.GetForAtendaItem(_session, agendaItemId);
			// This is the default result: an empty stream, returned when the item has no
			// supporting documents or when adding them reports failure.
			Stream packetStream = new MemoryStream();

			if(supportingDocuments.Count > 0)
			{
				// The PDF library handle is held only while the packet is assembled and saved.
				using(PDFLibrary.GetPDFLibrary())
				{
					// OwnStreams makes the packet responsible for the source streams it is given.
					var packet = new Packet(Packet.PacketFlags.OwnStreams);

					if(AddSupportingDocumentsToAgendaItemPacket(agendaItem, section, meeting, supportingDocuments, packet, template.SelectedTextOverlays, pdfExceptions))
					{
						// Deferred overlays are applied after all documents are added and before
						// saving, so overlays that depend on the final page set are correct.
						packet.ApplyDeferredTextOverlays(pdfExceptions);
						// The temp file is deleted when the returned stream is closed. The
						// caller's disposal therefore also removes the file.
						packetStream = new FileStream(TempFileStorage.GetFullTempFileName(ExtensionString.pdf), FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.DeleteOnClose);
						// The packet is saved into the temp stream. That stream is returned at its
						// current position, not rewound here.
						packet.Save(packetStream);
						packet.Close();
					}
				}
			}
			return packetStream;
		}

		/// <summary>
		/// Generates form attachment document (e.g. unity supporting document) and attaches the document to agenda item
		/// </summary>
		/// <param name="agendaItemId">Id of the agenda item to attach supporting document to</param>
		/// <param name="supportingDocumentTypeId">If of supporting document type existing loaded in the system</param>
		/// <param name="asFirstAttachment">Whether the document should be first attachment</param>
		/// <returns>the document id for the new document. returns 0 if document could not be created.</returns>
		public long GenerateAndAttachSupportingDocument(long agendaItemId, long supportingDocumentTypeId, bool asFirstAttachment)
		{
			// This stays 0 when the attach step produced no document or threw. Failures after
			// generation are logged only, never thrown.
			long documentId = 0;

			AgendaItem agendaItem = ObData.GetAgendaItemWithMeetingID(agendaItemId);
			if(agendaItem == null)
				throw new InvalidOperationException("Agenda Item not found. Id: " + agendaItemId);

			AgendaItemType agendaItemType = ObData.GetAgendaItemType(agendaItem.AgendaItemTypeID);
			if(agendaItemType == null)
				throw new InvalidOperationException("Agenda Item Type not found. Id: " + agendaItem.AgendaItemTypeID);

			SupportingDocumentType documentType = GetSupportingDocumentType(supportingDocumentTypeId);
			if(documentType == null)
				throw new InvalidOperationException("Supporting Document Type not found. Id: " + supportingDocumentTypeId);

			//make sure the document type is allowed by the item type
			if(!AgendaItemType.DoesTypeUseSupportingDocumentType(_session, agendaItemType.ID, supportingDocumentTypeId))
				throw new InvalidOperationException("Agenda Item Type does not support Supporting Document Type. Agenda Item Type: " + agendaItemType.AgendaItemTypeName + "  Supporting Document Type: " + documentType.Name);

			//ensure the document type is valid for generation
			if(!documentType.IsValidForDocumentCreation(out string errorMessage))
				throw new InvalidConfigurationException(errorMessage);

			WriteTraceMessage(
				"Supporting document generation started. \n" +
				"Document Type: " + documentType.Name + " \n" +
				" Item Id: " + agendaItemId + " ", LogLevel.Information);

			FileTypes fileType = FileTypes.Unknown;
			var supportingDocGeneration = new SupportingDocumentGeneration(_session);
			// Generation runs outside the try, so an exception thrown while generating propagates.
			// Only attachment failures are swallowed.
			Stream stream = supportingDocGeneration.GenerateDocument(agendaItem, documentType, out fileType);
			try
			{
				documentId = AttachSupportingDocumentToForm(agendaItem, documentType, stream, fileType, asFirstAttachment);

				if(documentId > 0)
					WriteTraceMessage($"Supporting Document {documentId} was successfully generated and attached to item.", LogLevel.Information);
				else
					WriteTraceMessage($"Generation of supporting document failed.", LogLevel.Information);
			}
			catch(Exception ex)
			{
				// The exception is logged and discarded, and the method returns whatever
				// documentId held, normally 0.
				WriteTraceMessage("Generation of supporting document failed: " + ex.Message, LogLevel.Information);
			}

			return documentId;
		}

		/// <summary>
		/// Sets the flags of an agenda item supporting doc
		/// </summary>
		/// <param name="agendaItemId">id of the agenda item</param>
		/// <param name="itemNum">number of the supporting doc</param>
		/// <param name="flags">flags representing the on/off state for the supporting doc</param>
		public void SetSupportingDocumentFlags(long agendaItemId, long itemNum, long flags)
		{
			ObData.SetFlagsForAgendaItemSupportingDocument(agendaItemId, itemNum, flags);
		}

		/// <summary>
		/// Marks an already created document as a supporting doc and then attaches it to the correct 
		/// Unity attachment locaiton
		/// </summary>
		/// <param name="agendaItemId">Id of the agenda item to attach supporting document to</param>
		/// <param name="supportingDocumentTypeId">If of supporting document type existing loaded in the system</param>
		/// <param name="document">Document to attach as supporting document</param>
		/// <param name="asFirstAttachment">Whether the document should be first attachment or maintain sequence order on Unity form</param>
		public void AttachSupportingDocument(long agendaItemId, long supportingDocumentTypeId, Document document, bool asFirstAttachment)
		{
			AgendaItem agendaItem = ObData.GetAgendaItemWithMeetingID(agendaItemId);
			if(agendaItem == null)
				throw new InvalidOperationException("Agenda Item not found. Id: " + agendaItemId);

			AgendaItemType agendaItemType = ObData.GetAgendaItemType(agendaItem.AgendaItemTypeID);
			if(agendaItemType == null)
				throw new InvalidOperationException("Agenda Item Type not found. Id: " + agendaItem.AgendaItemTypeID);

			SupportingDocumentType documentType = GetSupportingDocumentType(supportingDocumentTypeId);
			if(documentType == null)
				throw new InvalidOperationException("Supporting Document Type not found. Id: " + supportingDocumentTypeId);

			//make sure the document type is allowed by the item type
			if(!AgendaItemType.DoesTypeUseSupportingDocumentType(_session, agendaItemType.ID, supportingDocumentTypeId))
				throw new InvalidOperationException("Agenda Item Type does not support Supporting Document Type. Agenda Item Type: " + agendaItemType.AgendaItemTypeName + "  Supporting Document Type: " + documentType.Name);

			try
			{
				if(AttachSupportingDocumentToForm(agendaItem, documentType, document, asFirstAttachment))
					WriteTraceMessage($"Supporting Document {document.ID} was successfully attached to item.", LogLevel.Information);
				else
					WriteTraceMessage($"Document {document.ID} failed to attach to item.", LogLevel.Information);
			}
			catch(Exception ex)
			{
				WriteTraceMessage("Attaching supporting document failed: " + ex.Message, LogLevel.Information);
				// Unlike GenerateAndAttachSupportingDocument, attachment failures here are logged
				// and then rethrown.
				throw;
			}
		}

		/// <summary>
		/// This skips the supporting document type lookup and the check that the item type allows
		/// it. The attachment location is resolved from the document's own type instead.
		/// </summary>
		public void AttachSupportingDocumentForCreateOrUpdateUnityAgendaItem(long agendaItemId, Document document, bool asFirstAttachment)
		{
			AgendaItem agendaItem = ObData.GetAgendaItemWithMeetingID(agendaItemId);
			if(agendaItem == null)
				throw new InvalidOperationException("Agenda Item not found. Id: " + agendaItemId);

			AgendaItemType agendaItemType = ObData.GetAgendaItemType(agendaItem.AgendaItemTypeID);
			if(agendaItemType == null)
				throw new InvalidOperationException("Agenda Item Type not found. Id: " + agendaItem.AgendaItemTypeID);

			try
			{
				// A result of 0 means the item is not form-backed, the document is missing or
				// unsaved, or no matching form location was found.
				if(AttachSupportingDocumentToFormWithoutSupportingDocumentType(agendaItem, document, asFirstAttachment) > 0)
					WriteTraceMessage($"Supporting Document {document.ID} was successfully attached to item.", LogLevel.Information);
				else
					WriteTraceMessage($"Document {document.ID} failed to attach to item.", LogLevel.Information);
			}
			catch(Exception ex)
			{
				WriteTraceMessage("Attaching supporting document failed: " + ex.Message, LogLevel.Information);
				throw;
			}
		}
		#endregion Supporting Document Management

		/// <summary>
		/// Attaches a supporting document stream to the agenda item and
		/// sets default values for the item if it is the first supporting doc
		/// </summary>
		/// <param name="agendaItem">Agenda Item that the new supp doc was added to</param>
		/// <param name="supportingDocType">Supporting Document type of new supp doc that was added</param>
		/// <param name="stream">Document as a stream</param>
		/// <param name="fileType">File Type of the document</param>
		/// <param name="asFirstAttachment">Whether we should attach as first attachment</param>
		public long AttachSupportingDocumentToForm(AgendaItem agendaItem, SupportingDocumentType supportingDocType, Stream stream, FileTypes fileType, bool asFirstAttachment)
		{
			long documentId = 0;
			// If the newly added SuppDoc is backed by a Unity form, then we need to attach it to the proper form attachment location for Save-On-Archive.
			if(agendaItem.IsBackedByUnityForm)
			{
				AgendaUnityFormsModule.ItemAttachmentLocation unityFormInfo;
				//Get the form attachment location details for this Supporting Doc Type that is linked to the attachment locations for this agenda item type. 
				if(AgendaUnityFormsModule.TryGetFormAttachmentLocation(agendaItem, supportingDocType, asFirstAttachment, out unityFormInfo))
				{
					// The location's keyword values are passed so the archived document carries
					// the form's attachment keywords.
					Document supportingDocument = ArchiveDocumentForItem(agendaItem,
						supportingDocType.DocumentType, 
						stream, 
						fileType, 
						unityFormInfo.KeywordTypeValueList);
					if(supportingDocument != null && supportingDocument.ID > 0)
					{
						// The item-level link is added before the form attachment. If the form
						// attachment throws, the item link already exists.
						AddSupportingDocumentToAgendaItem(agendaItem, supportingDocument.ID, asFirstAttachment);

						AddSupportingDocumentToUnityFormAttachmentLocation(asFirstAttachment, agendaItem, unityFormInfo, supportingDocument);

						documentId = supportingDocument.ID;
					}
				}
			}
			// Else, this is a classic item packet workflow, and we need to attach to the classic attachment location (itemsuppdocnum) on the agenda item itself.
			else
			{
				Document supportingDocument = ArchiveDocumentForItem(agendaItem, 
					supportingDocType.DocumentType, 
					stream, 
					fileType, 
					null);
				if(supportingDocument != null && supportingDocument.ID > 0)
				{
					AddSupportingDocumentToAgendaItem(agendaItem, supportingDocument.ID, asFirstAttachment);
					documentId = supportingDocument.ID;
				}
			}
			return documentId;
		}

		/// <summary>
		/// Attaches a supporting document to Unity item for Create Or Update Unity Agenda Item and
		/// generates the sequence for the document id if attach as first
		/// </summary>
		/// <returns>0 if the document is not attached to Agenda Item. document id if the document is attached to the Agenda Item (Unity form)</returns>
		public long AttachSupportingDocumentToFormWithoutSupportingDocumentType(AgendaItem agendaItem, Document document, bool asFirstAttachment)
		{
			long documentId = 0;
			// This returns 0 for items not backed by a form. It never falls back to the non-form
			// path the way AttachSupportingDocumentToForm does.
			if(agendaItem.IsBackedByUnityForm && document != null && document.ID > 0)
			{
				var documentTypeId = document.DocumentTypeID;
				var documentTypeName = DocumentType.FromID(_session, documentTypeId).NameLocalized;

				AgendaUnityFormsModule.ItemAttachmentLocation unityFormInfo;
				if(AgendaUnityFormsModule.TryGetFormAttachmentLocationForCreateOrUpdateAction(
					agendaItem,
					documentTypeId,
					documentTypeName,
					asFirstAttachment,
					out unityFormInfo))
				{

					// The item link and the form attachment are added in the same order as in
					// AttachSupportingDocumentToForm.
					AddSupportingDocumentToAgendaItem(agendaItem, document.ID, asFirstAttachment);

					AddSupportingDocumentToUnityFormAttachmentLocation(asFirstAttachment, agendaItem, unityFormInfo, document);

					documentId = document.ID;
				}
			}
			return documentId;
		}

		/// <summary>
		/// Adds a new supp doc to the agenda item
		/// </summary>
		/// <param name="agendaItem">Agenda Item that the new supp doc was added to</param>
		/// <param name="supportingDocType">Supporting Document type of new supp doc that was added</param>
		/// <param name="document">Document object of the new supp doc</param>
		/// <param name="asFirstAttachment">Whether we should attach as first attachment</param>
		public bool AttachSupportingDocumentToForm(AgendaItem agendaItem, SupportingDocumentType supportingDocType, Document document, bool asFirstAttachment)
		{
			bool success = false;
			// If the newly added SuppDoc is backed by a Unity form, then we need to attach it to the proper form attachment location for Save-On-Archive.
			if(agendaItem.IsBackedByUnityForm)
			{
				AgendaUnityFormsModule.ItemAttachmentLocation unityFormInfo;
				//Get the form attachment location details for this Supporting Doc Type that is linked to the attachment locations for this agenda item type.
				if(AgendaUnityFormsModule.TryGetFormAttachmentLocation(agendaItem, supportingDocType, asFirstAttachment, out unityFormInfo) &&
					(document != null && document.ID > 0))
				{
					AddSupportingDocumentToAgendaItem(agendaItem, document.ID, asFirstAttachment);

					AddSupportingDocumentToUnityFormAttachmentLocation(asFirstAttachment, agendaItem, unityFormInfo, document);

					success = true;
				}
			}
			// Else, this is a classic item packet workflow, and we need to attach to the classic attachment location (itemsuppdocnum) on the agenda item itself.
			else
			{
				if(document != null && document.ID > 0)
				{
					AddSupportingDocumentToAgendaItem(agendaItem, document.ID, asFirstAttachment);
					success = true;
				}
			}
			return success;
		}

		/// <summary>
		/// Adds a supporting document to the appropriate unity item attachment location
		/// </summary>
		/// <param name="asFirstAttachment">Whether the document is attached as first attachment</param>
		/// <param name="agendaItem">Agenda Item the document is attached to</param>
		/// <param name="location">the unity form attachment location</param>
		/// <param name="document">the document to attach</param>
		private void AddSupportingDocumentToUnityFormAttachmentLocation(bool asFirstAttachment, AgendaItem agendaItem, AgendaUnityFormsModule.ItemAttachmentLocation location, Document document)
		{
			// Attaching first bumps the sequence of the existing attachments at this location
			// before the new one is added with the location's sequence number. This keeps the new
			// document ahead of the others.
			if(asFirstAttachment)
				ObData.IncrementSequenceForUnityFormAttachmentItemSupportingDocuments(location.AttachedDocTypeNum);

			WriteTraceMessage("Attaching supporting document to " + location.AttachedDocTypeName + " location of agenda item form. " +
				$"\nDocument Id: {document.ID}     Sequence number: {location.SequenceNumber}    item id: {agendaItem.ID}", LogLevel.Information);

			AgendaUnityFormsModule.AddAttachment(location.AttachedDocTypeNum, agendaItem.UnityFormDocumentId,
				document.ID, location.SequenceNumber);
		}

		/// <summary>
		/// Gets the data stream of the document from the server
		/// </summary>
		/// <param name="document">The document to retrieve</param>
		/// <param name="convertToPDF">Whether or not to convert the document to PDF</param>
		/// <param name="rendition">Out param of the resulting rendition information</param>
		/// <returns>Stream with the document's data.</returns>
		public Stream GetDocumentStream(Document document, bool convertToPDF, out Rendition rendition)
		{
			var provider = new DocumentDataProvider(_session);

			PageData page;
			// Print and copy privilege checks are overridden only while the latest revision's
			// default rendition is fetched, so reading original content does not depend on the
			// user holding those privileges.
			using(_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.PrintPages, DocumentPrivilege.CopyPages }))
			{
				page = provider.GetDocument(document.DefaultRenditionOfLatestRevision, ContentType.Original);
				rendition = document.DefaultRenditionOfLatestRevision;
			}

			var stream = page.Stream;
			// Only renditions of file type Doc are converted. Other types are returned unchanged
			// even when PDF was requested.
			if(convertToPDF && rendition.FileType.FileTypeID == FileTypes.Doc)
			{
				stream = ConvertToPdf(stream);
				// The converted stream is rewound before it is returned. The unconverted stream's
				// position is left as the provider set it.
				stream.Seek(0, SeekOrigin.Begin);
			}

			return stream;
		}

		/// <summary>
		/// Gets the data stream of the document from the server
		/// </summary>
		/// <param name="documentId">The document id to retrieve</param>
		/// <param name="fileTypeID">out param of the document file type id that is contained in this stream</param>
		/// <returns>Stream with the document's data.</returns>
		public Stream GetDocumentStream(long documentId, out long fileTypeID)
		{
			Document document = Document.FromID(_session, documentId);

			Rendition rendition = null;
			Stream documentStream = GetDocumentStream(document, false, out rendition);
			// This reports the rendition's file type. No conversion is done on this path, so it
			// matches the returned bytes.
			fileTypeID = rendition.FileTypeID;

			return documentStream;
		}

		/// <summary>
		/// Gets the default form of the specified document
		/// </summary>
		/// <param name="document">The document to get the default name for</param>
		/// <returns>The default name for the specified document</returns>
		public string GetDefaultFileNameForDocument(Document document)
		{
			return ComposeFileName(document.Name);
		}

		public ElementList GetPdfFontTypeList()
		{
			// The font list is built once and cached on AmUtility. Every later call returns the
			// same cached ElementList, so callers must not modify it.
			if(AmUtility.PdfFontList == null)
			{
				var fontTypes = new List<string>();

				PDFUtility.EnumerateAvailableFonts(fontTypes);
				//get list of fonts
				List<string> fonts = fontTypes.OrderBy(x => x).ToList();
				ElementList fontList = new ElementList("FontTypeList");
				foreach(string f in fonts)
				{
					Element font = new Element("FontType");
					font.Properties.Add("Name", f);
					fontList.Add(font);
				}
				AmUtility.PdfFontList = fontList;
			}
			return AmUtility.PdfFontList;
		}

		public ElementList GetLargeIcons()
		{
			var largeIconImages = IconInfo.GetLargeImages(_session.DataSourceName);
			ElementList list = new ElementList("LargeIcons");
			foreach(IconInfo avInfo in largeIconImages)
			{
				Element c = new Element("IconInfo");
				c.Properties.Add("Id", avInfo.ID);
				c.Properties.Add("Name", avInfo.Name);
				list.Add(c);
			}
			return list;
		}

		public ElementList GetSmallIcons()
		{
			var smallIconImages = IconInfo.GetSmallImages(_session.DataSourceName);
			ElementList list = new ElementList("SmallIcons");
			// A leading entry with Id 0 and the localized "none" text lets callers choose no small
			// icon.
			Element c = new Element("InconInfo");
				c.Properties.Add("Id", 0);
				c.Properties.Add("Name", Meldanix.Localization.Strings.GetString("STR_COMBONONE"));
				list.Add(c);
			foreach(IconInfo avInfo in smallIconImages)
			{
				Element d = new Element("IconInfo");
				d.Properties.Add("Id", avInfo.ID);
				d.Properties.Add("Name", avInfo.Name);
				list.Add(d);
			}
			return list;
		}

		public ElementList GetMeetingAttendees(long meetingId)
		{
			// A meetingTypeId of 0 is passed, and the query below filters only on the meeting id.
			var attendees = GetMeetingMembers(meetingId, 0);
			return attendees.BackingElementList;
		}

		/// <summary>
		/// Gets meeting member by role id
		/// </summary>
		/// <param name="meetingId">The meeting IID</param>
		/// <param name="meetingTypeId">optional meeting type ID</param>
		/// <returns>LinkMeetingToMembers</returns>
		public LinkMeetingToMemberCollection GetMeetingMembers(long meetingId, long meetingTypeId)
		{
			// The member name, title and role columns come from joined members and roles, one row
			// per meeting-member link.
			var query = CreateUnNamedQuery("ammeetingxmember");
			query.AddColumn("ammembernum.firstname");
			query.AddColumn("ammembernum.middlename");
			query.AddColumn("ammembernum.lastname");
			query.AddColumn("amrolenum.amrolename");
			query.AddColumn("amrolenum.flags");
			query.AddColumn("ammembernum.membertitle");
			query.AddConstraint("ammeetingnum", meetingId);

			return new LinkMeetingToMemberCollection(query.Execute().ToElementList());
		}

		public ElementList GetMotionVotes(long motionID)
		{
			var motionXVoteType = Repository.GetType("amvote");
			var query = Repository.CreateQuery(_session, motionXVoteType);
			query.AddColumn("ammembernum.firstname");
			query.AddColumn("ammembernum.lastname");
			query.AddColumn("ammembernum");
			query.AddColumn("amvotechoice");
			query.AddColumn("flags");
			query.AddColumn("amvotetypenum.amvotechoice");
			query.AddColumn("amvotetypenum");
			query.AddColumn("amvotetypenum.amvotetypename");
			query.AddConstraint("motionnum", motionID);
			// Votes are ordered by member first name only. Members who share a first name come
			// back in no guaranteed order.
			query.AddSort("ammembernum.firstname");
			return query.Execute().ToElementList();
		}

		#endregion
	}

	#endregion
}
