using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;
using Meldanix.Common.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.DocLock;
using Meldanix.Types;
using FenteLor;
using System.Linq;
using Meldanix.Logging;

namespace Meldanix.Core
{
	/// <summary>
	/// Represents a single rendition of a document in a specific file type 
	/// and displayed by a particular display type.  
	/// </summary>
	public class Rendition : IDataIndexedById, ICoreObjectIndexedById, Meldanix.Data.IDataState, ILockable, IEquatable<Rendition>, IRendition
	{
		#region Private Member Variables
		///////////// Database Information /////////////
		private revnotetable _revnotetable;
		private NoteList _deletedNotes = new NoteList();
		private Session _session;
		private DocumentPageList _pages;
		private Revision _revision;
		private FileType _fileType;
		private Encoding _textEncoding;

		// Information that preserves the original database values before
		// they are changed when updating the object. Kept for reference only.
		private long _dbDocID;
		private long _dbRevisionNum;
		private long _dbFileTypeID;

		#endregion

		// Constructors
		[Obsolete("Do not use", true)]
		public Rendition() { }
		
		///Constructor used internally by the OnBase object model. This is inernal due to the visibility of the revnotetable class.
		internal Rendition( Session session, Revision revision, revnotetable rnt )
		{
			// Wraps a row already read from the database; the row keeps its own IsNew and IsDirty
			// state, and initializeMembers captures its keys as the stored values.
			_revnotetable = rnt;

			initializeMembers( session, revision );
		}

		///Constructor used internally by the OnBase object model. This is inernal due to the visibility of the revnotetable class.
		internal Rendition( Session session, Revision revision, long fileTypeID, long docID )
		{
			// Builds a new, unsaved row. IsNew makes Save insert the pages, and also insert this
			// row when the document type is revisable or renditionable.
			_revnotetable = new revnotetable();
			_revnotetable.IsNew = true;
			_revnotetable.filetypenum = fileTypeID;
			_revnotetable.docrevnum = revision.ID;
			_revnotetable.usernum = session.User.ID;
			_revnotetable.itemnum = docID;
			// The date comes from the data source clock rather than the local clock, so it matches
			// timestamps written by other clients.
			_revnotetable.docrevdate = DataSource.GetDataSourceTime( session.DataSourceName );

			initializeMembers( session, revision );
		}

		/// <summary>
		/// Makes a new, unsaved rendition of the same file type and document under another
		/// revision. The page list is cloned so that changes to the copy's pages do not alter the
		/// old rendition's list.
		/// </summary>
		internal static Rendition CopyRendition( Session session, Revision newRevision, Rendition oldRend )
		{
			Rendition rendition = new Rendition( session, newRevision, oldRend.FileType.ID, oldRend._revnotetable.itemnum );
			rendition.Pages = oldRend.Pages.Clone() as DocumentPageList;
			return rendition;
		}

		///<summary>This method will be removed. Don't use.</summary>
		[Obsolete( "Do not use" )]
		public static Rendition InstantiateRendition( Session session, Revision revision, long fileTypeID, long docID )
		{
			return new Rendition( session, revision, fileTypeID, docID );
		}

		/// <summary>Represents the document ID of the document stored in the database</summary>
		internal long DBDocumentID => _dbDocID;

		/// <summary>Represents the revision number of the document revision stored in the database</summary>
		internal long DBRevisionID => _dbRevisionNum;

		/// <summary>Represents the file type ID of the rendition stored in the database</summary>
		internal long DBFileTypeID => _dbFileTypeID;

		/// <summary>Internal revnotetable.  We only expose the information that the user needs to know.</summary>
		internal revnotetable revnotetable => _revnotetable;

		/// <summary>The ID of the user</summary>
		public long UserID => _revnotetable.usernum;

		/// <summary>The ID of the Version</summary>
		public long VersionID
		{
			get { return _revnotetable.revisionnum; }
			internal set { _revnotetable.revisionnum = value; }
		}

		/// <summary>The Revision that the rendition is associated with.</summary>
		public Revision Revision => _revision;

		/// <summary>The Document that the rendition's revision is associated with.</summary>
		public Document Document => _revision.Document;

		/// <summary>The ID of the Revision</summary>
		public long RevisionID
		{
			get { return _revnotetable.docrevnum; }
			internal set { _revnotetable.docrevnum = value; }
		}

		/// <summary>The ID of the Document</summary>
		public long DocumentID
		{
			get { return _revnotetable.itemnum; }
			internal set { _revnotetable.itemnum = value; }
		}

