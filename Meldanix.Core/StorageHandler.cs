using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Core.Batch;
using Meldanix.Core.Configuration;
using Meldanix.Core.Data;
using Meldanix.Core.Forms.Data;
using Meldanix.Core.HTML;
using Meldanix.Core.License;
using Meldanix.Core.PlatterManagement;
using Meldanix.Core.Text;
using static Meldanix.Core.User;
using Meldanix.Data;
using Meldanix.Drawing;
using Meldanix.DocLock;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.PlatterManagement;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Types;
using Microsoft.IdentityModel.Tokens;
using Meldanix.Types.Emit;
using Meldanix.Core.Keysets;
using Meldanix.Rendering.Common;
using Meldanix.Core.Services;
using System.Security.Cryptography;
using System.Security;
using Meldanix.Core.BarcodeRecognition;
using Meldanix.PDF;
using Meldanix.Core.PDF;
using Datalogics.PDFL;
using Meldanix.Core.Scanning;
using Meldanix.Scanning;
using Meldanix.Rendering;
using Meldanix.Security;
using Meldanix.UserDefinedCustomQuery;
using Meldanix.Core.Workflow;
using Meldanix.Core.Security;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Guard = Meldanix.Common.Guard;
using IArchival = Meldanix.Core.PlatterManagement.IArchival;
using ICommit = Meldanix.Core.PlatterManagement.ICommit;
using Factory = Meldanix.Core.PlatterManagement.Factory;

namespace Meldanix.Core
{
	/// <summary>
	/// This class is the parent class for all types of document storage.
	/// A <see cref="DocumentStorageProperties"/> object is passed in to describe what is to be stored and how.
	/// </summary>
	public abstract class StorageHandler
	{
		protected Session _session;

		/// <summary>
		/// Creates the pages for the doc.
		/// </summary>
		/// <param name="pageDataList">List of pages to archive</param>
		/// <param name="props">The document storage properties to archive</param>
		/// <returns>List of the document pages created</returns>
		protected internal abstract DocumentPageList CreatePages(PageDataList pageDataList, DocumentStorageProperties props);
		/// <summary>
		/// Creates the pages for the document's latest revision's specified rendition.
		/// </summary>
		/// <param name="pageDataList">List of pages to archive</param>
		/// <param name="props">The document storage properties to archive</param>
		/// <returns>List of the document pages created</returns>
		protected internal abstract DocumentPageList MigratePages(PageDataList pageDataList, DocumentStorageProperties props);

		#region Functions

		protected virtual HashSet<ImageFileType> invalidFileFormats { get; }
		private void verifyFileFormat(ImageFileType fileFormat) {
			if (invalidFileFormats.Contains(fileFormat)) {
				throw new InvalidOperationException("Invalid file format");
			}
		}
		protected void verifyPageData(PageDataList pdl, DocumentStorageProperties dsp) {
			foreach (PageData pd in pdl) {
				try {
					// The stream position is saved before file type detection reads the stream and
					// restored right after. Later steps then read the page data from where the
					// caller left it, not from wherever detection stopped.
					long streamPos = pd.Stream.Position;
					ImageFileType fileFormat = ImageUtilities.GetFileType(Meldanix.Common.TempFileStorage.SecurableStream.UnwindIfSecurableStream(pd.Stream));
					pd.Stream.Position = streamPos;
					verifyFileFormat(fileFormat);
				}
				catch (Exception e) {
					// Any failure while detecting or checking the format becomes an
					// InvalidOperationException. The message keeps the original error text and
					// names the target file type.
					throw new InvalidOperationException(string.Format("{0}: Unable to store PageData as FileType {1}", e.Message, dsp.SystemProperties.FileType.NameLocalized));
				}
			}
		}
		/// <summary>
		/// Create an object appropriate for the FileType that will handle the storage
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="fileType">The file type that will be the rendition</param>
		/// <returns>An object of type <see cref="StorageHandler"/></returns>
		internal static StorageHandler GetStorageHandler(Session session, FileType fileType)
		{
			switch (fileType.DisplayType)
			{
				case DisplayType.Html:
				case DisplayType.ElectronicForm:
				case DisplayType.VirtualElectronicForm:
				case DisplayType.HtmlForm:
					return new HTMLFormStorageHandler(session);

				case DisplayType.Image:
				case DisplayType.PDF:
					// Highlight text files with an Image or PDF display type are stored by the PDF
					// handler, not the image handler.
					if (fileType.FileTypeID == Meldanix.FileTypes.HighlightTextFormat)
					{
						return new PDFStorageHandler(session);
					}
					return new ImageStorageHandler(session);

				case DisplayType.Text:
					return new TextStorageHandler(session);

				// These display types cannot be stored directly and stop storage here.
				case DisplayType.Vol:
				case DisplayType.Xml:
				case DisplayType.VirtualDocument:
					throw new InvalidOperationException(String.Format("File type '{0}' is not supported for storing as Display type '{1}'.",
						fileType.Name, fileType.DisplayType));

				case DisplayType.XmlDoc:
					return new XmlStorageHandler(session);

				case DisplayType.Binary:
				case DisplayType.WordDocument:
				case DisplayType.Spreadsheet:
				case DisplayType.PowerpointSlides:
				case DisplayType.HLText:
				case DisplayType.WebPage:
					switch (fileType.FileTypeID)
					{
						case Meldanix.FileTypes.Excel:          // Fall through
						case Meldanix.FileTypes.Word:           // Fall through
						case Meldanix.FileTypes.Powerpoint:     // Fall through
						case Meldanix.FileTypes.RichTextFormat: // Fall through
						case Meldanix.FileTypes.Visio:          // Fall through
						case Meldanix.FileTypes.Outlook:
							return new OleActivePageStorageHandler(session);
						case Meldanix.FileTypes.HL7:                 // Fall through
						case Meldanix.FileTypes.PDF:
							return new PDFStorageHandler(session);
						default:
							return new DefaultStorageHandler(session);
					}

				case DisplayType.MediaStream:
					return new MediaStreamStorageHandler(session);

				case DisplayType.PhysicalRecord:
					return new PhysicalRecordStorageHandler(session);

				case DisplayType.PCL:
				case DisplayType.PostScript:
				case DisplayType.AFP:
				case DisplayType.Metacode:
				case DisplayType.LineData:
				case DisplayType.PrintStream:
					return new PclStorageHandler(session);

				case DisplayType.WebForm:              // Fall through
				case DisplayType.ResizableLWC:         // Fall through
					return new UnityFormStorageHandler(session);

				case DisplayType.BIMBCF:
					return new CADDocumentStorageHandler(session);

				// Unknown and unlisted display types fall back to the default handler.
				case DisplayType.Unknown:
				default:
					return new DefaultStorageHandler(session);
			}
		}

		/// <summary>
		/// Creates a StorageHandler
		/// </summary>
		/// <param name="session">The session</param>
		protected StorageHandler(Session session)
		{
			_session = session;
		}
		protected internal void BaseSetup(PageDataList pageData, DocumentStorageProperties props)
		{
			Guard.VerifyArgumentNotNull(_session, "Session");
			Guard.VerifyArgumentNotNull(pageData, "pageData");
			Guard.VerifyArgumentNotNull(props, "props");
			verifyFileTypeAllowed(props.DocumentProperties.DocumentType, props.SystemProperties.FileType);
			props.KeywordProperties.KeywordRecords = GetKeywords(props.DocumentProperties.DocumentType, pageData, props.SystemProperties.FileType, props);

			// Without keyword records, auto-foldering is switched off for this store, because
			// there is nothing to build folders from.
			if (props.KeywordProperties.KeywordRecords == null)
			{
				props.StorageOptions |= StorageOptions.SkipAutoFoldering;
			}
		}
		private void verifyFileTypeMatchesDisplayType(FileType currentFileType, FileType requestedFileType)
		{
			if (!FileType.VerifyRequestedFileTypeMatchesCurrentDisplayType(currentFileType, requestedFileType))
			{
				throw new DocumentStorageException(currentFileType, requestedFileType);
			}
		}
		private static void verifyFileTypeAllowed(DocumentType docType, FileType fileType)
		{
			List<Meldanix.FileTypes> fileTypes = docType.AllowedFileTypes;
			// An empty allowed list lets every file type through. Otherwise the file type ID must
			// be on the list.
			if (fileTypes.Count > 0 && !fileTypes.Contains((Meldanix.FileTypes)fileType.ID))
			{
				throw new DocumentStorageException(string.Format("File Type ID: {0} is not white listed for Document Type ID: {1}",
					fileType.ID, docType.ID));
			}
		}
		/// <summary>
		/// Performs all work required for archival except for applying indexing (to support hi resolution image storage)
		/// and storing the actual doc.  Calls out to subclasses.
		/// </summary>
		/// <param name="pageData">The pages</param>
		/// <param name="props">The document storage properties to archive</param>
		/// <returns>The list of <see cref="DocumentPage"/>s archived</returns>
		protected internal virtual DocumentPageList Setup(PageDataList pageData, DocumentStorageProperties props, bool migratePages = false)
		{
			BaseSetup(pageData, props);
			if(migratePages) {
				return MigratePages(pageData, props);
			}
			return CreatePages(pageData, props);
		}
		/// <summary>
		/// Stores the revision for a <see cref="Document"/>. This is just a wrapper that calls <see cref="StorageHandler.Setup"/>
		/// and then calls <see cref="StoreDocumentRevision(Session, Document, DocumentPageList, KeywordRecordList, string, bool)"/>.
		/// </summary>
		/// <param name="pageData">Pages used to create <see cref="DocumentPage"/>s</param>
		/// <param name="props">Document storage properties</param>
		/// <returns></returns>
		protected internal virtual Revision StoreRevision(PageDataList pageData, DocumentStorageProperties props)
		{
			Document doc = props.DocumentProperties.Document;
			props.DocumentProperties.DocumentType = doc.DocumentType;
			doc.ThrowIfActionNotAllowed(DocumentLockActions.NewRevision);
			DocumentPageList pages = Setup(pageData, props);
			// The document is read from the properties before the revision is created, and its
			// document type replaces the one in the properties.
			Guard.VerifyArgumentNotNull(doc, "Document");

			//
			// Minimized some repetitive operations to streamline it a bit.
			//

			bool docContentsChange = false;
			switch (props.SystemProperties.FileType.DisplayType) {
				case DisplayType.Html:					// Fall through...
				case DisplayType.HtmlForm:
					docContentsChange = UpdateDocument(doc, pages, props, false);
					break;

				case DisplayType.ElectronicForm:
				case DisplayType.VirtualElectronicForm:
				case DisplayType.WebForm:
					docContentsChange = UpdateDocument(doc, pages, props, false);
					// Form types always copy notes to the new revision, whatever the caller asked.
					props.DocumentProperties.CopyNotes = true;
					break;
			}

			// Making this call in the event that the Cornerstone image is being associated as a notes only document.
			if (props.DocumentProperties.CopyParentPages) {
				//Get the list of pages from the specified Parent Doc that will be copied and stored onto a new document rev.
				//Document Security: Allow bypassing of normal security permissions (don't throw exceptions)
				using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RevisionAllowed))
				{
					// The rendition is looked up by the first new page's file type, so at least
					// one page is required here.
					Rendition rend = doc.LatestRevision.Renditions[pages[0].FileTypeID];
					CopyAndAddPagesProperties cpp = new CopyAndAddPagesProperties();
					cpp.DiskGroupID = GetDiskgroupIDForStorage(_session, props);
					// For Move storage, the current rendition pages start empty, so the revision
					// holds only the new pages. Otherwise the new pages are combined with the
					// existing rendition pages.
					cpp.CurrentRenditionPages = (props.DocumentProperties.StorageType == StorageType.Move)
						? new DocumentPageList()
						: rend.Pages;
					cpp.PagesToAdd = pages;
					// InsertNewPageBeforePage of 0 puts the new pages before the first page. The
					// value -1, tested below, means no insert.
					cpp.AppendToBeginning = (props.PageLayoutProperties.InsertNewPageBeforePage == 0);
					pages = CopyAndAppendPages(_session, cpp);
				}
			}
			// PageToDeleteFromRevision of -1 means no page is deleted.
			if (props.PageLayoutProperties.PageToDeleteFromRevision != -1) {
				deletePages(props, doc, pages);
			}
			if (props.PageLayoutProperties.InsertNewPageBeforePage != -1) {
				// When pages are inserted, note change logging is suspended for the save, because
				// notes are moved or copied below rather than edited by the user.
				props.SystemProperties.SuspendNoteChangeLogging = true;
			}

