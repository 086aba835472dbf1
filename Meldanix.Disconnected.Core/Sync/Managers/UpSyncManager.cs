/*
 * Sends locally recorded changes to the server as requests and then clears them from the local
 * store. Upload gathers the update events for the current field application, plus events from
 * other field applications on documents that this one has reference records for. PruneMessages
 * then drops events made redundant by others, and the rest are queued. ProcessUpdates lets a
 * PreviewUploadChanges subscriber cancel the run. ProcessNextUpdateEvent dispatches each queued
 * event to a handler, and each handler builds one or more requests through SyncUtility and writes
 * server-assigned ids, versions and keywords back into OnBaseDataContext.Current. Once the loop
 * completes, every gathered event is deleted, including the pruned ones. PreSyncUpload is a
 * separate step that flushes all folio-removal events ahead of the main upload.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Meldanix.Common.Disconnected.Sync;
using Meldanix.Common.Forms;
using Meldanix.Disconnected.Core.Briefcase;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Signature;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Disconnected.Core.UnityForms;
using Meldanix.Localization;
using Meldanix.Public;
using Meldanix.Public.Generic;
using Meldanix.Services.Client;
using Meldanix.Types;

namespace Meldanix.Disconnected.Core.Sync.Managers
{
	/// <summary>
	/// Holds the state of a single upload run in its fields; Upload fills _completeEventList,
	/// _events and _eventInitialCount before any event is processed.
	/// </summary>
	internal class UpSyncManager : BaseSyncManager
	{
		/// <summary>
		/// Raised once per Upload, before any request is sent, with the pruned queue; a handler
		/// that sets Cancel stops all processing and leaves the stored events in place.
		/// </summary>
		public event EventHandler<PreviewUploadChangesEventArgs> PreviewUploadChanges;

		/// <summary>
		/// The connection is used for every request, and the id selects which stored update events
		/// Upload picks up.
		/// </summary>
		public UpSyncManager(ServiceConnection sc, long fieldApplicationID)
		{
			_serviceConnection = sc;
			_fieldApplicationID = fieldApplicationID;
		}

		/// <summary>
		/// Returns true when a PreviewUploadChanges handler cancelled the run, in which case no
		/// requests are sent and no events are deleted.
		/// </summary>
		public bool Upload()
		{
			// Both queries are materialised with ToList so that the concatenation and the pruning
			// work on fixed in-memory lists rather than re-querying the data context.
			IEnumerable<UpdateEvent> events = OnBaseDataContext.Current.UpdateEvents.Where(ue => ue.FieldApplicationID == _fieldApplicationID).ToList<UpdateEvent>();
			// Picks up events recorded under other field applications, of any event type, whose
			// DocumentId matches the LocalItemNum of a reference record belonging to this field
			// application.
			IEnumerable<UpdateEvent> notesForDocumentsNotViewedInCurrentFieldApp = (from ue in OnBaseDataContext.Current.UpdateEvents
			from rr in OnBaseDataContext.Current.ReferenceRecords
			where rr.FieldAppID == _fieldApplicationID
			where rr.LocalItemNum == ue.DocumentId
			where ue.FieldApplicationID != _fieldApplicationID
			select ue).ToList<UpdateEvent>();
			// Kept unpruned so that ProcessNextUpdateEvent can delete redundant events together
			// with the ones it actually sends.
			_completeEventList = Enumerable.Concat<UpdateEvent>(events, notesForDocumentsNotViewedInCurrentFieldApp);
			// PruneMessages is a lazy iterator; building the queue runs it once, and its seen-sets
			// start empty for that pass.
			_events = EnumerableUtils.ToQueue<UpdateEvent>(PruneMessages(_completeEventList));
			_eventInitialCount = (long)_events.Count;
			ProcessUpdates();
			return _cancelled;
		}

		internal void PreSyncUpload()
		{
			// Takes RemoveDocumentFromFolio events from every field application, sends each to the
			// server, then deletes them and submits.
			IEnumerable<UpdateEvent> deleteListRemoveMessages = OnBaseDataContext.Current.UpdateEvents.Where(ue => ue.EventType == UpdateEventType.RemoveDocumentFromFolio).ToList<UpdateEvent>();
			EnumerableUtils.Action<UpdateEvent>(deleteListRemoveMessages, new Action<UpdateEvent>(RemoveDocumentFromFolio));
			OnBaseDataContext.Current.DeleteAll<UpdateEvent>(deleteListRemoveMessages);
			OnBaseDataContext.Current.SubmitChanges();
		}

		private void ProcessUpdates()
		{
			// Without a subscriber the run is never cancelled.
			if (PreviewUploadChanges != null)
			{
				PreviewUploadChangesEventArgs preViewEvtArgs = new PreviewUploadChangesEventArgs(_events);
				PreviewUploadChanges(this, preViewEvtArgs);
				if (preViewEvtArgs.Cancel)
				{
					_cancelled = true;
				}
			}
			if (!_cancelled)
			{
				ProcessNextUpdateEvent();
			}
		}

		/// <summary>
		/// Walks the events in Id order and yields only those worth sending. The two hash sets are
		/// shared across the whole pass, so the first event (lowest Id) that claims a note or page
		/// key wins and later events with the same key are dropped. Any event type not listed makes
		/// the whole pass throw NotImplementedException.
		/// </summary>
		private IEnumerable<UpdateEvent> PruneMessages(IEnumerable<UpdateEvent> events)
		{
			HashSet<long> alreadySeenNotes = new HashSet<long>();
			HashSet<long> alreadySeenPages = new HashSet<long>();
			foreach (UpdateEvent currentEvent in events.OrderBy((UpdateEvent x) => x.Id).Distinct<UpdateEvent>())
			{
				// When this manager was created with field application id -1, events stored under
				// field application 4 are skipped entirely.
				if (_fieldApplicationID == -1L && currentEvent.FieldApplicationID == 4L)
				{
					continue;
				}
				switch (currentEvent.EventType)
				{
				case UpdateEventType.AddedNewNoteToDocument:
				case UpdateEventType.ModifiedNoteOnDocument:
				case UpdateEventType.RemovedNoteFromDocument:
					// Note events are replaced by whatever PruneNoteMessages chooses for that
					// note, which may be nothing or a different event of the same note.
					foreach (UpdateEvent u in PruneNoteMessages(events, currentEvent, alreadySeenNotes))
					{
						yield return u;
					}
					break;
				case UpdateEventType.AddedDocument:
				case UpdateEventType.DeletedDocument:
					yield return currentEvent;
					break;
				case UpdateEventType.AddedDocumentPage:
				case UpdateEventType.ModifiedDocumentPage:
				case UpdateEventType.ModifiedDocument:
					// Page and document-modification events survive only when
					// IsValidDocumentPageMessage accepts them; it also marks keys so that
					// duplicates are rejected later.
					if (IsValidDocumentPageMessage(events, currentEvent, alreadySeenPages))
					{
						yield return currentEvent;
					}
					break;
				case UpdateEventType.AddDocumentToFolio:
				case UpdateEventType.RemoveDocumentFromFolio:
					yield return currentEvent;
					break;
				case UpdateEventType.PrintedDocument:
					yield return currentEvent;
					break;
				default:
					throw new NotImplementedException("Unexpected update event type.");
				}
			}
		}

		/// <summary>
		/// Decides whether a page-level or document-level modification still needs sending, marking
		/// keys in alreadySeenPages so that covered events are rejected when the loop reaches them.
		/// A key is DocumentId XOR (page value × 29). For example, DocumentId 10 and NewValue "3"
		/// give 3×29 = 87 and 10 XOR 87 = 93. A null NewValue on ModifiedDocumentPage is treated as
		/// a change to the whole document.
		/// </summary>
		private bool IsValidDocumentPageMessage(IEnumerable<UpdateEvent> events, UpdateEvent currentEvent, HashSet<long> alreadySeenPages)
		{
			long newValue = string.IsNullOrEmpty(currentEvent.NewValue) ? 0L : Convert.ToInt64(currentEvent.NewValue);
			long pageId = currentEvent.DocumentId ^ newValue * 29L;
			if (alreadySeenPages.Contains(pageId))
			{
				return false;
			}
			if (currentEvent.EventType == UpdateEventType.ModifiedDocumentPage)
			{
				// A whole-document modification for a document that also has per-page
				// modifications: all those page keys are marked, so only this event is sent for
				// the document.
				if (currentEvent.NewValue == null && LookAheadForDocumentModifiedWithManyPagesModified(events, currentEvent))
				{
					foreach (UpdateEvent e in from ue in events
					where ue.EventType == UpdateEventType.ModifiedDocumentPage
					where ue.DocumentId == currentEvent.DocumentId
					where ue.NewValue != null
					select ue)
					{
						long pId = e.DocumentId ^ Convert.ToInt64(e.NewValue) * 29L;
						alreadySeenPages.Add(pId);
					}
					return true;
				}
				// A per-page modification for a document that also has a whole-document
				// modification: the whole-document key (DocumentId XOR 0, which equals DocumentId)
				// is marked, so that event is dropped, and this page event is kept.
				if (currentEvent.NewValue != null && LookAheadForDocumentModified(events, currentEvent))
				{
					foreach (UpdateEvent e2 in from ue in events
					where ue.EventType == UpdateEventType.ModifiedDocumentPage
					where ue.DocumentId == currentEvent.DocumentId
					where ue.NewValue == null
					select ue)
					{
						// Convert.ToInt64 returns 0 for a null string, so every key here is just
						// the DocumentId.
						long pId2 = e2.DocumentId ^ Convert.ToInt64(e2.NewValue) * 29L;
						alreadySeenPages.Add(pId2);
					}
					return true;
				}
				// A modified page is skipped when the document itself, or the same page, is also
				// being added, because that upload carries the current page data anyway.
				if (!LookAheadForAddDocument(events, currentEvent) && !LookAheadForAddDocumentPage(events, currentEvent))
				{
					alreadySeenPages.Add(pageId);
					return true;
				}
			}
			else if (!LookAheadForAddDocument(events, currentEvent))
			{
				alreadySeenPages.Add(pageId);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Despite the name, searches the whole event list, not only events after the current one;
		/// the same holds for the other LookAhead helpers.
		/// </summary>
		private static bool LookAheadForDocumentModifiedWithManyPagesModified(IEnumerable<UpdateEvent> events, UpdateEvent currentEvent)
		{
			return currentEvent.EventType == UpdateEventType.ModifiedDocumentPage && currentEvent.NewValue == null && (from ue in events
			where ue.EventType == UpdateEventType.ModifiedDocumentPage
			where ue.DocumentId == currentEvent.DocumentId
			where ue.NewValue != null
			select ue).Any<UpdateEvent>();
		}

		private static bool LookAheadForDocumentModified(IEnumerable<UpdateEvent> events, UpdateEvent currentEvent)
		{
			return currentEvent.EventType == UpdateEventType.ModifiedDocumentPage && currentEvent.NewValue != null && (from ue in events
			where ue.EventType == UpdateEventType.ModifiedDocumentPage
			where ue.DocumentId == currentEvent.DocumentId
			where ue.NewValue == null
			select ue).Any<UpdateEvent>();
		}

		/// <summary>
		/// Matches the same page through EncryptedNewValue rather than NewValue.
		/// </summary>
		private static bool LookAheadForAddDocumentPage(IEnumerable<UpdateEvent> events, UpdateEvent currentEvent)
		{
			return (from ue2 in events
			where ue2.EventType == UpdateEventType.AddedDocumentPage
			where ue2.DocumentId == currentEvent.DocumentId
			where ue2.EncryptedNewValue == currentEvent.EncryptedNewValue
			select ue2).FirstOrDefault<UpdateEvent>() != null;
		}

		private static bool LookAheadForAddDocument(IEnumerable<UpdateEvent> events, UpdateEvent currentEvent)
		{
			return (from ue2 in events
			where ue2.EventType == UpdateEventType.AddedDocument
			where ue2.DocumentId == currentEvent.DocumentId
			select ue2).FirstOrDefault<UpdateEvent>() != null;
		}

		/// <summary>
		/// Yields at most one event per note key, which is NewValue XOR (OldValue × 29); for
		/// example, NewValue "5" and OldValue "2" give 5 XOR 58 = 63. Removals are checked first,
		/// then additions, then modifications, and the first successful Add to alreadySeenNotes
		/// decides. A removal that has a matching addition for the same document still claims the
		/// key but is not yielded, so the addition and any modification of that note are not sent
		/// either.
		/// </summary>
		private IEnumerable<UpdateEvent> PruneNoteMessages(IEnumerable<UpdateEvent> events, UpdateEvent currentEvent, HashSet<long> alreadySeenNotes)
		{
			long newId = Convert.ToInt64(currentEvent.NewValue);
			long oldId = Convert.ToInt64(currentEvent.OldValue);
			long noteId = newId ^ oldId * 29L;
			if (!alreadySeenNotes.Contains(noteId))
			{
				foreach (UpdateEvent u in this.GetUpdateNoteEventsForType(currentEvent, events, UpdateEventType.RemovedNoteFromDocument))
				{
					if (alreadySeenNotes.Add(noteId) && !(from ue in events
					where ue.DocumentId == currentEvent.DocumentId
					where ue.EventType == UpdateEventType.AddedNewNoteToDocument
					where ue.NewValue == u.NewValue
					where ue.OldValue == u.OldValue
					select ue).ToList<UpdateEvent>().Any<UpdateEvent>())
					{
						yield return u;
					}
				}
				foreach (UpdateEvent currentEventCopy in this.GetUpdateNoteEventsForType(currentEvent, events, UpdateEventType.AddedNewNoteToDocument))
				{
					if (alreadySeenNotes.Add(noteId))
					{
						yield return currentEventCopy;
					}
				}
				foreach (UpdateEvent currentEventCopy2 in this.GetUpdateNoteEventsForType(currentEvent, events, UpdateEventType.ModifiedNoteOnDocument))
				{
					if (alreadySeenNotes.Add(noteId))
					{
						yield return currentEventCopy2;
					}
				}
			}
		}

		/// <summary>
		/// Appends currentEvent to the candidates, so the result always includes it when uet equals
		/// its own type; the event can then appear twice, and the seen-set keeps only one.
		/// </summary>
		private IEnumerable<UpdateEvent> GetUpdateNoteEventsForType(UpdateEvent currentEvent, IEnumerable<UpdateEvent> events, UpdateEventType uet)
		{
			return from ue in events.Concat(EnumerableUtils.AsEnumerable<UpdateEvent>(currentEvent))
			where ue.DocumentId == currentEvent.DocumentId
			where ue.EventType == uet
			where ue.NewValue == currentEvent.NewValue
			where ue.OldValue == currentEvent.OldValue
			select ue;
		}

		/// <summary>
		/// Enumerates the queue without dequeuing, so _events keeps its initial contents throughout
		/// the loop. If a handler throws, the loop stops before the deletion below and all gathered
		/// events remain stored for the next run.
		/// </summary>
		private void ProcessNextUpdateEvent()
		{
			foreach (UpdateEvent updateEvent in _events)
			{
				switch (updateEvent.EventType)
				{
				case UpdateEventType.AddedDocument:
					NewDocumentUpload(updateEvent);
					break;
				case UpdateEventType.AddedNewNoteToDocument:
					HandleAddNoteEvent(updateEvent);
					break;
				case UpdateEventType.ModifiedNoteOnDocument:
					HandleModifyNoteEvent(updateEvent);
					break;
				case UpdateEventType.RemovedNoteFromDocument:
					HandleRemoveNoteEvent(updateEvent);
					break;
				case UpdateEventType.ModifiedDocumentPage:
				case UpdateEventType.ModifiedDocument:
					SaveModifiedPages(updateEvent);
					break;
				case UpdateEventType.DeletedDocument:
				{
					DocumentDataObject doc = OnBaseDataContext.Current.GetByID<DocumentDataObject>(updateEvent.DocumentId);
					if (doc == null)
					{
						// A deleted document that no longer exists locally is skipped; nothing is
						// sent for it.
						continue;
					}
					SyncUtility.DeleteStaleDocument(doc);
					break;
				}
				case UpdateEventType.AddDocumentToFolio:
					AddDocumentToFolio(updateEvent);
					break;
				case UpdateEventType.RemoveDocumentFromFolio:
					RemoveDocumentFromFolio(updateEvent);
					break;
				case UpdateEventType.PrintedDocument:
					LogPrint(updateEvent);
					break;
				default:
					throw new NotImplementedException("UpdateEventType not implmented: " + updateEvent.EventType.ToString());
				}
			}
			// Deletes the complete gathered list, so events that pruning dropped are removed as
			// well.
			OnBaseDataContext.Current.DeleteAll<UpdateEvent>(_completeEventList);
			OnBaseDataContext.Current.SubmitChanges();
		}

		/// <summary>
		/// Sends the document's full current page data and metadata rather than just the changed
		/// page, then applies the server's reply.
		/// </summary>
		private void SaveModifiedPages(UpdateEvent currentEvent)
		{
			Document currentDocument = Document.FromID(currentEvent.DocumentId);
			this.OnProcessingItem(Meldanix.Localization.Strings.GetString("STR_RC_FAPPSYNCUPLOADMODIFIEDDOCUMENT", new object[]
			{
				currentDocument.ID
			}), _eventInitialCount - (long)this._events.Count, _eventInitialCount, null);
			// The returned extensions string lists each page's file extension in page order, and
			// the server receives it alongside the streamed files.
			string extensions = UploadDocumentData(currentDocument);
			Response response = SendModifyPages(currentDocument, extensions);
			ProcessDocumentResponse(response, currentDocument);
		}

		/// <summary>
		/// Identifies the server document by RemoteID and SyncVersionNum. Uploading signature
		/// images happens while the request is being built, before the request itself is executed.
		/// </summary>
		private Response SendModifyPages(Document doc, string extensions)
		{
			Request request = SyncUtility.CreateRequest(_serviceConnection, "SYNCHRONIZATION", "UpSync", "ModifyPages");
			request.AddParameter("FieldApplicationID", OnBaseDataContext.Current.CurrentFieldApplicationID);
			request.AddParameter("FileTypeID", doc.CurrentRenditionID);
			request.AddParameter("DocId", doc.RemoteID);
			request.AddParameter("VersionId", doc.SyncVersionNum);
			request.AddParameter("OfflineDatabaseId", OnBaseGlobalDataContext.GetOfflineDatabaseId());
			request.AddParameter("Extensions", extensions);
			ElementList keywordList = GatherKeywords(doc);
			request.AddParameter("Keywords", keywordList);
			ElementList elementList = UploadNewSignatureImages(doc);
			request.AddParameter("Signatures", elementList);
			return SyncUtility.Execute(_serviceConnection, request);
		}

		/// <summary>
		/// Steps run in order: page data is streamed first, then keywords and signatures are
		/// gathered, then AddNewDocument creates the server document, and finally the reply updates
		/// local ids.
		/// </summary>
		private void NewDocumentUpload(UpdateEvent currentEvent)
		{
			Document currentDocument = Document.FromID(currentEvent.DocumentId);
			this.OnProcessingItem(Meldanix.Localization.Strings.GetString("STR_UC_FAPPSYNCUPLOADNEWDOCUMENT", new object[]
			{
				currentDocument.ID
			}), _eventInitialCount - (long)this._events.Count, _eventInitialCount, null);
			string extensions = UploadDocumentData(currentDocument);
			ElementList keywords = GatherKeywords(currentDocument);
			ElementList signatures = UploadNewSignatureImages(currentDocument);
			Response response = SendAddNewDocument(currentDocument, extensions, keywords, signatures);
			ProcessDocumentResponse(response, currentDocument);
		}

		private Response SendAddNewDocument(Document doc, string extensions, ElementList keywords, ElementList signatures)
		{
			Request request = SyncUtility.CreateRequest(_serviceConnection, "SYNCHRONIZATION", "UpSync", "AddNewDocument");
			request.AddParameter("FieldApplicationID", OnBaseDataContext.Current.CurrentFieldApplicationID);
			request.AddParameter("DocumentTypeID", ((ICoreObjectIndexedById)doc.DocumentType).ID);
			request.AddParameter("FileTypeID", doc.CurrentRenditionID);
			request.AddParameter("Extensions", extensions);
			request.AddParameter("DocumentDate", doc.DateStored);
			request.AddParameter("OfflineDatabaseId", OnBaseGlobalDataContext.GetOfflineDatabaseId());
			request.AddParameter("Keywords", keywords);
			// For rendition ids 57 and 58 only, the request also carries the template id and
			// revision of the document's Unity form instance.
			if (doc.CurrentRenditionID == 57L || doc.CurrentRenditionID == 58L)
			{
				FormRepository repo = new FormRepository();
				UnityFormInstance formInstance = repo.GetFormInstance(FormInstanceData.GetDocumentInstanceData(doc.ID));
				request.AddParameter("UnityFormID", formInstance.Template.ID);
				request.AddParameter("UnityFormRevision", formInstance.Template.RevisionNum);
			}
			request.AddParameter("Signatures", signatures);
			// Runs as a LongRunningRequestProcess through DisconnectedUtility rather than a plain
			// SyncUtility.Execute, and the response is read from the process afterwards.
			LongRunningRequestProcess syncProcess = new LongRunningRequestProcess(_serviceConnection, request);
			DisconnectedUtility.Execute(_serviceConnection, syncProcess);
			return syncProcess.Response;
		}

		/// <summary>
		/// Keywords are sent in KeywordRecordID order, and blank keywords are omitted; both local
		/// and remote record ids go along with each one.
		/// </summary>
		private ElementList GatherKeywords(Document doc)
		{
			ElementList keywordList = new ElementList("Keywords");
			foreach (DocumentKeyword dk in Enumerable.OrderBy<DocumentKeyword, long>(DocumentDataObject.QueryKeywords(OnBaseDataContext.Current, doc.ID), (DocumentKeyword dk) => dk.KeywordRecordID))
			{
				if (!dk.IsBlank)
				{
					Element k = new Element("Keyword");
					k["recordId"] = dk.KeywordRecordID;
					k["remoteRecordId"] = dk.RemoteKeywordRecordID;
					k["recordTypeId"] = dk.KeywordRecordTypeID;
					k["typeId"] = dk.KeywordTypeID;
					k["value"] = dk.NormalizedValue;
					keywordList.Add(k);
				}
			}
			return keywordList;
		}

		/// <summary>
		/// Announces one outbound StreamedFile per page in a single UploadPages request, then
		/// streams each page's data through its own FileUploadProcess. For pages with extensions
		/// tif, tif and pdf the result is "tif|tif|pdf|", with a trailing separator. A document
		/// with no pages still sends an empty UploadPages request and returns an empty string.
		/// </summary>
		private string UploadDocumentData(Document doc)
		{
			StreamedFileList streamedPages = new StreamedFileList();
			// The initial capacity assumes about four characters per page entry; the builder grows
			// if that is exceeded.
			StringBuilder pageTypes = new StringBuilder(Enumerable.Count<DocumentPageDataObject>(doc.Pages) * 4);
			IList<FileUploadProcess> fileUploadProcessList = new List<FileUploadProcess>();
			foreach (DocumentPageDataObject currentPage in doc.Pages)
			{
				this.OnProcessingItem(Meldanix.Localization.Strings.GetString("STR_UC_FAPPSYNCUPLOADDOCUMENTPAGE", new object[]
				{
					currentPage.Page,
					currentPage.DocumentID
				}), null);
				Stream dataStream = currentPage.Stream;
				StreamedFile sf = new StreamedFile(StreamingType.Outbound);
				streamedPages.Add(sf);
				pageTypes.Append(currentPage.Extension);
				pageTypes.Append('|');
				FileUploadProcess uploadPage = new FileUploadProcess(sf.Id, dataStream, new byte[UpSyncManager.BUFFER_SIZE], true);
				fileUploadProcessList.Add(uploadPage);
			}
			Request request = SyncUtility.CreateRequest(_serviceConnection, "SYNCHRONIZATION", "UpSync", "UploadPages");
			request.AddParameter("files", streamedPages);
			SyncUtility.Execute(_serviceConnection, request);
			foreach (FileUploadProcess process in fileUploadProcessList)
			{
				DisconnectedUtility.Execute(_serviceConnection, process);
			}
			return pageTypes.ToString();
		}

		/// <summary>
		/// Only signatures with RemoteID 0 are uploaded and reported. Each is checked by
		/// recomputing its hash from the document's form data and comparing it to the stored
		/// sighash, and the result is sent as the "valid" property. When the document has any
		/// signatures, an UploadSignatures request is sent even if none of them are new; with no
		/// signatures, an empty list is returned and nothing is sent.
		/// </summary>
		private ElementList UploadNewSignatureImages(Document doc)
		{
			ElementList uploadedSignatureElementList = new ElementList("signatures");
			StreamedFileList sigImageFileList = new StreamedFileList();
			List<FileUploadProcess> uploadSignatureImageProcesses = new List<FileUploadProcess>();
			List<SignatureInstanceDataObject> signatures = (from sig in OnBaseDataContext.Current.SignatureInstances
			where sig.SignedDocumentID == doc.ID
			orderby sig.LocalID
			select sig).ToList<SignatureInstanceDataObject>();
			if (signatures.Count > 0)
			{
				FormRepository repo = new FormRepository();
				UnityFormInstance docForm = repo.GetFormInstance(FormInstanceData.GetDocumentInstanceData(doc.ID));
				UnityForm formTemplate = repo.GetFormTemplateByID(docForm.Template.ID, docForm.Template.RevisionNum, true, true);
				UnityFormDataAdapter da = new DocumentDataAdapter(formTemplate, doc);
				FormInstance formInstance = FormInstance.LoadInstance(formTemplate, da);
				foreach (SignatureInstanceDataObject signature in signatures)
				{
					if (signature.RemoteID == 0L)
					{
						// The signature image is stored as its own local document, and only that
						// document's first page is uploaded.
						DocumentPageDataObject firstPage = Document.FromID(signature.SignatureImageDocumentID).FirstPage;
						StreamedFile imageFile = new StreamedFile(StreamingType.Outbound);
						sigImageFileList.Add(imageFile);
						uploadSignatureImageProcesses.Add(new FileUploadProcess(imageFile.Id, firstPage.Stream, new byte[UpSyncManager.BUFFER_SIZE], true));
						Meldanix.Common.Forms.Signatures.SelectFieldsSignatureHashAlgorithm hashAlgInfo = new Meldanix.Common.Forms.Signatures.SelectFieldsSignatureHashAlgorithm();
						SignatureFormField sff = formTemplate.Signatures.SingleOrDefault((SignatureFormField sf) => sf.SignatureDefinition.ID == signature.sigdefnum);
						string hash = hashAlgInfo.CalculateSignatureHash(sff, formInstance);
						bool valid = signature.sighash.Equals(hash, StringComparison.InvariantCulture);
						// The data object is converted to an Element so that it can carry the
						// extra "valid" property in the request.
						Element s = signature;
						s.SetProperty("valid", valid);
						uploadedSignatureElementList.Add(s);
					}
				}
				Request request = SyncUtility.CreateRequest(_serviceConnection, "SYNCHRONIZATION", "UpSync", "UploadSignatures");
				request.AddParameter("signatures", sigImageFileList);
				SyncUtility.Execute(_serviceConnection, request);
				foreach (FileUploadProcess process in uploadSignatureImageProcesses)
				{
					DisconnectedUtility.Execute(_serviceConnection, process);
				}
			}
			return uploadedSignatureElementList;
		}

		/// <summary>
		/// Brings the local document in line with the server copy returned in the "Document"
		/// element, then replaces keywords, updates signature ids and clears the document's update
		/// events. A different rendition from the server throws NotSupportedException after some
		/// fields have already been changed but before they are submitted.
		/// </summary>
		private void ProcessDocumentResponse(Response response, Document currentDocument)
		{
			Element docElement = response.Parameters.AccessElement("Document") as Element;
			DocumentDataObject currentDocDO = (DocumentDataObject)Deserializers.Get("DocumentDataObject").ElementBuilder.CreateFromElement(docElement, 0L);
			if (currentDocument.LatestRevisionID != currentDocDO.CurrentRevisionID)
			{
				// Existing pages are cloned under the new revision id and stored as unchanged
				// records, so the new revision has local pages without triggering another upload.
				foreach (DocumentPageDataObject page in currentDocument.Pages)
				{
					DocumentPageDataObject pageClone = page.Clone() as DocumentPageDataObject;
					pageClone.RevisionID = currentDocDO.CurrentRevisionID;
					OnBaseDataContext.Current.PersistUnchanged<DocumentPageDataObject>(pageClone);
				}
				currentDocument.LatestRevisionID = currentDocDO.CurrentRevisionID;
			}
			if (currentDocument.CurrentRenditionID != currentDocDO.CurrentRenditionID)
			{
				throw new NotSupportedException("Changing of Renditions is not currently supported");
			}
			if (currentDocument.CurrentVersionID != currentDocDO.CurrentVersionID)
			{
				currentDocument.CurrentVersionID = currentDocDO.CurrentVersionID;
			}
			if (currentDocument.RemoteID != currentDocDO.RemoteID)
			{
				currentDocument.RemoteID = currentDocDO.RemoteID;
				// Single throws unless exactly one "Document" reference record maps to this local
				// id.
				OnBaseDataContext.Current.ReferenceRecords.Where((ReferenceRecord record) => record.Type == "Document").Where((ReferenceRecord record) => record.LocalItemNum == currentDocument.ID).ToList<ReferenceRecord>().Single<ReferenceRecord>().RemoteItemNum = currentDocument.RemoteID;
			}
			currentDocument.SyncVersionNum = currentDocDO.VersionNum;
			currentDocument.SetName(currentDocDO.Name);
			OnBaseDataContext.Current.SubmitChanges();
			ElementList keywordList = response.Parameters.AccessList("NewKeywords") as ElementList;
			UpdateKeywords(currentDocument, keywordList);
			ElementList sigList = response.Parameters.AccessList("Signatures") as ElementList;
			// Matches each returned signature to a local one by the "id" property; unknown ids are
			// ignored. These edits are saved by the SubmitChanges in CleanUpdateEvents, not by the
			// one above.
			foreach (Element s in (ServiceObjectList<Element>)sigList)
			{
				SignatureInstanceDataObject sig = OnBaseDataContext.Current.GetByID<SignatureInstanceDataObject>(Convert.ToInt64(s.GetProperty("id")));
				if (sig != null)
				{
					sig.RemoteSignedDocumentID = currentDocument.RemoteID;
					sig.RemoteSignatureImageDocumentID = Convert.ToInt64(s.GetProperty("imageID"));
					sig.RemoteID = Convert.ToInt64(s.GetProperty("remoteID"));
					sig.sighash = s.GetProperty("hash").ToString();
					sig.docrevnum = currentDocument.LatestRevisionID;
				}
			}
			CleanUpdateEvents(currentDocument);
		}

		/// <summary>
		/// Deletes all local keywords of the document and submits before inserting the server's
		/// list, so the server's keyword set fully replaces the local one.
		/// </summary>
		private void UpdateKeywords(Document currentDocument, ElementList keywords)
		{
			OnBaseDataContext.Current.DeleteAll<DocumentKeyword>(DocumentDataObject.QueryKeywords(OnBaseDataContext.Current, currentDocument.ID));
			OnBaseDataContext.Current.SubmitChanges();
			foreach (DocumentKeyword dk in GenericDisconnectedObject<DocumentKeyword>.GenericDeserializer.CreateFromElementList(keywords))
			{
				dk.DocumentID = currentDocument.ID;
				OnBaseDataContext.Current.PersistUnchanged<DocumentKeyword>(dk);
			}
			OnBaseDataContext.Current.SubmitChanges();
		}

		/// <summary>
		/// Deletes this document's stored page, add, folio and print events right after a
		/// successful document upload; note events and ModifiedDocument events are left for the
		/// final deletion in ProcessNextUpdateEvent.
		/// </summary>
		private void CleanUpdateEvents(Document currentDocument)
		{
			foreach (UpdateEvent ue in OnBaseDataContext.Current.UpdateEvents.Where((UpdateEvent ue) => ue.DocumentId == currentDocument.ID))
			{
				switch (ue.EventType)
				{
				case UpdateEventType.AddedDocument:
				case UpdateEventType.AddedDocumentPage:
				case UpdateEventType.RemovedDocumentPage:
				case UpdateEventType.ModifiedDocumentPage:
				case UpdateEventType.AddDocumentToFolio:
				case UpdateEventType.RemoveDocumentFromFolio:
				case UpdateEventType.PrintedDocument:
					OnBaseDataContext.Current.Delete<UpdateEvent>(ue);
					break;
				}
			}
			OnBaseDataContext.Current.SubmitChanges();
		}

		/// <summary>
		/// NewValue holds the local note id. The remote id returned by the server is set on the
		/// note and saved by the SubmitChanges in ProcessNoteEventResponse.
		/// </summary>
		private void HandleAddNoteEvent(UpdateEvent updateEvent)
		{
			long noteId = Convert.ToInt64(updateEvent.NewValue);
			NoteDataObject Note = OnBaseDataContext.Current.FromID<NoteDataObject>(noteId);
			Document currentDocument = Document.FromID(updateEvent.DocumentId);
			Request request = SyncUtility.CreateRequest(_serviceConnection, "SYNCHRONIZATION", "UpSync", "AddNote");
			request.AddParameter("FieldApplicationID", OnBaseDataContext.Current.CurrentFieldApplicationID);
			request.AddParameter("DocumentID", currentDocument.RemoteID);
			request.AddParameter("VersionNum", currentDocument.SyncVersionNum);
			request.AddParameter("OfflineDatabaseID", _offlineDatabaseId);
			request.AddParameter("Note", Note);
			Response response = SyncUtility.Execute(_serviceConnection, request);
			Note.RemoteID = Convert.ToInt64(response["RemoteID"]);
			ProcessNoteEventResponse(response, currentDocument);
		}

		private void HandleModifyNoteEvent(UpdateEvent updateEvent)
		{
			long noteId = Convert.ToInt64(updateEvent.NewValue);
			NoteDataObject Note = OnBaseDataContext.Current.FromID<NoteDataObject>(noteId);
			Document currentDocument = Document.FromID(updateEvent.DocumentId);
			Request request = SyncUtility.CreateRequest(_serviceConnection, "SYNCHRONIZATION", "UpSync", "ModifyNote");
			request.AddParameter("FieldApplicationID", OnBaseDataContext.Current.CurrentFieldApplicationID);
			request.AddParameter("DocumentID", currentDocument.RemoteID);
			request.AddParameter("VersionNum", currentDocument.SyncVersionNum);
			request.AddParameter("OfflineDatabaseID", _offlineDatabaseId);
			request.AddParameter("Note", Note);
			Response response = SyncUtility.Execute(_serviceConnection, request);
			ProcessNoteEventResponse(response, currentDocument);
		}

		private void HandleRemoveNoteEvent(UpdateEvent updateEvent)
		{
			Document currentDocument = Document.FromID(updateEvent.DocumentId);
			Request request = SyncUtility.CreateRequest(_serviceConnection, "SYNCHRONIZATION", "UpSync", "RemoveNote");
			request.AddParameter("DocumentID", currentDocument.RemoteID);
			request.AddParameter("FieldApplicationID", OnBaseDataContext.Current.CurrentFieldApplicationID);
			request.AddParameter("VersionNum", currentDocument.SyncVersionNum);
			request.AddParameter("OfflineDatabaseID", _offlineDatabaseId);
			// For removals, OldValue is sent as the note's remote id.
			request.AddParameter("RemoteID", updateEvent.OldValue);
			Response response = SyncUtility.Execute(_serviceConnection, request);
			ProcessNoteEventResponse(response, currentDocument);
		}

		/// <summary>
		/// Only raises SyncVersionNum. For example, local 5 and server 7 give 7, while local 5 and
		/// server 4 keep 5. The submit also saves any changes the caller made to the note.
		/// </summary>
		private void ProcessNoteEventResponse(Response response, Document document)
		{
			long newDocVersionNum = Convert.ToInt64(response["NewDocumentVersionNum"]);
			if (document != null && document.SyncVersionNum < newDocVersionNum)
			{
				document.SyncVersionNum = newDocVersionNum;
			}
			OnBaseDataContext.Current.SubmitChanges();
		}

		/// <summary>
		/// Takes every note event for the same document out of the queue and marks them for
		/// deletion; the deletion takes effect at the next SubmitChanges.
		/// </summary>
		private void RemoveNoteEventsForCurrentEvent(UpdateEvent currentEvent)
		{
			IEnumerable<UpdateEvent> listToBeDeleted = (from ue in this._events.Where((UpdateEvent ue) => ue.DocumentId == currentEvent.DocumentId)
			where ue.EventType == UpdateEventType.AddedNewNoteToDocument || ue.EventType == UpdateEventType.RemovedNoteFromDocument || ue.EventType == UpdateEventType.ModifiedNoteOnDocument
			select ue).ToList<UpdateEvent>();
			this._events = EnumerableUtils.ToQueue<UpdateEvent>(this._events.Except(listToBeDeleted));
			OnBaseDataContext.Current.DeleteAll<UpdateEvent>(listToBeDeleted);
		}

		/// <summary>
		/// Nothing is sent when the local document cannot be found; otherwise Validate is applied
		/// to the server reply.
		/// </summary>
		private void LogPrint(UpdateEvent currentEvent)
		{
			Document doc = Document.FromID(currentEvent.DocumentId);
			if (doc != null)
			{
				this.OnProcessingItem(Meldanix.Localization.Strings.GetString("STR_RC_FAPPSYNCUPLOADPRINTEDDOCUMENT", new object[]
				{
					doc.ID
				}), _eventInitialCount - (long)this._events.Count, _eventInitialCount, null);
				Request request = SyncUtility.CreateRequest(_serviceConnection, "SYNCHRONIZATION", "UpSync", "LogPrint");
				request.AddParameter("DocID", doc.RemoteID);
				Response result = SyncUtility.Execute(_serviceConnection, request);
				result.Validate();
			}
		}

		/// <summary>
		/// NewValue holds the folio's remote id, and the document is identified to the server by
		/// its RemoteID.
		/// </summary>
		private void AddDocumentToFolio(UpdateEvent currentEvent)
		{
			this.OnProcessingItem(Meldanix.Localization.Strings.GetString("STR_UC_FAPPSYNCADDTOFOLIO", new object[]
			{
				currentEvent.DocumentId
			}), _eventInitialCount - (long)this._events.Count, _eventInitialCount, null);
			Request request = SyncUtility.CreateRequest(_serviceConnection, "SYNCHRONIZATION", "UpSync", "AddDocumentToFolio");
			request.AddParameter("folioId", currentEvent.NewValue);
			request.AddParameter("documentId", currentEvent.Document.RemoteID);
			Response response = SyncUtility.Execute(_serviceConnection, request);
			this.ProcessAddToFolioResponse(response, currentEvent);
		}

		/// <summary>
		/// Records the membership locally only when the folio exists locally, storing it as
		/// unchanged rather than as a new pending change.
		/// </summary>
		private void ProcessAddToFolioResponse(Response response, UpdateEvent currentEvent)
		{
			FolioDataObject folio = OnBaseDataContext.Current.Folios.Where((FolioDataObject f) => f.RemoteID == Convert.ToInt64(currentEvent.NewValue)).SingleOrDefault<FolioDataObject>();
			if (folio != null)
			{
				FolioDocument folioDocument = new FolioDocument(folio.LocalID, currentEvent.DocumentId);
				OnBaseDataContext.Current.Persist<FolioDocument>(folioDocument, RecordStatus.Unchanged);
				OnBaseDataContext.Current.SubmitChanges();
			}
		}

		/// <summary>
		/// No local folio record is changed here, and the server's reply is not read.
		/// </summary>
		private void RemoveDocumentFromFolio(UpdateEvent currentEvent)
		{
			this.OnProcessingItem(Meldanix.Localization.Strings.GetString("STR_UC_FAPPSYNCREMOVEFROMFOLIO", new object[]
			{
				currentEvent.DocumentId
			}), _eventInitialCount - (long)this._events.Count, _eventInitialCount, null);
			Request request = SyncUtility.CreateRequest(_serviceConnection, "SYNCHRONIZATION", "UpSync", "RemoveDocumentFromFolio");
			request.AddParameter("folioId", currentEvent.NewValue);
			request.AddParameter("documentId", currentEvent.Document.RemoteID);
			SyncUtility.Execute(_serviceConnection, request);
		}

		private readonly ServiceConnection _serviceConnection;

		/// <summary>
		/// Read once when the manager is created and reused for every note request.
		/// </summary>
		private readonly string _offlineDatabaseId = OnBaseGlobalDataContext.GetOfflineDatabaseId();

		private bool _cancelled;

		/// <summary>
		/// Filled by Upload with the pruned events; ProcessNextUpdateEvent reads it without
		/// removing items.
		/// </summary>
		private Queue<UpdateEvent> _events = new Queue<UpdateEvent>();

		private readonly long _fieldApplicationID;

		/// <summary>
		/// All events gathered by Upload before pruning, used only for the final deletion.
		/// </summary>
		private IEnumerable<UpdateEvent> _completeEventList;

		/// <summary>
		/// Queue size right after pruning, used as the total in progress reports.
		/// </summary>
		private long _eventInitialCount;
	}
}