		/// <summary>The ID of the FileType</summary>
		public long FileTypeID
		{
			get { return _revnotetable.filetypenum; }
			internal set
			{
				_revnotetable.filetypenum = value;
				// A cached FileType that no longer matches the ID is dropped, so the FileType
				// getter reloads it from the system list on the next read.
				if( _fileType != null && _revnotetable.filetypenum != _fileType.ID )
					_fileType = null;        // nulling this will force it to reload the specified filetype in the Revision Property instead of using the cached version.
			}
		}

		/// <summary>The filetype of the pages of the rendition</summary>
		public FileType FileType
		{
			get
			{
				if( _fileType == null )
				{
					// Loads lazily from the data source's file type list. If the ID is not in that
					// list, the result stays null and will be looked up again on the next read.
					_fileType = FileType.GetFileTypesForSystem( _session.DataSourceName ).Find( _revnotetable.filetypenum );
				}

				return _fileType;
			}
			internal set
			{
				_fileType = value;
			}
		}

		/// <summary>Indicates a pending change of the filetype of the rendition.</summary>
		/// <value>Returns true if there is a change in file type that has not yet been saved to the OnBase database</value>
		public bool HasPendingFileTypeChange => _pages.Count > 0 && ( FileTypeID != _pages[0].FileTypeID );

		/// <summary>The effective date of the document</summary>
		/// <remarks>
		/// Will be the date the revision was added for documents that are revisable or renditionable, and the date the document was added otherwise.
		/// </remarks>
		public DateTime Date
		{
			get
			{
				// For document types that are neither revisable nor renditionable, no rendition
				// row is inserted on save, so the document's stored date is used instead.
				if( Document.DocumentType.Options.Revisable || Document.DocumentType.Options.Renditionable )
					return _revnotetable.docrevdate;
				else
					return Document.DateStored;
			}
			internal set { _revnotetable.docrevdate = value; }
		}

		/// <summary>The date the rendition is stored in the database</summary>
		public DateTime RevisionDate => _revnotetable.docrevdate;

		/// <summary>The pages for the rendition.</summary>
		public DocumentPageList Pages
		{
			get => _pages;
			internal set => _pages = value;
		}
		ICoreObjectList<IDocumentPage> IRendition.Pages => new CoreObjectListConverter<IDocumentPage, DocumentPage>( o => o, Pages );

		/// <summary>
		/// The number of pages the rendition shows: a stored page whose file holds several pages (a
		/// PDF whose page count has been worked out) counts those pages, any other page counts one.
		/// When only minimal revision information was loaded, the stored page rows are counted too.
		/// </summary>
		public long GetPageCount( Session session )
		{
			long count = 0;
			foreach( DocumentPage page in Pages )
			{
				count += page.PageCountCalculated && page.PageCount > 0 ? page.PageCount : 1;
			}

			if( Document != null && Document.LoadMinimalRevisionInformation )
			{
				count = Math.Max( count, DocumentPage.GetPageCountForRendition( session, this ) );
			}

			return count;
		}

		/// <summary>Indicates whether the rendition has valid text encoding information.</summary>
		public bool TextEncodingSet
		{
			get
			{
				// Loading the revisions is expected to fill this rendition's pages. If it leaves
				// them empty, the recursive call below repeats without end.
				if( PagesLoaded )
				{
					return Pages[0].TextEncodingSet;
				}
				else
				{
					DocumentDataAccess da = new DocumentDataAccess( _session );
					da.LoadRevisions( Document, false ); // equivalent of Revision.LoadPages();
					return TextEncodingSet;
				}
			}
		}