			// The derived handler finishes archival before the old revision is captured and the
			// new one is stored.
			FinishArchival(doc, true);
			Revision oldRev = null;
			using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RevisionAllowed))
				oldRev = doc.LatestRevision;
			Revision newRevision = StoreDocumentRevision(_session, doc, pages, docContentsChange, props);
			PageRangeSet srcPages = new PageRangeSet();
			Revision srcRev = null;
			if (props.DocumentProperties.CopyNotes)
			{
				// When pages are inserted, existing notes are shifted to allow for them. Notes
				// from the source pages are then placed at the insert position.
				if (props.PageLayoutProperties.InsertNewPageBeforePage != -1)
				{
					// Copy existing notes over the notes on the new revision accounting for the new page(s)
					Note.CopyNotesToNewRevisionWithInsertedPage(oldRev.DefaultRendition, newRevision.DefaultRendition, props.PageLayoutProperties.InsertNewPageBeforePage);
					if (props.DocumentProperties.SourceDocument != null)
					{
						using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RevisionAllowed))
							srcRev = props.DocumentProperties.SourceDocument.LatestRevision;
						if (props.PageLayoutProperties.SourcePage != null)
						{
							srcPages = PageRangeSet.FromString(props.PageLayoutProperties.SourcePage);
							Note.CopyNotes(srcRev.DefaultRendition, newRevision.DefaultRendition, srcPages, props.PageLayoutProperties.InsertNewPageBeforePage.ToString());
						}
					}
				}
				else
				{
					PageRangeSet pr = props.PageLayoutProperties.PageRange;
					// With no page range given, notes from every page are carried over.
					if (pr == null) pr = PageRangeSet.AllPages();
					Note.CopyNotesToNewRevisionOfExisting(
						props.DocumentProperties.Rendition ?? oldRev.DefaultRendition,
						newRevision.DefaultRendition, pr);
				}
			}
			return newRevision;
		}

		private void deletePages(DocumentStorageProperties props, Document doc, DocumentPageList pages)
		{
			NoteList notesForDeletedPage = new NoteList();
			using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RevisionAllowed))
			{
				foreach (Note n in doc.Notes.GetRevisionNotes(doc.LatestRevision.ID))
				{
					// A note on the deleted page is removed when the note says it goes with its
					// page. Notes shown on all revisions are renumbered instead.
					if (props.PageLayoutProperties.PageToDeleteFromRevision == n.Page && n.DeleteWithPage(doc))
					{
						notesForDeletedPage.Add(n);
					}
					else if (n.DisplayOnAllRevisions)
					{
						if (props.PageLayoutProperties.PageToDeleteFromRevision == n.Page)
						{
							//Set new page to same note!  Move only!
							if (props.PageLayoutProperties.PageToDeleteFromRevision == doc.LatestRevision.Renditions[pages[0].FileTypeID].Pages.Count - 1)
								//Subtract 1 because we already deleted it, but need to 0 based Page values on the note.
								n.Page--;
						}
						else if (n.Page > props.PageLayoutProperties.PageToDeleteFromRevision)
						{
							//Move since a note on a page after the deleted one.
							n.Page--;
						}
					}
				}
			}
			foreach (Note match in notesForDeletedPage)
			{
				// Notes are removed after the loop, because the revision note collection is being
				// enumerated inside it.
				doc.RemoveNote(match);
			}
			// Note change logging is suspended, since these note edits follow from the page
			// deletion.
			props.SystemProperties.SuspendNoteChangeLogging = true;
		}

		/// <summary>
		/// Deletes a <see cref="Rendition"/> from the latest <see cref="Revision"/> of a <see cref="Document"/>.
		/// </summary>
		/// <param name="props">Document storage properties</param>
		protected internal virtual void DeleteRendition(DocumentStorageProperties props)
		{
			// A rendition can be deleted only from the latest revision, only when another
			// rendition remains, and only on document types that are neither read only nor
			// revisable.
			if (!props.DocumentProperties.Rendition.IsMaximumRevision)
				throw new InvalidOperationException("Cannot delete Rendition. Only deleting a rendition from the latest revision is allowed.");

			if (props.DocumentProperties.Rendition.Revision.Renditions.Count < 2)
				throw new InvalidOperationException("Cannot delete Rendition. Revision has only one Rendition.");

			if (props.DocumentProperties.Rendition.Document.DocumentType.Options.ReadOnly)
				throw new InvalidOperationException("Cannot delete Rendition. DocumentType is configured as ReadOnly.");

			if (props.DocumentProperties.Rendition.Document.DocumentType.Options.Revisable)
				throw new InvalidOperationException("Cannot delete Rendition. DocumentType is configured as Revisable.");

			Document document = props.DocumentProperties.Rendition.Document;
			// The file type ID is captured before the delete, so it can be used for the audit
			// entry afterwards.
			long renditionFileTypeID = props.DocumentProperties.Rendition.FileTypeID;
			document.ThrowIfActionsNotAllowed(DocumentLockActions.DeleteRendition, DocumentLockActions.Overwrite);
			DocumentDataAccess dda = new DocumentDataAccess(_session);
			// The rendition row is deleted before its page files are removed from every platter.
			// The audit entry and document save come after.
			dda.DeleteRendition(props.DocumentProperties.Rendition);
			foreach (DocumentPage page in props.DocumentProperties.Rendition.Pages)
			{
				PlatterManagement.Factory.GetDelete(_session)
					.DeletePageFromAllPlatters(page, false);
			}
			DocModRenditionDeleted rd = AuditEntry.NewEntry<DocModRenditionDeleted>(_session);
			rd.Document = document;
			rd.FileTypeID = renditionFileTypeID;
			rd.Save();

			document.Save();
		}

		/// <summary>
		/// Stores the Rendition. This is a wrapper that calls <see cref="StorageHandler.Setup"/>
		/// and then calls <see cref="StoreDocumentRendition(Session, Document, DocumentPageList, bool, DocumentStorageProperties)"/>
		/// </summary>
		/// <param name="pageData">Pages used to create <see cref="DocumentPage"/>s</param>
		/// <param name="props">Document storage properties</param>
		/// <returns></returns>
		protected internal virtual Rendition StoreRendition(PageDataList pageData, DocumentStorageProperties props)
		{
			Document doc = props.DocumentProperties.Document;
			props.DocumentProperties.DocumentType = doc.DocumentType;
			doc.ThrowIfActionNotAllowed(DocumentLockActions.NewRendition);

			DocumentPageList pages = Setup(pageData, props);
			Guard.VerifyArgumentNotNull(doc, "Document");
			bool docContentsChange = false;

			if (props.SystemProperties.FileType.DisplayType == DisplayType.ElectronicForm ||
				props.SystemProperties.FileType.DisplayType == DisplayType.VirtualElectronicForm ||
				props.SystemProperties.FileType.DisplayType == DisplayType.Html ||
				props.SystemProperties.FileType.DisplayType == DisplayType.HtmlForm)
			{
				docContentsChange = UpdateDocument(doc, pages, props, false);
			}
			FinishArchival(doc, false);

			// Create final rendition
			return StoreDocumentRendition(_session, doc, pages, docContentsChange, props);
		}

		/// <summary>
		/// Checks for valid state(s) required before overwriting a document.
		/// In addition to other checks, a valid <see cref="Rendition"/> must be available
		/// based on the information in <see cref="DocumentStorageProperties"/>.
		/// </summary>
		/// <param name="props">Document storage properties; a Rendition must be specified</param>
		/// <returns></returns>
		protected Rendition OverwriteChecks(DocumentStorageProperties props)
		{
			Rendition rendRet;
			using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.RevisionAllowed, DocumentPrivilege.OverwriteAllowed })) {
				// Without an explicit rendition, the default rendition of the latest revision is
				// overwritten.
				rendRet = props.DocumentProperties.Rendition
					?? props.DocumentProperties.Document.DefaultRenditionOfLatestRevision;
			}
			if (rendRet == null)
				throw new InvalidOperationException("Cannot overwrite Document. No Rendition for overwriting is specified.");
			// The read only and revisable rules do not apply when the session overrides document
			// type overwrite configuration. The overwrite lock check always applies.
			if (!_session.Security.IsDocumentTypeOverwriteConfigurationOverridden())
			{
				if (rendRet.Document.DocumentType.Options.ReadOnly)
					throw new InvalidOperationException("Cannot overwrite Document. DocumentType is configured as ReadOnly.");
				if (rendRet.Document.DocumentType.Options.Revisable)
					throw new InvalidOperationException("Cannot overwrite Document. DocumentType is configured as Revisable. Cannot overwrite Document.");
			}
			rendRet.Document.ThrowIfActionNotAllowed(DocumentLockActions.Overwrite);

			return rendRet;
		}

		/// <summary>
		/// Overwrites the file contents of a <see cref="Document"/>'s <see cref="Rendition"/>
		/// in its latest <see cref="Revision"/>.
		/// <para>This function has been deprecated. Please use <see cref="StorageHandler.StoreDocumentOverwrite(PageDataList, DocumentStorageProperties)"/> instead.</para>
		/// </summary>
		/// <param name="newPages"></param>
		/// <param name="props">Document storage properties</param>
		/// <returns></returns>
		protected internal virtual Rendition StoreDocumentOverwrite(DocumentPageList newPages, DocumentStorageProperties props)
		{
			Rendition rend = OverwriteChecks(props);
			//
			// Verify that the page count is one or less
			//
			if (newPages.Count > 1)
			{
				throw new InvalidOperationException(string.Format(
					"This file type \"{0} - {1}\" only supports one document page entry for its rendition.",
					rend.FileType.ID, rend.FileType.Name));
			}
			using (PageDataList pdl = new PageDataList())
			{
				//
				// Get the stream data so we can pass it along to the Setup overloaded method
				//
				if (newPages.Count > 0)
				{
					DocumentDataProvider ss = new DocumentDataProvider(_session);
					GetPageProperties gpp = new GetPageProperties();
					gpp.GeneralProperties.ContentType = ContentType.NativeFormat;
					PageData pd = ss.GetPage(newPages[0].Rendition, newPages[0], gpp);
					pdl.Add(pd);
				}

				//
				// Create a StoreDocProperties instance to pack them into StoreDocument
				//
				return StoreDocumentOverwrite(pdl, props);
			}
		}

		/// <summary>
		/// Overwrites the file contents of a <see cref="Document"/>'s <see cref="Rendition"/>
		/// in its latest <see cref="Revision"/>.
		/// </summary>
		/// <param name="pageData">Pages used to overwrite</param>
		/// <param name="props">Document storage properties</param>
		/// <returns></returns>
		protected internal virtual Rendition StoreDocumentOverwrite(PageDataList pageData, DocumentStorageProperties props)
		{
			Document doc = props.DocumentProperties.Document;
			Rendition rend = OverwriteChecks(props);

			DocumentPageList pages = Setup(pageData, props);
			DocumentPage oldDocPage = null;
			bool docChanged = false;
			switch (props.SystemProperties.FileType.DisplayType)
			{
				case DisplayType.Text:
				case DisplayType.PCL:
				case DisplayType.Binary:
				case DisplayType.WordDocument:
				case DisplayType.Spreadsheet:
				case DisplayType.Html:
				case DisplayType.PostScript:
				case DisplayType.ElectronicForm:
				case DisplayType.VirtualElectronicForm:
				case DisplayType.HighResolutionImage:
				case DisplayType.CornerstoneImage:
				case DisplayType.Email:
				case DisplayType.AFP:
				case DisplayType.XmlDoc:
				case DisplayType.PowerpointSlides:
				case DisplayType.Metacode:
				case DisplayType.LineData:
				case DisplayType.HtmlForm:
				case DisplayType.Markup:
				case DisplayType.PrintStream:
				case DisplayType.Archive:
				case DisplayType.Drawing:
				case DisplayType.WebForm:
				case DisplayType.Audio:
				case DisplayType.WebPage:
					docChanged = true;
					// For types stored as a physical file, the old first page is cloned before
					// overwriting, so its file can be removed after the new one is stored.
					if (props.SystemProperties.FileType.UsesPhysicalFile)
					{
						oldDocPage = rend.Pages[0].Clone() as DocumentPage;
					}
					break;

				default:
					break;
			}

			// docChanged is true for the listed display types, which then have their existing
			// pages updated in place.
			UpdateDocument(rend.Document, pages, props, docChanged);
			//
			// Grab a copy and stuff the storage type as an Update rather than an overwrite
			// Further along in the stream the object will be changed as necessary
			//
			DocumentStorageProperties passedProps = props.Clone();
			// The storage type is set to Update on a clone, so the caller's properties keep their
			// original storage type.
			passedProps.DocumentProperties.StorageType = StorageType.Update;
			
			FinishArchival(rend.Document, false);
			// Update this document in the database
			StoreDocument(_session, rend.Document, passedProps);

			// The old file is deleted only after StoreDocument succeeds, and not when the caller
			// asks to keep unused page data.
			if(oldDocPage != null && ! passedProps.DocumentProperties.PreserveUnusedPageDataAfterOverwrite) {
				PlatterManagement.Factory.GetDelete(_session).
				DeletePageFromAllPlatters(oldDocPage, false);
			}
			
			return rend;
		}

		/// <summary>
		/// Archive new document
		/// </summary>
		/// <param name="pageData">Pages used to create <see cref="DocumentPage"/>s</param>
		/// <param name="props">Document storage properties</param>
		/// <returns></returns>
		protected internal virtual Document StoreNewDocument(PageDataList pageData, DocumentStorageProperties props) {
			return privateStoreNewDocument(pageData, props);
		}
		private Document privateStoreNewDocument(PageDataList pageData, DocumentStorageProperties props) {
			DocumentPageList pages = Setup(pageData, props);
			Document doc = CreateDocument(_session, props.DocumentProperties.DocumentType);
			doc.DocumentDate = props.SystemProperties.DocumentDate ?? DataSource.GetDataSourceTime(_session.DataSourceName);
			// Batch ID is initialized to a default 0 (zero), but explicitly set it as we write code.
			doc.BatchID = props.BatchProperties?.BatchID ?? 0;
			Rendition rend;
			// Allow bypassing of normal security permissions (don't throw exceptions)
			using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.RevisionAllowed, DocumentPrivilege.OverwriteAllowed }))
				rend = doc.GetRenditionForLatestRevision(pages[0].FileType);
			foreach (DocumentPage page in pages) {
				// Pages are numbered in list order, starting after any pages the rendition already
				// holds.
				SetPageInfoForRendition(page, rend, rend.Pages.Count);
				rend.AddPageInternal(page);
			}
			if (!string.IsNullOrEmpty(props.DocumentProperties.Comment))
			{
				rend.Comment = props.DocumentProperties.Comment;
				doc.ArchivalComment = props.DocumentProperties.Comment;
			}
			// Explicit keyword records take priority. Keywords are inherited from the source
			// document only when no records are given.
			if (props.KeywordProperties.KeywordRecords != null)
			{
				doc.ApplyKeywordRecords(props.KeywordProperties.KeywordRecords);
			}
			else if (props.DocumentProperties.Document != null)
			{
				switch (props.KeywordProperties.KeywordInheritStyle)
				{
					case DocumentStorageProperties.KeywordInheritStyle.All:
						foreach (Keyword k in props.DocumentProperties.Document.KeywordRecords.Keywords)
						{
							//
							// Get a copy of it
							//
							Keyword createdKey = k.Clone() as Keyword;
							// Inherited keywords are clones flagged new and dirty, so they are
							// stored as rows of the new document and the source's keywords stay
							// unchanged.
							createdKey.IsDirty = true; createdKey.IsNew = true;
							doc.AddKeyword(createdKey);
						}
						break;
					case DocumentStorageProperties.KeywordInheritStyle.Selected:
						foreach (Keyword kwy in props.DocumentProperties.Document.GetKeywordsOfType(props.KeywordProperties.KeywordTypes))
						{
							Keyword createdKey = kwy.Clone() as Keyword;
							createdKey.IsDirty = true; createdKey.IsNew = true;
							doc.AddKeyword(createdKey);
						}
						break;
				}
			}
			if (props.KeywordProperties.ApplyDefaultKeywords)
			{
				DocumentType dt = doc.DocumentType;
				foreach (KeywordRecordType krt in dt.KeywordRecordTypes)
				{
					// Multi-instance records get defaults only in blank keywords. For other record
					// types, a keyword is created only when the document has none of that type.
					if (krt.Type == KeywordStorageType.MultiInstance)
					{
						foreach (KeywordRecord kr in doc.GetKeywordRecordsOfType(krt))
						{
							foreach (Keyword keyword in kr.Keywords)
							{
								if (keyword.Value.IsBlank)
								{
									keyword.Value.TrySetNormalizedValue(keyword.KeywordType.DefaultValue(_session, dt), FailureOptions.IgnoreFailures);
								}
							}
						}
					}
					else
					{
						foreach (KeywordType kt in krt.KeywordTypes)
						{
							if (!doc.GetKeywordsOfType(kt).HasItems())
							{
								IKeywordValue ikv = kt.CreateKeywordValue(_session);
								ikv.TrySetNormalizedValue(kt.DefaultValue(_session, dt), FailureOptions.IgnoreFailures);
								Keyword k = kt.CreateKeyword(_session, ikv);
								doc.AddKeyword(k);
							}
						}
					}
				}
			}
			// Inserting pages forces note copying from the source rendition.
			if (props.PageLayoutProperties.InsertNewPageBeforePage != -1)
			{
				props.DocumentProperties.CopyNotes = true;
			}
			Revision oldRev = null;
			PageRangeSet srcPages = new PageRangeSet();
			// Notes are copied only when a source rendition is given.
			if (props.DocumentProperties.CopyNotes && props.DocumentProperties.Rendition != null)
			{
				Note.CopyNotes(props.DocumentProperties.Rendition,
					rend, props.PageLayoutProperties.PageRange, null);

				if (props.DocumentProperties.SourceDocument != null)
				{
					using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RevisionAllowed))
						oldRev = props.DocumentProperties.SourceDocument.LatestRevision;
					if (props.PageLayoutProperties.SourcePage != null)
					{
						srcPages = PageRangeSet.FromString(props.PageLayoutProperties.SourcePage);
						Note.CopyNotes(oldRev.DefaultRendition, rend, srcPages,
							props.PageLayoutProperties.InsertNewPageBeforePage.ToString());
					}
				}
			}
			// The storage type is forced to New, whatever the caller passed.
			props.DocumentProperties.StorageType = StorageType.New;
			if (props.KeywordProperties.ExpandKeywordSets)
			{
				DocumentTypeProperties dtp = DocumentTypeProperties.GetDocumentTypeProperties(doc.DocumentType);
				// Keysets are expanded for the document type's keyset, using the fixed options
				// passed here.
				Keyset.ExpandKeysets(_session, doc, new KeysetExpansionProperties(dtp.KeysetID, true, -1, "0", KeysetExpansionOptions.Interactive));
			}

			foreach (PageData pd in pageData)
			{
				// Backing file paths are collected so that newDocumentStorage can fill file name
				// keywords from them.
				if (!string.IsNullOrEmpty(pd.GeneralProperties.BackingFile))
				{
					props.SystemProperties.FilePaths.Add(pd.GeneralProperties.BackingFile);
				}
			}
			FinishArchival(doc, false);
			StoreDocument(_session, doc, props);

			return doc;
		}

		/// <summary>
		/// Determine the <see cref="KeywordRecordList"/> to use based on this priority:
		/// <list type="number">
		/// <item><description>the keywords in the properties that were given for the document</description></item>
		/// <item><description>the keyword records in the properties</description></item>
		/// </list>
		/// </summary>
		/// <param name="documentType">Passed in document type</param>
		/// <param name="pageDataList">Collection of <see cref="PageData"/></param>
		/// <param name="filetype">Type of file to be stored</param>
		/// <param name="props">Object to be stored (there are document keywords here)</param>
		/// <returns>A <see cref="KeywordRecordList"/> that has been initialized with keywords or null</returns>
		protected internal virtual KeywordRecordList GetKeywords(DocumentType documentType, PageDataList pageDataList, FileType filetype, DocumentStorageProperties props)
		{
			KeywordRecordList returnKRL = null;
			if (props.KeywordProperties.Keywords != null)
			{
				returnKRL = KeywordRecord.CreateRecordListFromKeywordListFillRecordsWithBlankKeywords(_session,
					documentType, props.KeywordProperties.Keywords);
			}
			else if (props.KeywordProperties.KeywordRecords != null)
			{
				returnKRL = props.KeywordProperties.KeywordRecords;
			}
			return returnKRL;
		}

		/// <summary>
		/// Passed back the extension in the file type or the <see cref="DefaultExtensionString"/> if nothing exists.
		/// </summary>
		/// <param name="pd">Data for the page</param>
		/// <param name="ft">The passed file type</param>
		/// <returns>Name to use along with optional period and standard extension wild card.</returns>
		protected virtual string GetExtension(PageData pd, FileType ft)
		{
			string backingFile = pd.GeneralProperties.BackingFile;
			string fileTypeExtension = ft.Extension;
			string shellExtension = ExtensionString.underscores;

			if (!string.IsNullOrEmpty(backingFile))
			{
				shellExtension = FilePathUtils.GetExtension(backingFile);
			}
			if (!string.IsNullOrEmpty(pd.GeneralProperties.Extension))
			{
				// A leading dot is dropped. For example, ".pdf" becomes "pdf".
				return pd.GeneralProperties.Extension[0].Equals('.') ? pd.GeneralProperties.Extension.Substring(1) : pd.GeneralProperties.Extension;
			}
			// The file type extension is used only when it has no wildcard characters and is not
			// the underscore placeholder. Otherwise the backing file's extension is used.
			if (!string.IsNullOrEmpty(fileTypeExtension) &&
				!fileTypeExtension.Contains("?") &&
				!fileTypeExtension.Contains("*") &&
				!ExtensionString.underscores.Equals(fileTypeExtension))
			{
				return fileTypeExtension;
			}
			if (!string.IsNullOrEmpty(shellExtension))
			{
				return shellExtension;
			}
			// Reached only when the backing file has no extension.
			return DefaultExtensionString;
		}

		/// <summary>
		/// Default extension for this handler if one cannot be found.
		/// </summary>
		/// <returns>Name to use along with optional period and standard extension wild card.</returns>
		protected internal virtual string DefaultExtensionString
		{
			get { return ExtensionString.underscores; }
		}

		/// <summary>
		/// Abstract archival functions do nothing.
		/// </summary>
		/// <param name="rendition">Rendition to finish archiving</param>
		/// <param name="newRevision"><b>True</b> for new revisions, <b>false</b> for renditions.</param>
		protected internal virtual void FinishArchival(Rendition rendition, bool newRevision)
		{ }
		/// <summary>
		/// Abstract archival functions do nothing.
		/// </summary>
		/// <param name="document">Document to finish archiving</param>
		/// <param name="newRevision"><b>True</b> for new revisions, <b>false</b> for overwrite.</param>
		protected internal virtual void FinishArchival(Document document, bool newRevision)
		{ }

		protected internal virtual void UpdateDocumentOnFileTypeChange(Rendition rendition, DocumentStorageProperties props)
		{
			//
			// Deal with the PageData getting the proper form
			// Create new document pages using the page data
			//
			using (PageDataList pdl = new PageDataList())
			{
				DocumentDataProvider ss = new DocumentDataProvider(_session);
				PageData pd = ss.GetDocument(rendition, ContentType.NativeFormat);
				pdl.Add(pd);
				// Pages are rebuilt from the rendition's native content through the migrate path,
				// not the create path.
				rendition.Pages = Setup(pdl, props, true);
			}
			FinishArchival(rendition, false);
			// Rebuilt pages are renumbered from zero and tied back to the rendition and its
			// revision.
			for (int i = 0; i < rendition.Pages.Count; i++)
			{
				rendition.Pages[i].Page = i;
				rendition.Pages[i].RevisionID = rendition.RevisionID;
				rendition.Pages[i].Rendition = rendition;
			}
		}

		/// <summary>
		/// Update existing document pages by directly setting the existing pages in the
		/// rendition with the new document pages.
		/// </summary>
		/// <param name="document">Document containing pages.</param>
		/// <param name="pages">New document pages</param>
		/// <param name="props">Document storage properties</param>
		protected internal void UpdateExistingDocumentPages(Document document, DocumentPageList pages, DocumentStorageProperties props)
		{
			document.ThrowIfActionNotAllowed(DocumentLockActions.Overwrite);

			Rendition rendition;
			if (props.DocumentProperties.ChangeFileType)
			{
				document.ThrowIfActionNotAllowed(DocumentLockActions.ChangeFileType);
				rendition = UpdateIfFileTypeChanged(_session, document, props);
			}
			else
			{
				using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RevisionAllowed))
					rendition = document.LatestRevision.Renditions[pages[0].FileTypeID];
			}

			if (rendition != null)
			{
				// Existing pages are overwritten position by position, so the new list must have
				// exactly as many pages as the rendition.
				if (rendition.Pages.Count != pages.Count)
				{
					throw new InvalidOperationException(string.Format("Update existing document page action failed for document ID {0}: Latest revision's rendition does not match passed in DocumentPageList",
						rendition.DocumentID));
				}
				if (rendition.IsReadOnlyHtml)
				{
					throw new InvalidOperationException(string.Format("Update existing document page action failed for document ID: {0} because the rendition is read-only HTML.",
						rendition.DocumentID));
				}

				for (int i = 0; i < pages.Count; i++)
				{
					var originalPage = pages[i];
					var existingPage = rendition.Pages[i];
					existingPage.RelativePath = originalPage.RelativePath;
					existingPage.DiskgroupID = originalPage.DiskgroupID;
					existingPage.LogicalPlatterID = originalPage.LogicalPlatterID;
					existingPage.Size = originalPage.Size;
					existingPage.PageCount = originalPage.PageCount;
					// Layout settings are keyed by one-based page numbers, so list index 0 reads
					// entry 1.
					SetPageLayoutProperties(existingPage, props, i + 1);
					if (originalPage.ImageType == ImageType.ReadOnlyHTMLForm)
					{
						CoreDocumentPage page = existingPage as CoreDocumentPage;
						existingPage.FileTypeID = (long)Meldanix.FileTypes.ReadOnlyHtml;
						// Read-only HTML pages are switched to the read-only HTML file type. The
						// cast expects a CoreDocumentPage.
						page.SetReadOnlyHtml();
					}
					document.IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Applies the rotation, suppression and flip settings of the page layout properties to the page.
		/// </summary>
		/// <param name="page">The page to update</param>
		/// <param name="props">Document storage properties</param>
		/// <param name="pageID">One-based page number used as key into the layout settings</param>
		protected void SetPageLayoutProperties(DocumentPage page, DocumentStorageProperties props, long pageID)
		{
			// A page without an entry keeps its current rotation, blank setting and flip.
			page.Rotation = props.PageLayoutProperties.PageRotations.ContainsKey(pageID) ? props.PageLayoutProperties.PageRotations[pageID] : page.Rotation;
			page.IsBlank = props.PageLayoutProperties.PageSuppressions.ContainsKey(pageID) ? props.PageLayoutProperties.PageSuppressions[pageID] : page.IsBlank;
			page.Flip = props.PageLayoutProperties.PageFlips.ContainsKey(pageID) ? props.PageLayoutProperties.PageFlips[pageID] : page.Flip;
		}

		/// <summary>
		/// Certain <see cref="Document"/> updates may require document properties to be reset.
		/// </summary>
		/// <param name="document">The document</param>
		/// <param name="pages">Pages converted</param>
		/// <param name="props">Archival information</param>
		/// <param name="updateExistingPage">Update page property</param>
		/// <returns></returns>
		protected internal virtual bool UpdateDocument(Document document, DocumentPageList pages,
			DocumentStorageProperties props, bool updateExistingPage)
		{
			if (updateExistingPage)
			{
				UpdateExistingDocumentPages(document, pages, props);	
			}
			return false;
		}

		/// <summary>
		/// Helper function to combine pages
		/// </summary>
		protected internal virtual DocumentPageList CopyAndAppendPages(Session session, CopyAndAddPagesProperties addPagesProps)
		{
			throw new NotImplementedException("Only fileTypes of image file format may be combined.");
		}

		/// <summary>
		/// Called by Archiver to store the new document to be stored as a standard redacted item.
		/// The archiver object needs to see if redaction was turned on first for itemredaction
		/// stores.
		/// </summary>
		/// <param name="pageData"></param>
		/// <param name="props"></param>
		/// <returns></returns>
		protected internal Document StoreNewStandardRedaction(PageDataList pageData, DocumentStorageProperties props)
		{
			Guard.VerifyArgumentNotNull(props.DocumentProperties.Rendition);
			// The source document must allow both redaction and new document creation before
			// anything is stored.
			props.DocumentProperties.Rendition.Document.ThrowIfActionsNotAllowed(DocumentLockActions.CreateRedacred, DocumentLockActions.NewDocument);
			Document doc = StoreNewDocument(pageData, props);
			itemredaction ir = new itemredaction();
			ir.sourceitemnum = props.DocumentProperties.Rendition.Document.ID;
			ir.sourcedocrevnum = props.DocumentProperties.Rendition.RevisionID;
			ir.destitemnum = doc.ID;
			ir.usernum = _session.User.ID;
			ir.redactiondate = DataSource.GetDataSourceTime(_session.DataSourceName);
			DocumentDataAccess dda = new DocumentDataAccess(_session);
			dda.Save(ir);
			// The original document is deleted after the redaction link row is saved, when the
			// document type asks for it. Delete and modify checks are overridden for this step.
			if (props.DocumentProperties.Rendition.Document.DocumentType.Options.DeleteOriginalRendition)
			{
				using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DocTypeModify | DocumentPrivilege.Delete))
					props.DocumentProperties.Rendition.Document.Delete();
			}
			return doc;
		}

		/// <summary>
		/// Method to get the diskgroup that should be used to store this rendition.
		/// [USAGE: as a wrapper for the three DiskgroupID methods used to store files.]
		/// </summary>
		/// <remarks>
		/// 1st preference = institution default diskgroup.
		/// 2nd preference = scan queue diskgroup ID
		/// 3rd preference = diskgroup ID in properties
		/// 4th preference = document type diskgroup ID
		/// 5th preference = diskgroup ID from first DocumentPage of the specified Rendition
		/// 6th preference = properties.SystemProperties.DiskgroupID
		/// </remarks>
		/// <param name="session">The session.</param>
		/// <param name="rendition">The rendition.</param>
		/// <returns>The diskgroup ID that should be used to store the rendition.</returns>
		public static long GetDiskgroupIDForStorage(Session session, Rendition rendition)
		{
			// A new set of properties is built around the rendition, so only the institution,
			// document type and first-page rules can supply a disk group here. The scan queue and
			// override values are left at their defaults.
			DocumentStorageProperties props = new DocumentStorageProperties();
			props.DocumentProperties.DocumentType = rendition.Document.DocumentType;
			props.DocumentProperties.Rendition = rendition;
			return getDiskgroupIDForStorage(session, props);
		}

		/// <summary>
		/// Method to get the diskgroup that should be used to store this document.
		/// [USAGE: as a wrapper for the three DiskgroupID methods used to store files.]
		/// </summary>
		/// <remarks>
		/// 1st preference = institution default diskgroup.
		/// 2nd preference = scan queue diskgroup ID
		/// 3rd preference = diskgroup ID in properties
        /// 4th preference = document type diskgroup ID
		/// 5th preference = diskgroup ID from first DocumentPage of the specified Rendition
		/// 6th preference = properties.SystemProperties.DiskgroupID
		/// </remarks>
		/// <param name="session">The session.</param>
		/// <param name="props">Document storage properties</param>
		/// <returns>The diskgroup ID that should be used to store the document.</returns>
		public static long GetDiskgroupIDForStorage(Session session, DocumentStorageProperties props)
		{
			return getDiskgroupIDForStorage(session, props);
		}
		private static long getDiskgroupIDForStorage(Session session, DocumentStorageProperties props)
		{
			// Batch, document and system properties are all required, even when an earlier rule
			// would return before they are used.
			Guard.VerifyArgumentNotNull(props);
			Guard.VerifyArgumentNotNull(props.BatchProperties);
			Guard.VerifyArgumentNotNull(props.DocumentProperties);
			Guard.VerifyArgumentNotNull(props.SystemProperties);

			// The institution's default disk group overrides everything else, but only when
			// institution support is enabled and the user's institution has a positive disk group
			// ID.
			if (SystemProperties.GetSystemProperties(session.DataSourceName).InstitutionLevel
				!= InstitutionLevel.Disabled)
			{
				Institution inst = Institution.GetInstitutions(session.DataSourceName)
					.Find(session.User.InstitutionID);
				if (inst != null && inst.DefaultDiskgroupID > 0)
				{
					return inst.DefaultDiskgroupID;
				}
			}

			// The scan queue comes second. It is read from the batch properties or, failing that,
			// from the batch named by BatchID.
			ScanQueue sq = getScanQueue(session, props.BatchProperties);
			if (sq != null && sq.DiskGroupID > 0)
			{
				return sq.DiskGroupID;
			}

			// We have no diskgroup now, so lets assume the override passed in via props
			if (props.SystemProperties.DiskgroupID > 0)
			{
				return props.SystemProperties.DiskgroupID;
			}

			// Finally, we have no diskgroup from the override, so let's use the doc type diskgroup id
			DocumentType dt = props.DocumentProperties.DocumentType;
			if (dt != null && dt.DiskgroupID > 0)
			{
				return dt.DiskgroupID;
			}

			// Last resort, find the first page we can of this document type and
			// see what diskgroup it's in, because odds are 90% of all images in a document
			// type will be in the same diskgroup
			Rendition rend = props.DocumentProperties.Rendition;
			// PagesLoaded is checked before reading the first page, so this last fallback never
			// loads pages just to pick a disk group.
			if (rend != null && rend.PagesLoaded && rend.Pages[0].DiskgroupID > 0)
			{
				return rend.Pages[0].DiskgroupID;
			}

			// When this line is reached, SystemProperties.DiskgroupID is zero or negative, because
			// a positive value would already have been returned above. Callers can get a
			// non-positive ID back.
			return props.SystemProperties.DiskgroupID;
		}

		private static ScanQueue getScanQueue(Session session, DocumentStorageProperties.DSPBatchProperties batchProperties)
		{
			ScanQueue sq = batchProperties.ScanQueue;
			if (sq == null)
			{
				BatchScan batch = BatchScan.FromID(session, batchProperties.BatchID);
				if (batch != null)
				{
					sq = batch.ScanQueue;
				}
			}
			return sq;
		}

		/// <summary>
		/// Takes a new <see cref="Document"/> object and stamps it with user and id.
		/// </summary>
		/// <param name="docType">The passed in document type</param>
		/// <returns>A document object</returns>
		public static Document CreateDocument(Session session, DocumentType docType)
		{
			Document document = docType.CreateDocument(session);
			document.UserID = session.User.ID;
			// Every new document gets its ID from the legacy item key before anything else is
			// stored.
			document.ID = KeyGenerator.GenerateLegacyKey(session.DataSourceName, LegacyKeys.item);
			return document;
		}

		/// <summary>
		/// Given the passed in document object and the properties passed in
		/// translates them into the document object.
		/// </summary>
		/// <param name="session">System session</param>
		/// <param name="document">Document to have keywords stored to</param>
		/// <param name="properties">Stores currently passed in with properties object</param>
		/// <returns><b>true</b> if keywords were applied to the document</returns>
		public static bool StoreKeywordsOnDocument(Session session, Document document, DocumentStorageProperties properties)
		{
			bool originalLogKeywordChangesValue = document.LogKeywordChanges;
			bool keywordsChanged = false;

			Meldanix.Core.EventManager.DocumentEventProperties docProperties = new EventManager.DocumentEventProperties();
			EventManager.DocumentEventFlags flags = EventManager.DocumentEventFlags.None;
			// The lock is checked with NoActionPermitted before any keyword is stored.
			document.ThrowIfActionNotAllowed(DocumentLockActions.NoActionPermitted);

			document.LogKeywordChanges = !properties.SystemProperties.SkipKeywordLogging;
			long previousInstitution = document.Institution;
			if (document.StoreKeywords(properties.KeywordProperties, false))
			{
				keywordsChanged = true;
				flags |= EventManager.DocumentEventFlags.Keywords;

				// When the keyword change moved the document to another institution, it is saved
				// here. Auto-naming already triggers a save below, so this save is skipped in that
				// case.
				if (document.Institution != previousInstitution
					&& !document.AutoNameChanged) // No need to resave if autonaming resaved already
				{
					document.Save();
				}
			}

			// Keyword change logging is restored before the name save, so only the keyword store
			// follows SkipKeywordLogging.
			document.LogKeywordChanges = originalLogKeywordChangesValue;

			if (document.AutoNameChanged)
			{
				flags |= EventManager.DocumentEventFlags.Name;
				document.Save();
			}

			// Skip sending events if that flag is set or we didn't change anything
			if (properties.SystemProperties.NotifyListeners && flags != 0)
			{
				Meldanix.Core.EventManager.OnDocumentEvent(session, document, EventManager.DocumentEventType.UpdateDocument, flags, docProperties);
			}
			if (!FlagUtility.IsFlagSet(properties.StorageOptions, StorageOptions.SkipAutoFoldering))
			{
				FolderManager.GetFolderManager(session).CreateFolderHierarchyForDocument(document, true, true);
			}
			return keywordsChanged;
		}

		/// <summary>
		/// Given the passed in document object and the properties passed in
		/// translates them into the document object and stores it to disk
		/// </summary>
		/// <param name="document">Document to store</param>
		/// <param name="properties">Store properties</param>
		public static void StoreDocument(Session session, Document document, DocumentStorageProperties properties)
		{
			bool originalLogKeywordChangesValue = document.LogKeywordChanges;

			verifyInput(document, properties);

			EventManager.DocumentEventProperties docProperties = new EventManager.DocumentEventProperties();
			EventManager.DocumentEventType eventType = getChangeEvent(properties);

			docProperties.StoreDocumentOptions = properties.StorageOptions;
			DocumentType docType = document.DocumentType;

			// For new documents, or when keyword logging is skipped, keyword change logging is
			// turned on only if the scan queue asks for it. Updates without that option keep the
			// document's own setting.
			if (FlagUtility.IsFlagSet(properties.StorageOptions,
				StorageOptions.SkipKeywordLogging) || properties.DocumentProperties.StorageType == StorageType.New)
			{
				// Setting the LogKeywordChanges to true if there is a ScanQueue
				// and its LogKeywordModifications is true.
				document.LogKeywordChanges = properties.BatchProperties.ScanQueue != null
											 && properties.BatchProperties.ScanQueue.LogKeywordModifications;
			}

			// Now write out the flags string so listeners can take their turn
			EventManager.DocumentEventFlags flags = EventManager.DocumentEventFlags.None;

			switch (properties.DocumentProperties.StorageType)
			{
				case StorageType.New:
					// Auto-fill keyset data is stored for new documents when the system property
					// is on. The StoreKeysetData option below can store it a second time on the
					// same call.
					newDocumentStorage(session, document, properties, docType);
					if (SystemProperties.GetSystemProperties(session.DataSourceName).StoreAutoFillKeySetOnImport)
					{
						if (properties.KeywordProperties.KeywordRecords?.Keywords != null)
						{
							storeKeySetData(session, properties, document);
						}
					}
					break;

				case StorageType.Update:
					flags = updateDocumentStorage(document, properties, docType, docProperties);
					break;

				default:
					break;
			}

			if (properties.KeywordProperties.StoreKeysetData)
			{
				if (properties.KeywordProperties.KeywordRecords?.Keywords != null)
				{
					storeKeySetData(session, properties, document);
				}
			}

			// saveDocument writes the document, and its flags are merged with the ones collected
			// from the update. Events, foldering, migration and commit all run after this save.
			flags |= saveDocument(session, document, properties);

			// SkipAll suppresses only the change event. Foldering, migration and commit still run
			// unless their own options say otherwise.
			if (!FlagUtility.IsFlagSet(properties.StorageOptions, StorageOptions.SkipAll))
			{
				Meldanix.Core.EventManager.OnDocumentEvent(session, document, eventType, flags, docProperties);
			}

			if (!FlagUtility.IsFlagSet(properties.StorageOptions, StorageOptions.SkipAutoFoldering))
			{
				FolderManager.GetFolderManager(session).CreateFolderHierarchyForDocument(document, true, true);
			}

			// Disk group migration runs after the save and before commit. When the scan queue
			// delays migration, migrateDocumentToDiskGroup does nothing.
			migrateDocumentToDiskGroup(session, document, properties.BatchProperties.ScanQueue);

			if (properties.DocumentProperties.CommitDocument)
			{
				Factory.GetCommit(session).CommitDocument(document);
			}

			// The caller's LogKeywordChanges value is put back only on a normal return.
			document.LogKeywordChanges = originalLogKeywordChangesValue;
		}

		private static void storeKeySetData(Session session, DocumentStorageProperties properties, Document document)
		{
			// When the document type has a keyset, only that keyset is filled. Otherwise every
			// keyword type that has its own keyset fills that keyset with the full keyword list.
			if(document.DocumentType.KeysetID > 0)
			{
				storeKeysetDataIfDoesNotExist(session, document.DocumentType.KeysetID, properties.KeywordProperties.KeywordRecords.Keywords);
				return;
			}
			foreach (var keyword in properties.KeywordProperties.KeywordRecords.Keywords)
			{
				if(keyword.KeywordType != null)
				{
					if(keyword.KeywordType.KeysetID > 0)
					{
						storeKeysetDataIfDoesNotExist(session, keyword.KeywordType.KeysetID,
						properties.KeywordProperties.KeywordRecords.Keywords);
					}
				}
			}
		}

		private static EventManager.DocumentEventType getChangeEvent(DocumentStorageProperties properties)
		{
			EventManager.DocumentEventType eventType = EventManager.DocumentEventType.Unknown;
			switch (properties.DocumentProperties.StorageType)
			{
				case StorageType.New:
					eventType = EventManager.DocumentEventType.ArchiveDocument;
					break;

				case StorageType.Update:
					eventType = EventManager.DocumentEventType.UpdateDocument;

					break;

				default:
					// Only New and Update produce an event type. Any other storage type stops
					// StoreDocument before anything is saved.
					throw new InvalidOperationException("The flags variable contained an unexpected value: (" +
						properties.DocumentProperties.StorageType.ToString() + ").");
			}
			return eventType;
		}

		/// <summary>
		/// Verify the given information
		/// </summary>
		/// <param name="document">The document to store</param>
		/// <param name="properties">The document properties</param>
		private static void verifyInput(Document document, DocumentStorageProperties properties)
		{
			switch (properties.DocumentProperties.StorageType)
			{
				case StorageType.New:
					if (document.ID == 0)
					{
						throw new InvalidOperationException("Cannot store a document as new without a valid DocID.");
					}
					break;

				case StorageType.Reindex:
					if (document.ID == 0)
					{
						throw new InvalidOperationException("Unable to re-index an unindexed document.");
					}
					break;

				case StorageType.Update:
					if (document.ID <= 0)
					{
						throw new InvalidOperationException(string.Format("Invalid document id #({0}) specified.", document.ID));
					}
					// An Update on a document that has never been saved is turned into New, so
					// getChangeEvent and saveDocument treat it as a creation.
					if (document.IsNew)
					{
						properties.DocumentProperties.StorageType = StorageType.New;
					}
					else
					{
						properties.DocumentProperties.StorageType = StorageType.Update;
					}
					break;
			}

			using (document.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.RevisionAllowed, DocumentPrivilege.OverwriteAllowed }))
			{
				// A document whose default rendition of the latest revision has no pages is never
				// stored.
				if (document.DefaultRenditionOfLatestRevision.Pages.Count == 0)
				{
					throw new InvalidOperationException("StoreDocument() failed. Cannot store a document that does not have any pages.");
				}
			}

			// Only storage other than New needs the overwrite lock check.
			if (properties.DocumentProperties.StorageType != StorageType.New)
			{
				document.ThrowIfActionNotAllowed(DocumentLockActions.Overwrite);
			}
		}

		private static EventManager.DocumentEventFlags updateDocumentStorage(Document document, DocumentStorageProperties properties, DocumentType documentType, EventManager.DocumentEventProperties eventProperties)
		{
			EventManager.DocumentEventFlags flags = EventManager.DocumentEventFlags.None;
			// did someone call SetDocumentDate
			if (document.SetDocumentDateCalled)
			{
				// Assigning flags here, rather than OR-ing them, is fine because flags starts as
				// None.
				flags = EventManager.DocumentEventFlags.DocumentDate;
			}
			if (properties.DocumentProperties.ReindexDocument)
			{
				flags |= EventManager.DocumentEventFlags.Reindex;
			}
			// Did someone call ChangeDocumentType?
			if (documentType != null && document.DocumentTypeID != document.PreviousDocumentTypeID)
			{
				// Save to log (that this doc type has changed)
				flags |= EventManager.DocumentEventFlags.DocumentType;
				eventProperties.PreviousDocumentTypeID = document.PreviousDocumentTypeID;
			}
			return flags;
		}

		private static void newDocumentStorage(Session session, Document document, DocumentStorageProperties properties, DocumentType documentType)
		{
			//
			// Deal with adding the source document name to the document (by document type keyword setting)
			//
			if (documentType != null)
			{
				// The file name keyword is filled from the backing file paths unless the batch
				// uses disconnected scanning or is an index-note-only batch.
				BatchScan batch = BatchScan.FromID(session, properties.BatchProperties.BatchID);
				if(properties.SystemProperties.FilePaths != null)
				{
					if (batch == null || !batch.DisconnectedScanning)
					{
						if (properties.BatchProperties?.CustomBatchFlags != CustomBatchFlags.IndexNoteOnly)
						{
							if (properties.KeywordProperties?.KeywordRecords?.Keywords != null)
							{
								foreach (String filePath in properties.SystemProperties.FilePaths)
								{
									//
									// filename store option - scan/import from batch method is dependant
									// on this keyword's "ProcessFileName" value having been set in the
									// document type administration tool.
									//
									foreach (KeywordType ktFilename in documentType.KeywordTypes)
									{
										if (ktFilename.ProcessFileName)
										{
											//
											// if there are no keywords already in the document that are of
											// this keyword type then we'll add this filename to the document
											// unless there are already keywords. Because we are looking for ANY keywords
											// of a given keyword type, we need to take blanks into account. They will show but have no value
											// so we account for blanks.
											KeywordList ktFilenameKeywords = properties.KeywordProperties.KeywordRecords.Keywords.
												GetKeywordsOfType(ktFilename);

											// A keyword type counts as empty when it has no
											// keywords or only one blank keyword. Otherwise an
											// existing value is kept and no file name keyword is
											// added.
											if (ktFilenameKeywords.Count == 0 ||
												(ktFilenameKeywords.Count == 1 &&
													ktFilenameKeywords.IsKeywordPresent(Keyword.CreateNewKeyword(session, ktFilename)))
												)
											{
												string fn = System.IO.Path.GetFileName(filePath);
												// create a keyword for this filename
												Keyword k = ktFilename.CreateKeyword(session);

												// make sure the value isn't too long
												if (fn.Length > ktFilename.MaximumLength)
												{
													// A long file name is cut to the keyword's maximum
													// length. For example, with a maximum of 10,
													// "scan_of_invoice.tif" becomes "scan_of_in".
													fn = fn.Substring(0, OnBaseUtility.ConvertToInt32(ktFilename.MaximumLength));
												}
												// Set the value
												k.SetValue(fn);

												// Add the keyword to the document
												document.AddKeyword(k);
											}
										}
									}
								}
							}
						}
					}
				}
				//
				// Deal with institutional information
				//
				document.applyInstitutionalData(properties.SystemProperties.InstitutionIDForSuperUser);
				// Given geo locations are saved first. A location read from the first page's image
				// metadata is saved as well.
				if (document.DocumentType.GeoLocationEnabled)
				{
					if (properties.DocumentProperties != null && properties.DocumentProperties.GeoLocations != null)
					{
						foreach (GeoLocation gl in properties.DocumentProperties.GeoLocations)
						{
							gl.DocumentID = document.ID;

							GeoLocation.Save(session.DataSourceName, gl);
						}
					}
					GeoLocation geoLocation = parseGeoLocationFromDocument(session, document, properties);
					if (geoLocation != null)
					{
						GeoLocation.Save(session.DataSourceName, geoLocation);
					}
				}
			}
			// Status is set from the properties for every new document, even when the document
			// type is null.
			document.Status = properties.DocumentProperties.DocumentStatus;
		}


		private static GeoLocation parseGeoLocationFromDocument(Session session, Document doc, DocumentStorageProperties props)
		{
			FileType fileType = props.SystemProperties.FileType;

			// Metadata is only read for Image display types, and for PDF display types other than
			// highlight text.
			if (fileType.DisplayType != DisplayType.Image
				&& (fileType.DisplayType != DisplayType.PDF || fileType.FileTypeID == FileTypes.HighlightTextFormat))
			{
				return null;
			}

			try
			{
				// Only the first page of the default rendition of the latest revision is read for
				// location metadata.
				DocumentPage page = doc.DefaultRenditionOfLatestRevision.Pages[0];
				using (Stream stream = DiskgroupDataProviderFactory.Create(session).GetDiskgroupData(page))
				{
					if (stream == null)
					{
						return null;
					}
					IImageMetadataProvider imageMetadataProvider = ImageMetadataProviderFactory.Create(stream);
					IImageGpsMetadataProvider imageGpsMetadataProvider = ImageGpsMetadataProviderFactory.Create(imageMetadataProvider);
					GeoLocation geoLocation = imageGpsMetadataProvider.GetGeoLocation();
					if (geoLocation != null)
					{
						geoLocation.DocumentID = doc.ID;
					}
					return geoLocation;
				}
			}
			catch (Exception)
			{
				// Any failure reading the metadata means no location is stored
				return null;
			}
		}

		private static EventManager.DocumentEventFlags saveDocument(Session session, Document document, DocumentStorageProperties properties)
		{
			EventManager.DocumentEventFlags flags = EventManager.DocumentEventFlags.None;
			// When keywords are not processed or not stored, the document is still auto-named, so
			// that a name change is flagged and logged.
			if (properties.KeywordProperties.ProcessKeywords && document.StoreKeywords(properties.KeywordProperties, false, properties.KeywordProperties.RefreshKeywords))
			{
				flags |= EventManager.DocumentEventFlags.Keywords;
			}
			else
			{
				// Need to autoname here.. CV moved this out of the block above. 
				// Need to tell VTR that autoname was done so they can log it.. otherwise it won't show up in the modification log.
				document.AutoName();
			}

			if (document.AutoNameChanged)
			{
				flags |= EventManager.DocumentEventFlags.Name;
			}
			if ((properties.DocumentProperties.Rendition != null) && properties.DocumentProperties.Rendition.HasPendingFileTypeChange)
			{
				flags |= EventManager.DocumentEventFlags.FileType;
			}

			// tell the document object to update from pages
			bool pagesModified = false; // set to true if any pages are new or updated
			if (document.GetPagesModified())
			{
				flags |= EventManager.DocumentEventFlags.PagesModified;
				pagesModified = true; // some.... any of the renditions has pages modified.
			}

			//
			// Let's see if the DocumentTypeRevisionID was set. If so, set the property to the function's parameter value
			//
			if (properties.DocumentProperties.DocumentTypeRevisionID.HasValue)
			{
				//
				// Let's verify that the document type revision id is not newer than
				// the one on the DocumentType.
				//
				if (properties.DocumentProperties.DocumentTypeRevisionID.Value <= document.DocumentType.RevisionID)
				{	// Preemptive validation that avoids purged DT revision issues
					document.DocumentTypeRevisionID = properties.DocumentProperties.DocumentTypeRevisionID.Value;
				}
			}
			if (properties.DocumentProperties.ReindexDocument)
			{
				// On reindex, the dynamic retention expiration date is reset to the empty time
				// value.
				DateTime docExpirationDate = Meldanix.BelviZaEmptyTime.Value;
				document.SetDynamicRetentionExpirationDate(docExpirationDate);
			}

			// pass all this off to the document to store the actual finished product
			document.Save();

			// Now that we have achieved a savepoint, feel free to post to the modification log (assuming we're supposed
			// to post to it)
			if (properties.SystemProperties.AllowLogging)
			{
				if (properties.DocumentProperties.StorageType == StorageType.New)
				{
					// A new document with a source rendition is logged as a page copy from that
					// document. Without one, it is logged as a creation.
					if (properties.DocumentProperties.Rendition != null)
					{
						// We are copying someone else's item
						DocumentPageCopied copied = AuditEntry.NewEntry<DocumentPageCopied>(session);
						copied.Document = document;
						copied.OriginalDocumentBatchID = properties.DocumentProperties.Rendition.Document.BatchID;
						copied.OriginalDocumentID = properties.DocumentProperties.Rendition.Document.ID;
						copied.Save();
					}
					else
					{
						DocumentCreated created = AuditEntry.NewEntry<DocumentCreated>(session);
						created.Document = document;
						created.Save();
					}
				}
				else if (properties.DocumentProperties.StorageType == StorageType.Update)
				{
					// Only log the overwrite when pages were modified
					if (pagesModified)
					{
						DocModOverwrite overwrite = AuditEntry.NewEntry<DocModOverwrite>(session);
						overwrite.Document = document;
						overwrite.Save();
					}
				}
			}
			return flags;
		}

		private static void storeKeysetDataIfDoesNotExist(Session session, long keysetId, KeywordList keywordList)
		{
			Keyset newKeySet = Keyset.GetKeysets(session.DataSourceName).Find(keysetId);
			if (newKeySet != null)
			{
				newKeySet.StoreDataIfItDoesntExist(session, keywordList);
			}
		}

		/// <summary>
		/// Method to copy the object given.
		/// </summary>
		/// <param name="session">User session</param>
		/// <param name="sourceDocument">Document to copy from</param>
		/// <param name="properties">Properties definition</param>
		/// <returns>Copied document</returns>
		public static Document CopyDocument(Session session, Document sourceDocument, DocumentStorageProperties properties)
		{
			Guard.VerifyArgumentNotNull(sourceDocument, "CoreDocument");
			Guard.VerifyArgumentNotNull(properties, "properties");

			Document doc = CreateDocument(session, sourceDocument.DocumentType);
			properties.DocumentProperties.DocumentType = doc.DocumentType;

			// oldDocID holds the key that CreateDocument just generated for the new document,
			// taken before SetItemData overwrites it. The xml document and form instance copies
			// below are also tied to this value.
			long oldDocID = doc.ID;
			DateTime createDate = doc.DateStored;

			DocumentDataAccess dda = new DocumentDataAccess(session);
			itemdata id = dda.GetItemData(sourceDocument.ID);
			// Set to zero so all the revisions/renditions get copied
			id.maxdocrev = 0;
			doc.SetItemData(id);

			// SetItemData copies the source item row, which carries the source document's ID. The
			// ID generated for the new document is put back here, along with the new batch and
			// stored date, so the copy does not collide with the source.
			doc.ID = oldDocID;
			doc.BatchID = properties.BatchProperties.BatchID;
			doc.DateStored = createDate;
			// IsNew and IsDirty make the later save insert the copy as a new item rather than
			// update the source row.
			doc.IsDirty = true;
			doc.IsNew = true;

			// The document type is taken from the source document, so the copy keeps the source's
			// type and renditionable option.
			DocumentType docType = sourceDocument.DocumentType;
			bool renditionable = false;

			if (docType != null)
			{
				doc.SetDocumentType(docType);
				renditionable = docType.Options.Renditionable;
			}

			// Copy pages if the page range contains any...
			DocumentPageList pages;
			if (properties.PageLayoutProperties.PageRange == null)
			{
				// Copy whole document if not specified...
				properties.PageLayoutProperties.PageRange = new PageRangeSet();
				// Allow bypassing of normal security permissions (don't throw exceptions)
				using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.RevisionAllowed, DocumentPrivilege.OverwriteAllowed }))
				{
					// Page numbers are zero based, so a three page default rendition yields the
					// range 0 to 2. A source with no pages leaves the range empty, and no page is
					// copied.
					if (sourceDocument.DefaultRenditionOfLatestRevision.Pages.Count > 0)
						properties.PageLayoutProperties.PageRange.AddRange(0, sourceDocument.DefaultRenditionOfLatestRevision.Pages.Count - 1);
				}
			}

			List<long> pageList = properties.PageLayoutProperties.PageRange.ToPageList();
			pages = new DocumentPageList();
			foreach (long i in pageList)
			{
				int pageNumber = (int)i;
				// Allow bypassing of normal security permissions (don't throw exceptions)
				DocumentPage docPage;
				using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.RevisionAllowed, DocumentPrivilege.OverwriteAllowed }))
				{
					// Page numbers in the range index straight into the source's default rendition
					// of its latest revision. Any other rendition is handled further down.
					docPage = sourceDocument.DefaultRenditionOfLatestRevision.Pages[pageNumber];
				}
				// A page number that gives no page stops the copy before anything has been written
				// to a disk group.
				if (docPage == null)
				{
					throw new InvalidOperationException("Document Page specified in Page Range is invalid: Page #: " + pageNumber.ToString());
				}
				DocumentPage newDP = docPage.Clone() as DocumentPage;
				// Each copied page gets the target batch and is flagged new, so it is inserted as
				// a fresh page row for the copy.
				newDP.BatchID = properties.BatchProperties.BatchID;
				newDP.IsNew = true;
				newDP.IsDirty = true;
				pages.Add(newDP);
			}

			// A revision is only created when at least one page was selected. With an empty range,
			// the copy has no revision to hang pages on.
			if (pages.Count > 0)
			{
				doc.CreateRevision(pages[0].FileTypeID);
			}

			if (renditionable)
			{
				//
				// Ok now do the work the database object didn't do.
				//
				// Allow bypassing of normal security permissions (don't throw exceptions)
				using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RevisionAllowed))
				{
					foreach (Rendition r in sourceDocument.LatestRevision.Renditions)
					{
						// Xml, VirtualDocument and Vol renditions are not carried over. This
						// matches the display types GetStorageHandler refuses to store.
						if (r.FileType.DisplayType != DisplayType.Xml
							&& r.FileType.DisplayType != DisplayType.VirtualDocument
							&& r.FileType.DisplayType != DisplayType.Vol)
						{
							// Allow bypassing of normal security permissions (don't throw exceptions)
							using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.RevisionAllowed, DocumentPrivilege.OverwriteAllowed }))
							{
								//
								// only change the renditions that aren't the source document
								//

								if (r.FileType.ID != sourceDocument.DefaultRenditionOfLatestRevision.FileType.ID)
								{
									foreach (DocumentPage dp in r.Pages)
									{
										DocumentPage newDP = dp.Clone() as DocumentPage;
										newDP.BatchID = properties.BatchProperties.BatchID;
										newDP.IsNew = true;
										newDP.IsDirty = true;
										pages.Add(newDP);
									}
								}
							}
							// A rendition row is added for every carried-over rendition, including
							// the default one. Its pages are attached in the loop further down.
							addRenditionToDocument(session, doc, r, createDate);
						}
					}
				}
			}

			// Now copy the pages to their final destination
			IArchival archival = Factory.GetArchival(session);
			long diskgroup = GetDiskgroupIDForStorage(session, properties);
			// All selected pages, from every rendition, are copied into one disk group picked by
			// GetDiskgroupIDForStorage before they are attached to renditions.
			archival.CopyDocumentPageListToDiskGroup(diskgroup, pages);

			// Add 'em to each rendition
			bool fromTextFile = false;
			bool fromCVMainframeFile = false;
			foreach (DocumentPage page in pages)
			{
				Rendition rend;
				using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.RevisionAllowed, DocumentPrivilege.OverwriteAllowed }))
					rend = doc.LatestRevision.GetRendition(page.FileTypeID);
				// Each page takes the next number in its target rendition, counting the pages
				// already attached. Pages are numbered in list order within each file type.
				SetPageInfoForRendition(page, rend, rend.Pages.Count);
				rend.AddPageInternal(page);

				//
				// Notify the doc of a couple of things
				//
				if (page.FileType.DisplayType == DisplayType.XmlDoc || page.FileType.DisplayType == DisplayType.XmlText)
				{
					fromTextFile = true;
				}
				else if(page.FileType.DisplayType == DisplayType.WebForm)
				{
					fromCVMainframeFile = true;
				}
			}
			//
			// If we need to grab the title page, we need to iterate over pages that were copied
			// and grab XMLDoc pages.. There can be many, but XMLDocs are going to be a single
			// result.
			//
			if(fromTextFile)
			{
				xmldocument xd = dda.GetXmlDocument(sourceDocument.ID, sourceDocument.MaximumRevisionID);
				if(xd != null)
				{
					//
					// There can only be one xml doc.
					//
					xd.itemnum = oldDocID;
					// Zero numbers and IsNew make the save insert a new xml document row for the
					// copy instead of updating the source's row.
					xd.xmldocnum = 0;
					xd.docrevnum = 0;
					xd.IsNew = true;
					dda.Save(xd);
				}
			}
			if (fromCVMainframeFile)
			{
				UnityFormDataAccess ufda = new UnityFormDataAccess(session.DataSourceName);
				FenteLor.ufforminstance ufi = ufda.GetFormInstanceByDocumentID(sourceDocument.ID);
				if (ufi != null)
				{
					//
					// There can only be one form instance.
					//
					FenteLor.ufforminstance newUFI = new FenteLor.ufforminstance();
					newUFI.ufformnum = ufi.ufformnum;
					newUFI.formrevnum = ufi.formrevnum;
					newUFI.itemnum = oldDocID;
					newUFI.ufinstancetype = ufi.ufinstancetype;
					newUFI.ufitemtype = ufi.ufitemtype;
					newUFI.ufobjectnum = ufi.ufobjectnum;
					newUFI.uflang = ufi.uflang;
					ufda.Save(newUFI);
				}
			}
			// Copy note for notes only document
			copyKeywordsToDocumentIfApplicable(properties, sourceDocument, doc);
			if (properties.DocumentProperties.CopyNotes)
			{
				using (doc.Notes.WritableContext())
				{
					foreach (Note n in Note.GetNotes(sourceDocument, false))
					{
						Note newNote = n.CloneAsTemplate(session);
						newNote.DocumentRevisionID = doc.LatestRevisionID;
						newNote.OverrideDocumentID(doc.ID);
						doc.Notes.Add(newNote);
					}
				}
			}

			DocumentStorageProperties dsp = properties.Clone();
			dsp.DocumentProperties.StorageType = StorageType.New;
			// The copy is always stored as New, whatever storage type the caller set. A clone is
			// used so the caller's properties are not changed.
			StorageHandler.StoreDocument(session, doc, dsp);

			// we do this to ensure that all the props are set. do not remove
			// Allow bypassing of normal security permissions (don't throw exceptions)
			using (session.Security.OverrideDocumentQuerySecurityChecks())
				doc = Document.FromID(session, doc.ID);
			return doc;
		}

		/// <summary>
		/// Set the docId, revId, and pageId 'foreign' columns in the Document Page object.
		/// </summary>
		/// <param name="page"><see cref="DocumentPage"/> to set these on</param>
		/// <param name="rend">The <see cref="Rendition"/> that the page belongs to</param>
		/// <param name="pageID">Page number that it belongs on</param>
		public static void SetPageInfoForRendition(DocumentPage page, Rendition rend, long pageID)
		{
			page.DocumentID = rend.Document.ID;
			page.RevisionID = rend.RevisionID;
			page.FileTypeID = rend.FileTypeID;
			page.Page = pageID;
		}

		#region Copy Document Helper Functions

		private static void addRenditionToDocument(Session session, Document document, Rendition rend, DateTime docCreationDate)
		{
			revnotetable prn = rend.revnotetable.Clone() as revnotetable;
			prn.itemnum = document.ID;
			prn.docrevnum = 0;
			//
			// Use the document creation date as the revision date.
			prn.docrevdate = docCreationDate;

			// Allow bypassing of normal security permissions (don't throw exceptions)
			using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RevisionAllowed))
			{
				Rendition newRend = new Rendition(session, document.LatestRevision, prn);
				newRend.IsNew = true;

				// If we already have a rendition with this filetype, throw it out.
				Rendition match = document.LatestRevision.Renditions.Find(prn.filetypenum);
				// A rendition of the same file type that is already on the target's latest
				// revision is replaced by the copied one, so each file type appears only once.
				if (match != null) {
					document.LatestRevision.Renditions.Remove(match);
				}
				document.LatestRevision.Renditions.Add(newRend);
			}
		}

		#endregion Copy Document Helper Functions
		/// <summary>
		/// Deletes pages from the document. Executes on the rendition that is passed in.
		/// </summary>
		/// <param name="session">User session</param>
		/// <param name="rendition">Document rendition object</param>
		/// <param name="pages">List of pages to delete</param>
		public static void DeletePagesFromRendition(Session session, Rendition rendition, PageRangeSet pages, ScanQueue scanQueue = null)
		{
			performPageRemovalAndSaveDocument(rendition, pages, DocumentEditor.Action.OverwriteRendition, scanQueue: scanQueue);
		}

		/// <summary>
		/// Deletes pages from a rendition. Executes on a new revision of the document.
		/// </summary>
		/// <param name="session">User session</param>
		/// <param name="rendition">Pages from which to be deleted</param>
		/// <param name="pages">List of pages to delete</param>
		/// <param name="comment">Revision comment</param>
		public static void DeletePagesFromRevision(Session session, Rendition rendition, PageRangeSet pages, string comment)
		{
			performPageRemovalAndSaveDocument(rendition, pages, DocumentEditor.Action.NewRevision, comment);
		}

		/// <summary>
		/// Method to append one image rendition to another image rendition in the same document.
		/// Notice - due to the nature of the task. This method will attempt to purge the document
		///	that sourceRendition was a part of.  Please make certain to avoid using sourceRendition
		///	after calling this method as the singleton objects for this item might not be available
		/// after this method has completed.
		/// </summary>
		/// <param name="session">CoreSession under which the rendition operations are under.</param>
		/// <param name="sourceRendition">Rendition containing the pages to archive on the destinationRendition.</param>
		/// <param name="destinationDocument">The document you wish to archive the sourceRendition's pages onto.</param>
		/// <param name="purgeIncomingDocument">Specified whether or not to attempt to remove the sourceRenditions document. Do not use source rendition after this point.</param>
		public static void OverwriteRenditionAppendingPages(Session session, Rendition sourceRendition, Document destinationDocument, bool purgeIncomingDocument=true)
		{
			Guard.VerifyArgumentNotNull(sourceRendition, "sourceRendition", "Failed to archive rendition by appending pages. Source rendition cannot be null.");
			Guard.VerifyArgumentNotNull(destinationDocument, "destinatationDocument", "Failed to archive rendition by appending pages. Destination document cannot be null.");
			// Appending a document to itself is rejected, because the source document may be
			// purged afterwards.
			if (sourceRendition.DocumentID == destinationDocument.ID)
			{
				throw new ArgumentException(string.Format("Failed to archive rendition by appending pages. Source document and destination document cannot have the same document ID '{0}'", destinationDocument.ID));
			}
			// Only renditions with the image file type can be appended.
			if (!sourceRendition.Pages.VerifyFileTypeID((long)FileTypes.ImageFile))
			{
				throw new ArgumentException(string.Format("Failed to archive rendition by appending pages. Source rendition with ID '{0}' and file type id '{1}' is not the image file type.", sourceRendition.ID, sourceRendition.FileTypeID));
			}

			Rendition destinationRendition;
			// Allow bypassing of normal security permissions (don't throw exceptions)
			using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RevisionAllowed))
			{
				destinationRendition = destinationDocument.LatestRevision.Renditions.Find(sourceRendition.FileTypeID);
				if(destinationRendition == null)
				{
					throw new InvalidOperationException(string.Format("Failed to archive rendition by appending pages. Document with id '{0}' does not contain a rendition with the desired FileTypeID '{1}'.", destinationDocument.ID, sourceRendition.FileTypeID));
				}
			}

			using (PageBasedDocumentEditor editor = destinationRendition.GetDocumentEditor(DocumentEditor.Action.OverwriteRendition, true) as PageBasedDocumentEditor)
			{
				int numberOfSourcePages = sourceRendition.Pages.Count;
				// Source pages are added after the last destination page. For example, with 4
				// destination pages, source page 0 becomes page 4.
				int destinationRenditionNextPosition = destinationRendition.Pages.Count;
				for (int sourceCurrentPosition = 0; sourceCurrentPosition < numberOfSourcePages; sourceCurrentPosition++)
				{
					editor.AddPage(sourceRendition, sourceCurrentPosition, destinationRenditionNextPosition, true);
					destinationRenditionNextPosition++;//Next page will be 1 more than last.  
				}
				// The append skips workflow and auto-foldering and always commits.
				editor.StorageOptions = StorageOptions.SkipWorkflow | StorageOptions.SkipAutoFoldering;
				editor.DocumentProperties.CommitDocument = true;
				editor.Execute();
			}


			if (purgeIncomingDocument)
			{
				try
				{
					// Purge runs after the destination is saved. When it fails with an
					// InvalidOperationException, the failure is written to the error viewer and
					// the append stands.
					Meldanix.Core.Document.Purge(session, sourceRendition.Document, PurgeFlags.Document |
						PurgeFlags.DocumentIndexEWDB | PurgeFlags.DocumentIndexOnBase | PurgeFlags.DocumentIndexPageData);
				}
				catch (System.InvalidOperationException)
				{
					ErrorViewerWriter.WriteMessage("User does not have Document Maintenance and API Administration privileges. This prevents document #({0}) " +
						"from being purged.", sourceRendition.Document.ID);
				}
			}
		}

		/// <summary>
		/// Method to delete pages for a document contained by the included rendition
		/// and with the included page range definition.
		/// </summary>
		/// <param name="rendition">The rendition to delete pages from.</param>
		/// <param name="pages">The list of pages to delete in the given <paramref name="rendition"/>.</param>
		/// <param name="action">The action to take when performing the page removal.</param>
		/// <param name="comment">The comment to add to the document if executed.</param>
		/// <param name="scanQueue"></param>
		/// <exception cref="InvalidPageRangeException">Was thrown when no valid page range defined.</exception>
		private static void performPageRemovalAndSaveDocument(Rendition rendition, PageRangeSet pages,
			DocumentEditor.Action action, string comment = null, ScanQueue scanQueue = null)
		{
			// A null range or an explicit all-pages range is refused, so a rendition can never be
			// emptied this way.
			if (pages == null || pages.IsExplicitAllPages)
				throw new InvalidPageRangeException("Cannot delete pages on document #(" + rendition.Document.ID + ") no valid page range specified.");

			using (PageBasedDocumentEditor editor = rendition.GetDocumentEditor(action, true) as PageBasedDocumentEditor)
			{
				//
				// Need to remove these pages backwards or we will remove incorrect pages.
				//
				foreach (long pageNum in pages.OrderByDescending(x => x))
				{
					// Pages are removed from the highest number down, so the numbers still waiting
					// in the set keep pointing at the same pages. For example, to delete pages 2
					// and 5, page 5 goes first; if page 2 went first, the old page 5 would shift
					// to position 4 and the wrong page would be removed.
					editor.RemovePage(OnBaseUtility.ConvertToInt32(pageNum));
				}
				//
				// Save Document Work
				//
				editor.DocumentProperties.Comment = comment;
				editor.StorageOptions = StorageOptions.SkipWorkflow | StorageOptions.SkipAutoFoldering;
				// Page deletion never commits the document.
				editor.DocumentProperties.CommitDocument = false;
				editor.BatchProperties.ScanQueue = scanQueue;

				editor.Execute();
			}
		}

		/// <summary>
		/// Re-index a document.  May change the document type of the document if the document properties
		/// indicate the document is to be moved to another document type.
		/// </summary>
		/// <param name="properties">Document storage properties containing a populated Document instance
		/// and in the DocumentProperties.DocumentType field the type of document to move to (even if the same document type).
		/// If a <see cref="KeywordRecordList"/> is populated in the properties then that
		/// list will be used to populate the document, otherwise the existing document's keywords will be
		/// used to populate the new document.</param>
		/// <returns></returns>
		protected internal virtual Document ReindexDocument(DocumentStorageProperties properties)
		{
			Guard.VerifyArgumentNotNull(properties.DocumentProperties.Document, "Missing document ID to re-index");
			Guard.VerifyArgumentNotNull(properties.DocumentProperties.DocumentType, "Missing document type ID for re-indexing");
			properties.DocumentProperties.Document.ThrowIfActionNotAllowed(DocumentLockActions.Overwrite);

			FileType ft = properties.SystemProperties.FileType;
			if (ft == null)
			{
				ft = properties.DocumentProperties.DocumentType.FileType;
			}
			verifyFileTypeAllowed(properties.DocumentProperties.DocumentType, ft);

			if (properties.DocumentProperties.ChangeFileType)
			{
				verifyFileTypeMatchesDisplayType(properties.DocumentProperties.Document.DefaultRenditionOfLatestRevision.FileType,
					properties.SystemProperties.FileType);
			}
			DocumentType oldDocType = properties.DocumentProperties.Document.DocumentType;
			//
			// Cache the current document type for passing to storage handler
			// because we will need to determine if an institutional change
			// is permitted based on current document type's institution
			// level.
			//
			if (properties.DocumentProperties.DocumentType != oldDocType)
			{
				//
				// We're in the process of changing a document type.
				//
				// See if the Document is in a batch.
				// If still in a  scan/import batch, no need to worry about the retention privileges.
				//
				Boolean bStillInBatch = false;

				// A document still in a batch that has not been exported can change type without
				// the retention admin check.
				if (properties.DocumentProperties.Document.BatchID > 0)
				{
					using (_session.Security.OverrideBatchQuerySecurityChecks())
					{
						BatchScan bs = BatchScan.FromID(_session, properties.DocumentProperties.Document.BatchID);
						if (bs != null && bs.Status != BatchStatus.Exported)
						{
							bStillInBatch = true;
						}
					}
				}

				if (!bStillInBatch)
				{
					//
					// We aren't in a batch either then..
					//
					if (oldDocType.GetRetentionType() != RetentionType.None)
					{
						if (!(User.AccessPermissions(_session, ClientPrivilege.RetentionAdmin)))
						{
							throw new InvalidOperationException("User needs Doc Retention Admin privilege to reindex a document in document retention");
						}
					}
					if (oldDocType.GetRetentionType() != RetentionType.None)
					{
						// An audit entry is written whenever a document under retention changes
						// type outside a batch.
						DocumentProcessDocRetentionAdminReindex rr = AuditEntry.NewEntry<DocumentProcessDocRetentionAdminReindex>(_session);
						rr.Document = properties.DocumentProperties.Document;
						rr.Save();
					}
				}
			}

			// 1. Get keyword records...
			KeywordRecordList krl = properties.KeywordProperties.KeywordRecords;
			// Query security changes must take place before building keyword records
			// so that cross-listed keywords want returned
			if (krl == null && properties.KeywordProperties.Keywords != null)
			{
				// Records are built from keywords only when no records were given.
				krl = KeywordRecord.CreateRecordListFromKeywordListFillRecordsWithBlankKeywords(_session,
					properties.DocumentProperties.DocumentType, properties.KeywordProperties.Keywords);
			}

			bool transferOccurred = false;
			bool removeOccurred = false;

			if (krl == null)
			{
				// Without records, the document's own keywords are moved to the new type. Keywords
				// the new type does not allow are reported through removeOccurred.
				krl = KeywordRecordUtility.TransferKeywordRecords(
					_session, properties.DocumentProperties.DocumentType, properties.DocumentProperties.Document,
					out transferOccurred, out removeOccurred);
			}
			else
			{
				// Restore any masked keyword values
				KeywordRecordUtility.RecoverMaskedKeywords(_session, properties.DocumentProperties.Document, krl);
				// Make sure all keywords are allowed in this document type
				//
				// ApplyKeywordRecords will only take the keywords upon success. So we'll make sure that
				// we invoke this method so that we actually get the correct transfer.
				//
				KeywordRecordUtility.TransferKeywordRecords(_session, properties.DocumentProperties.Document.DocumentType, krl,
					ref transferOccurred, ref removeOccurred);
			}

			if (removeOccurred)
			{
				// When keywords had to be removed, invalid keywords are deleted on the type change
				// rather than failing it.
				properties.KeywordProperties.DeleteInvalidKeywords = true;
			}

			if (properties.SystemProperties.DocumentDate != null)
			{
				properties.DocumentProperties.Document.DocumentDate = properties.SystemProperties.DocumentDate.Value;
			}
			internalReindexDocument(krl, properties);
			return properties.DocumentProperties.Document;
		}

		private static void migrateDocumentToDiskGroup(Session session, Document document, ScanQueue scanQueue)
		{
			// Ensure Disk Group Migration is only executed on complete and committed documents when requested.
			if (document.DocumentType.Options.MigrateDiskGroup && document.Status == DocumentStatus.Valid && (scanQueue == null || !scanQueue.DelayMigrationCommit))
			{
				DocumentPageList docPageList = new DocumentPageList();
				//
				// Get the set of pages to move
				//
				// Allow bypassing of normal security permissions (don't throw exceptions)
				using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RevisionAllowed))
				{
					foreach (Revision rev in document.Revisions)
					{
						foreach (Rendition rend in rev.Renditions)
						{
							// Filter out pages already on the document type's diskgroup
							docPageList.AddRange(rend.Pages.Where(page => page.DiskgroupID != document.DocumentType.DiskgroupID));
						}
					}
				}
				if (docPageList.Count > 0)
				{
					DocumentDataAccess dda = new DocumentDataAccess(document.Session);
					// originalPages is a snapshot of the pages taken before the copy. After the
					// moved pages are saved, the old files are removed from every platter through
					// this snapshot.
					DocumentPageList originalPages = docPageList.Clone() as DocumentPageList;

					// see if it was committed, if so commit it after we're moved it
					bool originallyCommitted = document.IsCommitted;

					IArchival archival = Factory.GetArchival(document.Session);
					ICommit commit = Factory.GetCommit(document.Session);
					archival.CopyDocumentPageListToDiskGroup(document.DocumentType.DiskgroupID, docPageList);
					//
					// Save the moved pages.
					//
					// Allow bypassing of normal security permissions (don't throw exceptions)
					using (document.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RevisionAllowed))
					{
						foreach (CoreDocumentPage cdp in docPageList)
						{
							if (originallyCommitted) commit.CommitPage(cdp);

							// The moved pages are saved as updates to existing rows (IsNew false),
							// then marked clean.
							cdp.IsDirty = true;
							cdp.IsNew = false;
							dda.Save(cdp);
							cdp.IsDirty = false;
						}
					}
					foreach (DocumentPage page in originalPages)
					{
						// Old copies are deleted only after every moved page has been saved. A
						// failure before this point leaves the original files in place.
						Factory.GetDelete(document.Session).DeletePageFromAllPlatters(page, false);
					}
				}
			}
		}

		private void internalReindexDocument(KeywordRecordList records, DocumentStorageProperties properties)
		{
			Document doc = properties.DocumentProperties.Document;
			DocumentType oldDT = doc.DocumentType;

			if (oldDT.ID != properties.DocumentProperties.DocumentType.ID)
			{
				// The document type is changed before the records are applied, so the records are
				// checked against the new type.
				doc.SetDocumentType(properties.DocumentProperties.DocumentType, properties.KeywordProperties.DeleteInvalidKeywords);
			}

			if (records != null)
			{
				// Now apply those new keywords
				doc.ApplyKeywordRecords(records, properties.KeywordProperties.HiddenKeywordsAreExplicit
							? KeywordCopyOptions.AllowKeywordRemoval : KeywordCopyOptions.None);
			}

			// A document pending deletion is given the requested status by the reindex.
			if (doc.Status == DocumentStatus.PendingDeletion)
			{
				doc.Status = properties.DocumentProperties.DocumentStatus;
			}
			UpdateIfFileTypeChanged(_session, doc, properties);
			DocumentStorageProperties newDSP = properties.Clone();
			newDSP.DocumentProperties.CommitDocument = false; // If we're in backlog, set this so it doesn't push to the
			// rest of the environment when it gets to enterprise... data source services
			// will take care of that.
			newDSP.DocumentProperties.StorageType = StorageType.Update;
			newDSP.DocumentProperties.ReindexDocument = true;
			doc.ArchivalComment = properties.DocumentProperties.Comment;

			if (!properties.KeywordProperties.DeleteInvalidKeywords)
			{
				// When invalid keywords are kept, invalid values do not fail the store.
				newDSP.KeywordProperties.KeywordStorageValidationOptions = FlagUtility.SetFlag(
						newDSP.KeywordProperties.KeywordStorageValidationOptions, KeywordStorageValidationOptions.FailInvalidValue, false);
			}

			// The reindex is stored as an Update flagged ReindexDocument, which resets retention
			// and adds the Reindex event flag.
			StoreDocument(_session, doc, newDSP);
			if (properties.SystemProperties.AllowLogging)
			{
				DocModReindexed reindex = AuditEntry.NewEntry<DocModReindexed>(_session);
				reindex.PreviousDocumentType = oldDT;
				reindex.Document = doc;
				reindex.Save();
			}
		}

		/// <summary>
		/// Helper function to update the rendition if the filetype of the rendition was changed
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="document">The original document that contains the rendition</param>
		/// <param name="properties">Additional properties related to the change</param>
		/// <returns></returns>
		private Rendition UpdateIfFileTypeChanged(Session session, Document document, DocumentStorageProperties properties)
		{
			Rendition rendition = null;
			if (properties.DocumentProperties.ChangeFileType)
			{
				FileType newFileType;
				// Changing the file type requires both a rendition and a target file type.
				if (properties.DocumentProperties.Rendition != null && properties.SystemProperties.FileType != null)
				{
					rendition = properties.DocumentProperties.Rendition;
					newFileType = properties.SystemProperties.FileType;
				}
				else
				{
					throw new InvalidOperationException("Rendition and FileType information is missing for ChangeFileType option");
				}

				if (rendition.DocumentID != document.ID)
				{
					throw new ArgumentException("Rendition DocumentStorageProperty has a document ID that does not match the current document");
				}

				// Allow bypassing of normal security permissions (don't throw exceptions)
				using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RevisionAllowed))
				{
					// do we know about that rendition??
					if (document.Revisions.Find(rendition.RevisionID).Renditions.Find(newFileType.ID) != null)
					{
						throw new InvalidOperationException("Rendition with the same FileType currently exists on the current document's revision");
					}
				}

				UpdateDocumentOnFileTypeChange(rendition, properties);

				foreach (DocumentPage dp in rendition.Pages)
				{
					//
					// Because UpdateDocumentOnFileTypeChange does its own pages, some fields of the page need to be
					// coherent...
					//
					dp.DocumentID = rendition.DocumentID;
					dp.FileTypeID = newFileType.ID;
				}
			}
			return rendition;
		}

		/// <summary>
		/// Stores based on passed in information
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="document">The document that the revision is stored to</param>
		/// <param name="pages">List of <see cref="DocumentPage"/>s to be stored</param>
		/// <param name="records">List of <see cref="KeywordRecord"/>s to be stored onto the document</param>
		/// <param name="applyKeywordRecords">True to perform <see cref="Document.ApplyKeywordRecords(KeywordRecordList)"/>
		///		for given records. If given records is null, existing document keywords will be used to populate
		///		the pending document revision.</param>
		/// <param name="comment">Revision comment</param>
		/// <returns><see cref="Revision"/> created from archival process.</returns>
		public static Revision StoreDocumentRevision(Session session, Document document, DocumentPageList pages, KeywordRecordList records, string comment, bool applyKeywordRecords = true)
		{
			return StoreDocumentRevision(session, document, pages, records, comment, applyKeywordRecords, true, false);
		}

		/// <summary>
		/// Stores based on passed in information
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="document">Document containing revision</param>
		/// <param name="pages">List of <see cref="DocumentPage"/>s to be stored</param>
		/// <param name="records">List of <see cref="KeywordRecord"/>s to be stored onto the document</param>
		/// <param name="applyKeywordRecords">True to perform <see cref="Document.ApplyKeywordRecords(KeywordRecordList)"/>
		///		for given records. If given records is null, existing document keywords will be used to populate
		///		the pending document revision.</param>
		/// <param name="comment">Revision comment</param>
		/// <param name="commitDocument">True to commit the whole document.</param>
		/// <param name="suspendNoteChangeLogging">True to suppress note modification logging</param>
		/// <returns><see cref="Revision"/> created from archival process.</returns>
		public static Revision StoreDocumentRevision(Session session, Document document,
			DocumentPageList pages, KeywordRecordList records, string comment, bool applyKeywordRecords,
			bool commitDocument, bool suspendNoteChangeLogging)
		{
			DocumentStorageProperties props = new DocumentStorageProperties();
			props.DocumentProperties.CommitDocument = commitDocument;
			props.SystemProperties.SuspendNoteChangeLogging = suspendNoteChangeLogging;
			props.DocumentProperties.Comment = comment;
			props.KeywordProperties.KeywordRecords = records;
			return StoreDocumentRevision(session, document, pages, applyKeywordRecords, props);
		}

		/// <summary>
		/// Stores based on passed in information
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="document">Document containing revision</param>
		/// <param name="pages">List of <see cref="DocumentPage"/>s to be stored</param>
		/// <param name="applyKeywordRecords">True to perform <see cref="Document.ApplyKeywordRecords(KeywordRecordList)"/>
		///		for given records. If given records is null, existing document keywords will be used to populate
		///		the pending document revision.</param>
		/// <param name="props">Document storage properties (keyword records, comment and commit option)</param>
		/// <returns><see cref="Revision"/> created from archival process.</returns>
		public static Revision StoreDocumentRevision(Session session, Document document,
			DocumentPageList pages, bool applyKeywordRecords, DocumentStorageProperties props)
		{
			LicenseManager.GetLicenseManager(session.DataSourceName).AcquireServerLicense(ServerProductCode.AddRevision);
			//
			// Verify Correct Document State
			//
			if (document.DocumentType == null || !document.DocumentType.Options.Revisable)
			{
				throw new ArgumentException("Failed to archive revision. Document type is not Revisable");
			}
			//
			// Check for checked out documents that are not checked out for this user
			//
			CheckOutItemPersistent persistentLock;
			CheckOutItemStandard sessionLock;
			// The revision is refused when a persistent checkout belongs to another user, or a
			// session checkout belongs to another session. A checkout held by the caller does not
			// block it.
			if (CheckOutItemPersistent.TryGetCheckOutItem(session, document.ID, out persistentLock) && persistentLock.UserID != session.User.ID
				|| CheckOutItemStandard.TryGetCheckOutItem(session, document.ID, out sessionLock) && sessionLock.SessionID != session.SessionID)
			{
				throw new DocumentLockedException(document, LockTypes.Checkout);
			}
			document.ThrowIfActionNotAllowed(DocumentLockActions.NewRevision);

			FileType previousFileType = null;	// Only care about this when possibly doing conversion handling...
			if (pages != null && pages.Count > 0)
			{
				// Highlight text pages open a revision whose default file type is the image file
				// type, not the highlight text type. The same mapping is used when the rendition
				// is picked in internalStoreDocumentRevisionOrRendition.
				if (pages[0].FileTypeID == (long)FileTypes.HighlightTextFormat)
					previousFileType = FileType.FromID(session.DataSourceName, FileTypes.ImageFile);
				else
					previousFileType = pages[0].FileType;
			}
			else
			{
				// With no pages, the revision takes the document's default file type.
				previousFileType = document.DefaultFileType;
			}

			// The new revision must exist before internalStoreDocumentRevisionOrRendition runs,
			// because that method attaches pages to the document's latest revision.
			Revision rev = document.CreateRevision(previousFileType.ID);

			Rendition rendition = internalStoreDocumentRevisionOrRendition(session, document, pages, applyKeywordRecords, props);

			document.AutoName();
			IDisposable suspendNoteLog = null;
			try {
				// Note change logging is suspended only around the save. The finally block
				// disposes the suspension even when the save throws.
				if (props.SystemProperties.SuspendNoteChangeLogging) suspendNoteLog = session.Security.SuspendNoteChangeLogging();
				document.Save(); // THIS SHOULD BE DONE TO COMMIT CHANGES TO THE DATABASE..
			} finally {
				if (suspendNoteLog != null) suspendNoteLog.Dispose();
			}
			Meldanix.Core.EventManager.DocumentEventProperties props2 = new EventManager.DocumentEventProperties();
			// SkipWorkflow is always added to the event options. SkipAll from the caller still
			// suppresses the event entirely.
			props2.StoreDocumentOptions = props.StorageOptions | StorageOptions.SkipWorkflow; // always skip, because there is no input transition for revision or rendition...
			props2.RevisionItemDocRevNum = rendition.RevisionID;
			props2.RevisionItemFileTypeNum = rendition.FileType.ID;
			if (!FlagUtility.IsFlagSet(props2.StoreDocumentOptions, StorageOptions.SkipAll))
			{
				Meldanix.Core.EventManager.OnDocumentEvent(session, document, EventManager.DocumentEventType.UpdateDocument,
					EventManager.DocumentEventFlags.NewRevision, props2);
			}

			// The revision created audit entry is written whether or not the event was sent.
			DocModRevisionCreated drc = AuditEntry.NewEntry<DocModRevisionCreated>(session);
			drc.Document = document;
			drc.Save();

			// Commit happens last, after the save, the event and the audit entry.
			if (props.DocumentProperties.CommitDocument)
			{
				Factory.GetCommit(session).CommitDocument(document);
			}
			return rev;
		}

		/// <summary>
		/// Appends a rendition as a new revision to an existing document and purges the incoming rendition's document.
		/// Note this method will not manage keywords or workflow.
		/// </summary>
		/// <param name="session">Session used to archive the revision.</param>
		/// <param name="parentDocument">Document to append to.  This document's rendition will be the rendition appended to.</param>
		/// <param name="renditionToAppend">The rendition to copy to a new revision on the parent document.
		///		Document of this rendition will also be purged.</param>
		/// <param name="records">Keywords to apply to the parent document</param>
		/// <param name="comment">Revision Comment</param>.
		/// <param name="commitDocument">Should the new document be committed?</param>>
		/// <returns>The parent document's rendition that had the appended rendition added as a new revision.</returns>
		public static Rendition AppendRenditionAsNewRevisionOfExistingDocument(Session session, 
																			   Document parentDocument,
																			   Rendition renditionToAppend,
																			   KeywordRecordList records, 
																			   string comment, 
																			   bool commitDocument)

		{
			// Both the parent's default rendition and the incoming rendition must have the Image
			// display type.
			if (parentDocument.DefaultRenditionOfLatestRevision.FileType.DisplayType != DisplayType.Image || renditionToAppend.FileType.DisplayType != DisplayType.Image)
			{
				throw new ArgumentException("Renditions must both be of DisplayType Image");
			}
			parentDocument.ThrowIfActionNotAllowed(DocumentLockActions.NewRevision);

			Rendition destinationRendition = parentDocument.DefaultRenditionOfLatestRevision;
			Document incomingDocument = renditionToAppend.Document;

			Rendition newRend;
			using (ImageDocumentEditor editor = destinationRendition.GetDocumentEditor(DocumentEditor.Action.NewRevision, true) as ImageDocumentEditor)
			{
				editor.KeywordProperties.KeywordRecords = records;
				DocumentPageList renditionPages = renditionToAppend.Pages;

				for (int i = 0; i < renditionPages.Count; i++)
				{
					editor.AddPage(renditionPages[i], true);
				}
				newRend = editor.Execute();
			}
			try
			{
				// The incoming document is purged after the new revision is executed. A missing
				// privilege only writes to the error viewer.
				Document.Purge(session, incomingDocument, PurgeFlags.Document |
					PurgeFlags.DocumentIndexEWDB | PurgeFlags.DocumentIndexOnBase | PurgeFlags.DocumentIndexPageData);
			}
			catch (System.InvalidOperationException)
			{
				ErrorViewerWriter.WriteMessage("User does not have Document Maintenance and API Administration privileges. This prevents document #({0}) from being purged.",
					incomingDocument.ID);
			}
			return newRend;
		}

		/// <summary>
		/// Method to store the given rendition as a new revision on the given document
		/// and remove the rendition from the incoming document alerting the user if it does
		/// not have the correct privileges to remove the item.
		/// </summary>
		/// <param name="incomingRendition">Rendition to store to originalDocument's new revision</param>
		/// <param name="originalDocument">The document to create a new revision on.</param>
		/// <param name="records"></param>
		/// <param name="comment"></param>
		/// <param name="commitDocument"></param>
		/// <returns></returns>
		public static Rendition StoreRenditionAsNewRevisionOfExistingDocument(Session session,
																			  Rendition incomingRendition, 
																			  Document originalDocument, 
																			  KeywordRecordList records, 
																			  string comment, 
																			  bool commitDocument)
		{
			if (incomingRendition == null || originalDocument == null)
			{
				throw new ArgumentException("Incoming Rendion and Original Document cannot be null");
			}
			if (incomingRendition.DocumentID == originalDocument.ID)
			{
				throw new ArgumentException(string.Format("Cannot call StoreRenditionAsNewRevisionOfExistingDocument with incomingRendition and originalDocument set to the same document ID {0}", originalDocument.ID));
			}
			if (!originalDocument.DocumentType.Options.Revisable)
			{
				throw new ArgumentException("Failed to archive rendition. Document type is not Revisable.");
			}
			//
			// Check for checked out documents that are not checked out for this user
			//
			CheckOutItemPersistent persistentLock;
			CheckOutItemStandard sessionLock;
			if (CheckOutItemPersistent.TryGetCheckOutItem(session, originalDocument.ID, out persistentLock) && persistentLock.UserID != session.User.ID
				|| CheckOutItemStandard.TryGetCheckOutItem(session, originalDocument.ID, out sessionLock) && sessionLock.SessionID != session.SessionID)
			{
				throw new DocumentLockedException(originalDocument, LockTypes.Checkout);
			}
			originalDocument.ThrowIfActionNotAllowed(DocumentLockActions.NewRevision);
			foreach (DocumentPage page in incomingRendition.Pages)
			{
				// Incoming pages are flagged new and moved into the target document's batch, so
				// they are inserted as rows of that document.
				page.IsNew = true;
				page.BatchID = originalDocument.BatchID;
			}
			Revision newRevision = StoreDocumentRevision(session, originalDocument, incomingRendition.Pages, records, comment, false, commitDocument, false);
			try
			{
				Document.Purge(session, incomingRendition.Document, PurgeFlags.Document |
					PurgeFlags.DocumentIndexEWDB | PurgeFlags.DocumentIndexOnBase | PurgeFlags.DocumentIndexPageData);
			}
			catch (System.InvalidOperationException)
			{
				ErrorViewerWriter.WriteMessage("User does not have Document Maintenance and API Administration privileges. This prevents document #({0}) from being purged.", 
					incomingRendition.Document.ID);
			}

			// Migration runs with no scan queue, so a delayed-migration setting cannot hold it
			// back.
			migrateDocumentToDiskGroup(session, originalDocument, null);

			// Allow bypassing of normal security permissions (don't throw exceptions)
			using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.OverwriteAllowed))
			{
				return newRevision.GetRendition(incomingRendition.FileTypeID);
			}
		}

		public static Rendition StoreRenditionToAnExistingDocument(Session session,
																					Rendition incomingRendition,
																					Document originalDocument,
																					KeywordRecordList records,
																					string comment,
																					bool commitDocument,
																					bool purgeIncommingDocument = true)
		{
			if (incomingRendition.DocumentID == originalDocument.ID)
			{
				throw new ArgumentException(string.Format("Cannot call StoreRenditionToAnExistingDocument with incomingRendition and originalDocument set to the same document ID {0}", originalDocument.ID));
			}
			// A document type that is not renditionable still accepts the rendition when its pages
			// match the document type's file type.
			if (!originalDocument.DocumentType.Options.Renditionable && !incomingRendition.Pages.VerifyFileTypeID(originalDocument.DocumentType.FileTypeID))
			{
				throw new ArgumentException("Failed to archive rendition. Document type is not Renditionable.");
			}
			// Allow bypassing of normal security permissions (don't throw exceptions)
			using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RevisionAllowed))
			{
				// The latest revision may hold only one rendition of each file type.
				if (originalDocument.LatestRevision.Renditions.Find(incomingRendition.FileTypeID) != null)
				{
					throw new InvalidOperationException("Document already contains a rendition of file type '" + incomingRendition.FileType.Name + "'.");
				}
			}
			originalDocument.ThrowIfActionNotAllowed(DocumentLockActions.NewRevision);

			foreach (DocumentPage page in incomingRendition.Pages)
			{
				page.IsNew = true;
				page.BatchID = originalDocument.BatchID;
			}
			Rendition newRendition = StoreDocumentRendition(session, originalDocument, records, incomingRendition.Pages, comment, false, commitDocument);
			if (purgeIncommingDocument)
			{
				// Purge incoming document
				try
				{
					Document.Purge(session, incomingRendition.Document, PurgeFlags.Document
						| PurgeFlags.DocumentIndexEWDB | PurgeFlags.DocumentIndexOnBase | PurgeFlags.DocumentIndexPageData);
				}
				catch (System.InvalidOperationException)
				{
					ErrorViewerWriter.WriteMessage("User does not have Document Maintenance and API Administration privileges. This prevents document #({0}) from being purged.",
						incomingRendition.Document.ID);
				}
			}
			return newRendition;
		}

		/// <summary>
		/// Stores based on passed in information
		/// <para>This function has been deprecated. Please use <see cref="StoreDocumentRendition(Session, Document, DocumentPageList, bool, DocumentStorageProperties)"/> instead.</para>
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="document">Document containing revision</param>
		/// <param name="records">List of <see cref="KeywordRecord"/>s to be stored onto the document</param>
		/// <param name="pages">List of <see cref="DocumentPage"/>s to be stored</param>
		/// <param name="comment">Revision comment</param>
		/// <param name="applyKeywordRecords">True to perform <see cref="Document.ApplyKeywordRecords(KeywordRecordList)"/>
		///		for given records. If given records is null, existing document keywords will be used to populate
		///		the pending document revision.</param>
		/// <param name="commitDocument">True to commit the rendition.</param>
		/// <returns><see cref="Rendition"/> created from archival process.</returns>
		public static Rendition StoreDocumentRendition(Session session, Document document, KeywordRecordList records,
			DocumentPageList pages, string comment, bool applyKeywordRecords, bool commitDocument)
		{
			DocumentStorageProperties props = new DocumentStorageProperties();
			props.KeywordProperties.KeywordRecords = records;
			props.DocumentProperties.Comment = comment;
			props.DocumentProperties.CommitDocument = commitDocument;
			return StoreDocumentRendition(session, document, pages, applyKeywordRecords, props);
		}

		/// <summary>
		/// Stores based on passed in information
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="document">Document containing revision</param>
		/// <param name="pages">List of <see cref="DocumentPage"/>s to be stored</param>
		/// <param name="applyKeywordRecords">True to perform <see cref="Document.ApplyKeywordRecords(KeywordRecordList)"/>
		///		for given records. If given records is null, existing document keywords will be used to populate
		///		the pending document revision.</param>
		/// <param name="props">Document storage properties (keyword records, comment and commit option)</param>
		/// <returns><see cref="Rendition"/> created from archival process.</returns>
		public static Rendition StoreDocumentRendition(Session session, Document document, DocumentPageList pages, bool applyKeywordRecords, DocumentStorageProperties props)
		{
			//
			// Verify Correct Document State
			//
			if (!session.Security.IsDocumentTypeOverwriteConfigurationOverridden())
			{
				// The renditionable check is skipped when the session overrides document type
				// overwrite configuration. The lock check below is never skipped.
				if (document.DocumentType == null || !document.DocumentType.Options.Renditionable)
				{
					throw new ArgumentException("Failed to archive rendition. Document type is not Renditionable.");
				}
			}
			document.ThrowIfActionNotAllowed(DocumentLockActions.NewRevision);

			Rendition rendition = internalStoreDocumentRevisionOrRendition(session, document, pages, applyKeywordRecords, props);
			document.AutoName();
			document.Save(); // THIS SHOULD BE DONE TO COMMIT CHANGES TO THE DATABASE..
			// A rendition commits only the rendition, not the whole document. The event carries
			// both the NewRevision and NewRendition flags.
			if (props.DocumentProperties.CommitDocument)
			{
				Factory.GetCommit(session).CommitRendition(rendition);
			}
			Meldanix.Core.EventManager.DocumentEventProperties eventProps = new EventManager.DocumentEventProperties();
			eventProps.StoreDocumentOptions = props.StorageOptions | StorageOptions.SkipWorkflow;
			eventProps.RenditionItemDocRevNum = rendition.RevisionID;
			eventProps.RenditionItemFileTypeNum = rendition.FileType.ID;
			if (!FlagUtility.IsFlagSet(eventProps.StoreDocumentOptions, StorageOptions.SkipAll))
			{
				Meldanix.Core.EventManager.OnDocumentEvent(session, document, EventManager.DocumentEventType.UpdateDocument,
					EventManager.DocumentEventFlags.NewRevision | EventManager.DocumentEventFlags.NewRendition, eventProps);
			}
			DocModRenditionCreated drr = AuditEntry.NewEntry<DocModRenditionCreated>(session);
			drr.Document = document;
			drr.Save();
			return rendition;
		}

		/// <summary>
		/// Internal code to do the hard work of storing based on the passed in information
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="doc">Document containing revision</param>
		/// <param name="pages">List of <see cref="DocumentPage"/>s to be stored</param>
		/// <param name="applyKeywordRecords">True to perform <see cref="Document.ApplyKeywordRecords(KeywordRecordList)"/>
		///		for given records. If given records is null, existing document keywords will be used to populate
		///		the pending document revision.</param>
		/// <param name="props">Document storage properties</param>
		/// <returns><see cref="Rendition"/> created from archival process.</returns>
		private static Rendition internalStoreDocumentRevisionOrRendition(Session session, Document doc, DocumentPageList pages,
			bool applyKeywordRecords, DocumentStorageProperties props)
		{
			Document document = doc;
			// LogKeywordChanges is captured first and put back at the end. Note that there is no
			// try/finally, so an exception in between leaves the changed value in place.
			bool originalLogKeywordChangesValue = document.LogKeywordChanges;
			if (props.KeywordProperties.KeywordRecords != null)
			{
				// When records are not applied as a whole, multi-instance records are added whole
				// and the other records add only their non-blank keywords. Blank placeholders from
				// a filled record list are not stored.
				if (!applyKeywordRecords)
				{
					foreach (KeywordRecord kr in props.KeywordProperties.KeywordRecords)
					{
						if (kr.Type == KeywordStorageType.MultiInstance)
						{
							document.AddKeywordRecord(kr);
						}
						else
						{
							foreach (Keyword k in kr.Keywords)
							{
								// Don't take blank keywords from created record list..
								if (!k.IsBlank)
								{
									document.AddKeyword(k);
								}
							}
						}
					}
				}

				document.AutoName();
				document.StoreKeywords(false);
			}

			FileType ft = null;
			// The rendition file type follows the first page, with highlight text mapped to the
			// image file type. Without pages, the document's default file type is used.
			if (pages != null && pages.Count > 0)
			{
				if (pages[0].FileTypeID == (long)FileTypes.HighlightTextFormat)
					ft = FileType.FromID(session.DataSourceName, FileTypes.ImageFile);
				else
					ft = pages[0].FileType;
			}
			else
			{
				ft = document.DefaultFileType;
			}
			// Allow bypassing of normal security permissions (don't throw exceptions)
			Rendition rend;
			using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.OverwriteAllowed, DocumentPrivilege.RevisionAllowed }))
				rend = document.LatestRevision.GetRendition(ft.ID);
			rend.Comment = props.DocumentProperties.Comment;

			// Add the pages to the doc type
			if (pages != null)
			{
				foreach (DocumentPage dp in pages)
				{
					// Every page must carry the same file type object as the one chosen for the
					// rendition. A mixed list throws before the rendition is saved.
					if (ft != dp.FileType)
					{
						throw new InvalidOperationException("FileTypes are inconsistant.");
					}
					rend.AddPageInternal(dp);
				}
			}
			DocumentDataAccess dda = new DocumentDataAccess(session);
			dda.SaveRendition(document, rend);

			document.LogKeywordChanges = originalLogKeywordChangesValue;
			return rend;
		}
		private static void getDocumentPropertyMappedKeywords(Session session, Document doc, DocumentType docType)
		{
			//
			// Deprecated!
			//
		}

		private void getPropertySetValues(Document doc, Guid guid, IPropertyStorage propertyStorage,
			Dictionary<string, long> mapUserDefined, Dictionary<long, long> mapDocumentSummary, Dictionary<long, long> mapSummary)
		{
			//
			// Deprecated!
			//
		}
		private static void copyKeywordsToDocumentIfApplicable(DocumentStorageProperties props,
			Document sourceDoc, Document targetDoc)
		{
			if (props.KeywordProperties.KeywordInheritStyle == DocumentStorageProperties.KeywordInheritStyle.All)
			{
				foreach (Meldanix.Common.Core.Keywords.Keyword k in sourceDoc.KeywordRecords.Keywords)
				{
					Keyword createdKey = k.Clone() as Keyword;
					createdKey.IsDirty = true; createdKey.IsNew = true;
					targetDoc.AddKeyword(createdKey);
				}
			}
			else if (props.KeywordProperties.KeywordInheritStyle == DocumentStorageProperties.KeywordInheritStyle.Selected)
			{
				foreach (Meldanix.Common.Core.Keywords.Keyword k in
						sourceDoc.GetKeywordsOfType(props.KeywordProperties.KeywordTypes))
				{
					Keyword createdKey = k.Clone() as Keyword;
					createdKey.IsDirty = true; createdKey.IsNew = true;
					targetDoc.AddKeyword(createdKey);
				}
			}
		}
		#endregion
	}
}