		/// <summary>The text encoding for the rendition.</summary>
		public Encoding TextEncoding
		{
			get
			{
				// The encoding is cached after the first read. The override's Dispose clears it so
				// the next read picks up the page value again.
				if( _textEncoding == null )
				{
					if( PagesLoaded )
					{
						_textEncoding = Pages[0].TextEncoding;
						// With no encoding on the first page, UTF8 display types use UTF-8 and
						// every other display type falls back to the data source's default text
						// encoding.
						if( _textEncoding == null )
						{
							if( FileType.DisplayType != DisplayType.UTF8 )
								_textEncoding = DataSourceManager.Get( _session.DataSourceName ).SystemDefaultTextEncoding;
							else
								_textEncoding = Encoding.UTF8;
						}
						// The string is only formatted when the logger is at Trace level, so
						// normal reads skip the argument array and the ID lookups.
						if( Logger.MinimumLevel == Microsoft.Extensions.Logging.LogLevel.Trace ) TraceLogWriter.Write( "Encoding '{0}' detected for ID: {1} - Revision: {2} - Rendition: {3}", new object[] { _textEncoding.EncodingName, Document.ID, Revision.ID, ID } );
					}
					else
					{
						// As with TextEncodingSet, this depends on LoadRevisions filling _pages;
						// if it does not, the recursion never ends.
						DocumentDataAccess da = new DocumentDataAccess( _session );
						da.LoadRevisions( Document, false ); // equivalent of Revision.LoadPages();
						return TextEncoding;
					}
				}

				return _textEncoding;
			}
			set
			{
				// A null value, an unchanged value, or a file type that does not use text encoding
				// are all ignored without error, and in those cases IsDirty stays as it was.
				if( FileType.UtilizesTextEncoding && value != null && value != _textEncoding )
				{
					IsDirty = true;
					_textEncoding = value;
				}
			}
		}

		/// <summary>True if the pages are loaded, False if not</summary>
		public bool PagesLoaded => _pages != null && _pages.Count > 0;

		/// <summary>The comment associated with the rendition</summary>
		public string Comment
		{
			get { return _revnotetable.notetext; }
			internal set { _revnotetable.notetext = value; }
		}

		/// <summary>The user ID of the person who released the rendition.</summary>
		public long ReleaseUserID
		{
			get { return _revnotetable.releaseusernum; }
			set { _revnotetable.releaseusernum = value; }
		}

		/// <summary>The name of the person who released the rendition.</summary>
		public string ReleaseName
		{
			get { return _revnotetable.releasename; }
			set { _revnotetable.releasename = value; }
		}

		/// <summary>The date the rendition was released</summary>
		public DateTime ReleaseDate
		{
			get { return _revnotetable.releasedate; }
			set { _revnotetable.releasedate = value; }
		}

		/// <summary>Indicates whether this is a read-only html form file type.</summary>
		internal bool IsReadOnlyHtml
		{
			get
			{
				// Pages read from the first page when they are present; otherwise the answer comes
				// from a database query, and no pages are loaded.
				if( Pages != null && Pages.Count > 0 && Pages[0] != null )
				{
					return Pages[0].ImageType == ImageType.ReadOnlyHTMLForm;
				}
				else
				{
					DocumentDataAccess da = new DocumentDataAccess( _session );
					return da.IsReadOnlyHtml( this );
				}		
			}
		}

		/// <summary>
		/// Gets the mappings associated with the rendition.
		/// </summary>
		public FileTypeToExtensionMimeType FileTypeXExtensionMimeType
		{
			get
			{
				FileTypeToExtensionMimeType mappings = null;
				if( Pages.Count > 0 && Pages[0] != null )
				{
					mappings = Pages[0].FileTypeXExtensionMimeType;
				}

				return mappings;
			}
		}

		/// <summary>The file extension of the rendition</summary>
		/// <remarks>The file extension will be based off the relative path of the first document page, followed by the FileType extension if page information is not available, and the 
		/// <see cref="DisplayType"/> extension if neither are available.</remarks>
		public string FileExtension
		{
			get
			{
				string ext = String.Empty;
				// Order of preference: the first page's path extension, then the file type's
				// extension unless it is empty or the placeholder, then the mapping's display
				// extension. If none applies, the result is an empty string.
				if( Pages.Count > 0 && Pages[0] != null )
				{
					ext = FilePathUtils.GetExtension( Pages[0].RelativePath );
				}
				if( string.IsNullOrEmpty( ext ) )
				{
					if( FileType.Extension.Length != 0
						&& 0 != String.Compare( FileType.Extension, ExtensionString.questionmarks ) )
					{
						ext = FileType.Extension;
					}
					else if( FileTypeXExtensionMimeType != null )
					{
						ext = FileTypeXExtensionMimeType.DisplayExtension;
					}
				}

				return ext;
			}
		}

		/// <summary>Gets the mapped extension for the documents displayed in Windows Explorer mode</summary>
		public string MappedExtension => FileTypeXExtensionMimeType == null
		                                        ? string.Empty
												: FileTypeXExtensionMimeType.FileExtension;
		
		/// <summary>Gets the extension to show users for Windows Explorer Mode</summary>
		public string DisplayExtension => FileTypeXExtensionMimeType == null
		                                        ? string.Empty
		                                        : FileTypeXExtensionMimeType.DisplayExtension;

		/// <summary>Indicates whether this file type is a concatenated image.</summary>
		public bool IsConcatenatedImage
		{
			get
			{
				// A TIFF counts as concatenated only when it has more than one page and at least
				// one page starts at a non-zero offset, meaning several pages share one file.
				if( FileType.DisplayType == DisplayType.TIFF && Pages.Count > 1 )
				{
					foreach( DocumentPage page in Pages )
					{
						if( page.Offset > 0 )
							return true;
					}
				}

				return false;
			}
		}

		/// <summary>Indicates whether this rendition belongs to the maximum revision.</summary>
		/// <returns>True if this rendition is the most current revision, otherwise false.</returns>
		/// <remarks>If the document type is Revisable, returns true when this rendition has the greatest revision ID.</remarks>
		public bool IsMaximumRevision => Document.MaximumRevisionID == RevisionID;

		/// <summary>Indicates whether this rendition will show scripts</summary>
		/// <value>True if the document has a script-capable display type and EnableScriptsOnDocumentType is not set in the Document Type options</value>
		public bool EnableScripts
		{
			get
			{
				DocumentType.DocumentTypeOptions options = new DocumentType.DocumentTypeOptions( Document.DocumentType );
				bool enableScripts = false;
				// The check is inverted: when the document type option is set, scripts are always
				// off, whatever the display type.
				if( !options.EnableScriptsOnDocumentType )
				{
					switch( DisplayType )
					{
						case DisplayType.DynamicHTML:
						case DisplayType.HTML:
						case DisplayType.MHTMLDynamic:
						case DisplayType.MHTMLStatic:
						case DisplayType.StaticHTML:
						case DisplayType.UTF8:
						case DisplayType.EForm:
						case DisplayType.VirtualEForm:
						case DisplayType.UnityForm:
							enableScripts = true;
							break;
					}
				}
				return enableScripts;
			}
		}

		/// <summary>
		/// Snapshots the keys as they were loaded, before any setter changes them. Save compares
		/// against these values and refreshes them after a successful UpdateRendition.
		/// </summary>
		private void initializeMembers( Session session, Revision revision )
		{
			_dbDocID = _revnotetable.itemnum;
			_dbRevisionNum = _revnotetable.docrevnum;
			_dbFileTypeID = _revnotetable.filetypenum;

			_session = session;
			_revision = revision;
			_pages = new DocumentPageList();
		}

		/// <summary>
		/// Use inside a using block. The setter may mark the rendition dirty, and Dispose restores
		/// the earlier dirty flag and clears the cached encoding.
		/// </summary>
		internal IDisposable OverrideTextEncoding( Encoding textEncodingOverride )
		{
			return new TextEncodingOverride( this, textEncodingOverride );
		}

		private sealed class TextEncodingOverride : IDisposable
		{
			private Rendition _rendition;
			private bool _wasDirty;

			internal TextEncodingOverride( Rendition rendition, Encoding textEncodingOverride )
			{
				_wasDirty = rendition.IsDirty;
				_rendition = rendition;
				rendition.TextEncoding = textEncodingOverride;
			}

			public void Dispose()
			{
				// Clearing the cache, instead of restoring the old value, makes the next
				// TextEncoding read come from the pages again.
				_rendition._textEncoding = null;
				_rendition.IsDirty = _wasDirty;
			}
		}

		/// <summary>
		/// Replaces the backing row after a database read and resets the stored-key snapshot to
		/// match it.
		/// </summary>
		internal void SetRevNoteTableFromDatabase( revnotetable rvt )
		{
			_revnotetable = rvt;

			//Set the members which preserve the original values of the rendition - used for updating the rendition
			_dbDocID = _revnotetable.itemnum;
			_dbRevisionNum = _revnotetable.docrevnum;
			_dbFileTypeID = _revnotetable.filetypenum;
		}

		/// <summary>Retrieves the digital signature that is of the certificate-based type and is the most recently saved.</summary>
		/// <remarks>This method is useful when dealing with a document that has multiple digital signatures, but you need to 
		/// retrieve a signature that was created using a certificate.  There may still be multiple signatures,
		/// but some of them are not certificate-based, as certificate-based signatures must be the last one created.</remarks>
		/// <returns>The most recently created certificate-based digital signature.</returns>
		internal DigitalSignature GetMostRecentCertificateBasedDigitalSignature()
		{
			// Only element 0 is taken, so this relies on the data access layer returning the
			// newest signature first.
			DigitalSignatureList digitalSignatures = GetDigitalSignaturesByType( DigitalSignature.SignatureTypes.CertificateBased );
			if( digitalSignatures.Count > 0 )
			{
				return digitalSignatures[0];
			}

			return null;
		}

		/// <summary>Gets a list of DigitalSignatures associated with the document rendition, of the specified type.</summary>
		/// <param name="sigType">The type of digital signature to return.</param>
		/// <returns>The list of the requested digital signature types.</returns>
		public DigitalSignatureList GetDigitalSignaturesByType( DigitalSignature.SignatureTypes sigType )
		{
			DocumentDataAccess dataAcces = new DocumentDataAccess( Revision.Document.Session );
			return dataAcces.GetDigitalSignaturesByType( Revision.Document.ID, Revision.ID, FileType.ID, sigType );
		}

		/// <summary>
		/// Adds a note to this rendition of the document.
		/// </summary>
		/// <param name="note">The note to add.</param>
		public void AddNote( Note note )
		{
			Guard.VerifyArgumentNotNull( note, nameof( note ) );

			// The note is tagged with this revision and then stored on the document, not on the
			// rendition. Notes are filtered by revision when they are read.
			note.DocumentRevisionID = RevisionID;
			Document.AddNote( note );
		}

		/// <summary>Retrieves the notes associated with this rendition of the document.</summary>
		public NoteList Notes
		{
			get
			{
				// Returns a read-only snapshot built on each call. Adding to it or removing from
				// it has no effect on the document's notes.
				NoteList noteList = new NoteList();
				foreach( Note note in Document.Notes.GetRevisionNotes( RevisionID ) )
					noteList.Add( note );

				noteList.MakeReadOnly();
				return noteList;
			}
		}

		/// <summary>
		/// Removes a note from this rendition of the document.
		/// </summary>
		/// <param name="note">The note to remove.</param>
		public void RemoveNote( Note note )
		{
			Document.RemoveNote( note );
		}

		/// <summary>
		/// Gets the appropriate editing object based on the Action, can optionally use the source document pages
		/// </summary>
		/// <param name="action">The editing action to be done.</param>
		/// <param name="useSourceDocumentPages">Whether or not to start with the document pages for the DocumentEditor</param>
		/// <returns>The editing object.</returns>
		public DocumentEditor GetDocumentEditor( DocumentEditor.Action action, bool useSourceDocumentPages = true )
		{
			DocumentStorageProperties dsp = new DocumentStorageProperties();
			dsp.DocumentProperties.Rendition = this;
			dsp.DocumentProperties.DocumentType = Document.DocumentType;
			dsp.DocumentProperties.Document = Document;
			dsp.DocumentProperties.CopyParentPages = useSourceDocumentPages;
			dsp.DocumentProperties.CopyNotes = true;           // copy these to the document editor instance
			dsp.SystemProperties.FileType = FileType;

			return DocumentEditor.CreateDocumentEditor( _session, action, dsp );
		}

		/// <summary>
		/// Gets the appropriate editing object based on the Action, and DocProperties
		/// </summary>
		/// <param name="action">The editing action to be done.</param>
		/// <param name="dsp">The DocumentStorageProperties for this DocumentEdtior</param>
		/// <returns>The editing object.</returns>
		public DocumentEditor GetDocumentEditor( DocumentEditor.Action action, DocumentStorageProperties dsp )
		{
			Guard.VerifyArgumentNotNull( dsp, "DocumentStorageProperties" );
			// Rejects storage properties that were built for another rendition. Equals compares
			// document, revision and file type IDs.
			if( !this.Equals( dsp.DocumentProperties.Rendition ) )
				throw new Exception( "This is not a valid Rendition." );

			return DocumentEditor.CreateDocumentEditor( _session, action, dsp );
		}

		/// <summary>
		/// Adds a page to the rendition.
		/// </summary>
		/// <param name="page">Page to add</param>
		public void AddPageInternal( DocumentPage page )
		{
			// The page list is only writable inside this context. The page's back-reference is set
			// here as well so it points to the owning rendition.
			using( _pages.WritableContext() )
			{
				Pages.Add( page );
				page.Rendition = this;
			}
		}

		/// <summary>
		/// Renumbers pages from zero in list order and stamps the owning IDs on each one. For
		/// example, three pages get the numbers 0, 1 and 2.
		/// </summary>
		private void fixPages()
		{
			long pageCount = 0;
			foreach( DocumentPage page in Pages )
			{
				page.DocumentID = _revision.Document.ID;
				page.RevisionID = _revision.ID;
				page.FileTypeID = this.ID;
				page.Page = pageCount++;
			}
		}

		/// <summary>
		/// Copies notes to a new document (from opening an existing document).  These notes
		/// are already copied as new objects, but their document IDs are the same documents
		/// we retrieved them from.  This will change their document IDs and renumber their pages to
		/// match 0 based indexing on the source document.
		/// </summary>
		/// <param name="sourceDocument">The document the notes came from</param>
		/// <param name="newDocument">The document the notes are being copied to</param>
		/// <param name="pageRange">Range of pages to include notes from</param>
		public void CopyNotesToNewDocument( Document sourceDocument, Document newDocument, PageRangeSet pageRange )
		{
			int indexCount = 0;
			NoteList resultingNotes = newDocument.Notes;

			// First build a filtered list of just the pages being colled
			DocumentPageList masterPageList = new DocumentPageList();
			// Reading the latest default rendition's pages can call for file type and page
			// sequence privileges, so those checks are suspended only for this read.
			using( this._session.Security.OverrideDocumentTypePrivilegeChecks( 
				new List<DocumentPrivilege>() { DocumentPrivilege.ModifyFileType, DocumentPrivilege.ModifyPageSequence } ) )
			{
				masterPageList = sourceDocument.DefaultRenditionOfLatestRevision.Pages;
			}

			DocumentPageList selectedPages = new DocumentPageList();
			// Pages are kept in the order the range yields them. A page number that appears more
			// than once in the range selects that page more than once.
			foreach( long pageNum in pageRange )
			{
				foreach( DocumentPage docPage in masterPageList )
				{
					if( docPage.Page == pageNum )
					{
						selectedPages.Add( docPage );
					}
				}
			}

			// now find notes that are on these rev/page combinations
			foreach( DocumentPage docPage in selectedPages )
			{
				// The source notes are reread for every selected page. Each copied note takes the
				// page's position in the selection, so pages 3 and 7 become 0 and 1.
				foreach( Note note in Note.GetNotes( sourceDocument, false ) )
				{
					if( note.Page == docPage.Page && note.DocumentRevisionID == docPage.RevisionID )
					{
						Note newNote = note.CloneAsTemplate( _session ); // new note to take over
						// Revision 0 together with the new document ID detaches the clone from the
						// source's revision and pages.
						newNote.DocumentRevisionID = 0;                  // new logical revision
						newNote.OverrideDocumentID( newDocument.ID );    // change note creation to the new document
						newNote.Page = indexCount;
						using( resultingNotes.WritableContext() )
							resultingNotes.Add( newNote );
					}
				}
				indexCount++;
			}

			newDocument.StoreNotes();
		}

		/// <summary>
		/// This fixes the notes for a page being deleted.  All notes on the page being deleted
		/// which can be deleted with the page will be (actually marked as deleted - saving the document
		/// will delete them).  Notes on the page being deleted which cannot be deleted with the page
		/// will also be deleted, but the notes will be moved to the _deletedNotes list, which will be
		/// marked for deletion as soon as the document is marked for saving (See this.IsDirty).
		/// </summary>
		/// <param name="page">The page that will be deleted from this rendition</param>
		private void fixNotesPageDeleted( DocumentPage page )
		{
			NoteList notesPermDeleted = new NoteList();
			foreach( Note targetNote in Document.Notes.GetRevisionNotes( RevisionID ) )
			{
				if( targetNote.Page == page.Page )
				{
					// Notes removed with the page are taken out of the document list now and
					// deleted in Save through _deletedNotes. Notes kept on the page stay, and are
					// shifted back only when their page is beyond the current page count.
					if( targetNote.DeleteWithPage( Document ) )
					{
						notesPermDeleted.Add( targetNote );
					}
					else
					{
						//If the note occurs on a page after this document, shift it back
						if( targetNote.Page > Pages.Count )
							--targetNote.Page;
					}
				}
				else if( targetNote.Page > page.Page )
					--targetNote.Page;
			}
			if( notesPermDeleted.Count > 0 )
			{
				NoteList noteList = Document.Notes;
				using( noteList.WritableContext() )
				{
					foreach( Note permDeleteMe in notesPermDeleted )
					{
						noteList.Remove( permDeleteMe );
					}
				}
				_deletedNotes.AddRange( notesPermDeleted );
			}
		}

		/// <summary>
		/// This fixes the notes for a page being moved to a new position within a document. It is assumed that 
		/// the indico of movedPagePosition is less than originalPagePosition.  Ex: moving page 4 to page 1 has 
		/// a movedPagePosition of 1 and an originalPagePosition of 4. 
		/// </summary>
		/// <param name="movedPagePosition">The position the page is moved to.</param>
		/// <param name="originalPagePosition">The position of the page being moved.</param>
		private void fixNotesPageMoved( long movedPagePosition, long originalPagePosition )
		{
			// A moved note jumps to the new position and the notes in between shift by one. For
			// example, moving page 4 to page 1 shifts notes on pages 1 to 3 to pages 2 to 4.
			foreach( Note targetNote in Document.Notes.GetRevisionNotes( RevisionID ) )
			{
				if( targetNote.Page == originalPagePosition)
				{
					targetNote.Page = movedPagePosition;
				}
				else if( targetNote.Page >= movedPagePosition && targetNote.Page <= originalPagePosition )
				{
					targetNote.Page++;
				}
				else if( targetNote.Page >= originalPagePosition && targetNote.Page <= movedPagePosition )
				{
					targetNote.Page--;
				}
			}
		}

		/// <summary>
		/// When a page is added in the middle of the document, the notes on the following pages need
		/// to be moved forward (page +1)
		/// </summary>
		/// <param name="page">The page that was added to this rendition</param>
		private void fixNotesPageAdded( DocumentPage page )
		{
			foreach( Note targetNote in Document.Notes.GetRevisionNotes( RevisionID ) )
			{
				//Move any subsequent note one number forward
				if( targetNote.Page >= page.Page )
					++targetNote.Page;
			}
		}

		/// <summary>
		/// Indicates if a page already exists in the rendition
		/// </summary>
		/// <param name="newPage">This new page that may already be in the rendition</param>
		/// <returns>True if page is already in rendition (duplicate)</returns>
		private bool isDuplicate( DocumentPage newPage )
		{
			string newPageAbsolutePath = newPage.RelativePath;
			long newPagePhysicalPage = newPage.PhysicalPage;
			long newPageOffset = newPage.Offset;
			foreach( DocumentPage page in Pages )
			{
				// Pages are equal when they have the same path (ignoring case), the same physical
				// page and the same offset.
				if( 0 == String.Compare( page.RelativePath, newPageAbsolutePath, true ) && newPagePhysicalPage == page.PhysicalPage && newPageOffset == page.Offset )
					return true;
			}
			return false;
		}

		/// <summary>
		/// This method should not be called directly. It is internal for use by the Document class when storing a document.
		/// </summary>
		/// <returns>Whether or not the save was successful.</returns>
		internal bool Save()
		{
			bool retVal = false; //did anything changes?
			// Document types that are neither revisable nor renditionable store only pages and no
			// row for the rendition.
			bool needAddRendition = Document.DocumentType.Options.Revisable || Document.DocumentType.Options.Renditionable;

			DocumentDataAccess docData = new DocumentDataAccess( _session );
			if( IsNew )
			{
				//Rendition had not been added to database.
				foreach( CoreDocumentPage page in Pages )
				{
					docData.SaveDocumentPage( page );
					retVal = true;
				}

				// The flags are cleared before the row insert. If the insert fails, the method
				// returns false, but the object still reports itself as saved.
				IsNew = false;
				IsDirty = false;

				if( needAddRendition )
					retVal = docData.Insert<revnotetable>( _revnotetable );
			}
			else if( IsDirty )
			{
				// we're modifying an existing rendition
				Document.ThrowIfActionNotAllowed( DocumentLockActions.Modify );

				// delete all the pages only if the document existed in the DB
				// we will add them all back in afterwards
				if( !_revision.Document.IsNew )
					docData.DeleteAllPages( this.DocumentID, this.RevisionID, this.FileTypeID );

				//keep track of if a change is made
				bool hasTextEncodingChanged = Pages != null && Pages.Count > 0 ? TextEncoding != Pages[0].TextEncoding : false;
				bool updateRevision = true;
				bool isUpdateRequired = false;
				//update each page with current rendition info
				foreach( CoreDocumentPage page in Pages )
				{
					// Only the first page decides the rendition's file type and revision. An
					// update is needed when either one differs from the stored row.
					if( updateRevision )
					{
						if( FileTypeID != page.FileTypeID )
						{
							FileTypeID = page.FileTypeID;
							_fileType = null;
							isUpdateRequired = true;
						}
						if( RevisionID != page.RevisionID )
						{
							RevisionID = page.RevisionID;
							isUpdateRequired = true;
						}
						updateRevision = false;
					}

					long originalEncoding = 0;
					if( hasTextEncodingChanged )
					{
						// The old code page is captured before the page is overwritten, because
						// the audit entry below records both the old and the new value.
						originalEncoding = page.TextEncoding.CodePage;
						page.TextEncoding = TextEncoding;
					}

					// Marking each page new makes SaveDocumentPage insert it again after the bulk
					// delete above.
					page.IsNew = true;
					docData.SaveDocumentPage( page );
					retVal = true;

					if( hasTextEncodingChanged )
					{
						// document's text encoding has changed
						LogTransactionItem.DocumentEncodingChanged entry = AuditEntry.NewEntry<LogTransactionItem.DocumentEncodingChanged>( _session );
						// One audit entry is written for each page whenever the encoding changes.
						entry.Document = Document;
						entry.OriginalEncoding = originalEncoding;
						entry.UpdatedEncoding = TextEncoding.CodePage;
						entry.LogAction = TransactionLogEvent.DocModTextEncodingSaved;
						entry.Save();
					}
				}
				if( isUpdateRequired )
				{
					// The stored-key snapshot moves forward only when the update succeeds, so a
					// failed update leaves the old keys for the next attempt.
					if( docData.UpdateRendition( this ) )
					{
						//If the update succeeded, then reflect the changes to the database's internal values
						_dbDocID = _revnotetable.itemnum;
						_dbRevisionNum = _revnotetable.docrevnum;
						_dbFileTypeID = _revnotetable.filetypenum;
					}
				}

				//Delete the notes that were fixed for this rendition because the pages were removed, but could not
				// have their notes deleted
				foreach( Note note in _deletedNotes )
				{
					note.Delete( Document );
				}

				IsDirty = false;
				return true;
			}

			return retVal;
		}

		#region ICoreObjectIndexedById Members

		/// <summary>The ID of the rendition, which is the ID of its file type.</summary>
		public long ID => this.FileType.ID;

		#endregion
		#region IDataState Members

		/// <summary>True if this instance is new, False otherwise.</summary>
		public bool IsNew
		{
			get { return _revnotetable.IsNew; }
			set { _revnotetable.IsNew = value; }
		}

		/// <summary>True if this instance is dirty, False otherwise.</summary>
		public bool IsDirty
		{
			get
			{
				// A clean row can still hold unsaved page edits, so this also reports dirty if any
				// page is dirty. The setter changes only the row flag.
				if( !_revnotetable.IsDirty )
				{
					// since no information Doc/Rev/Fil, just check pages to see if dirty
					foreach( DocumentPage page in Pages )
						if( page.IsDirty )
						{
							return true;
						}

					return false;
				}
				else
				{
					return true;
				}
			}
			set { _revnotetable.IsDirty = value; }
		}

		#region Equatable<Rendition> Members

		public bool Equals(Rendition other)
		{
			// Identity is the document, revision and file type together. A null argument throws.
			return DocumentID == other.DocumentID && RevisionID == other.RevisionID && ID == other.ID;
		}

		#endregion
		#endregion

		#region IRendition Members

		long IRendition.PageCount => Pages.Count;

		IDocument IRendition.Document => this.Document;

		IFileType IRendition.FileType => this.FileType;

		IEnumerable<INote> IRendition.Notes => Notes;
		#endregion

		#region ILockable Members
		public long LockKeyID
		{
			// A string hash of the three IDs, widened to long. On .NET Framework, string hashes
			// can differ between platforms and runtime settings.
			get { return (this.ID.ToString() + "|" + this.DocumentID.ToString() + "|" + this.RevisionID.ToString()).GetHashCode(); }
		}

		public LockType LockType
		{
			get { return LockType.Rendition; }
		}

		public DateTime LockTime
		{
			// Reports the time the property is read, not when the lock was taken.
			get { return DateTime.Now; }
		}
		#endregion

		public override int GetHashCode()
		{
			// Uses the raw file type number, so no file type lookup happens. This matches Equals
			// as long as ID equals the stored file type number.
			return RevisionID.GetHashCode() ^ (int) (this._revnotetable.filetypenum.GetHashCode() * 29);
		}

		public override string ToString()
		{
			return "Document: " + DocumentID.ToString() + "Revision: " + RevisionID.ToString() + " Rendition: " + ID.ToString();
		}
		
		/// <summary>File type display type</summary>
		public DisplayType DisplayType => FileType.DisplayType;
	}
}
