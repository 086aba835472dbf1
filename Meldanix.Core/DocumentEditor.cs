using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.Audit;
using Meldanix.DocLock;

namespace Meldanix.Core
{
	/// <summary>
	/// Provides storage and editing capabilities.
	/// </summary>
		/// <remarks>
	/// <para>
	/// To create an instance of a DocumentEditor, use either
	/// the static methods <see cref="CreateDocumentEditor(Session, DocumentType, FileType)" />
	/// and <see cref="CreateDocumentEditor(Session, DocumentStorageProperties)" />.
	/// </para>
	/// <para>
	/// Most applications use the <see cref="DocumentService" /> (through 
	/// <see cref="DocumentServiceProvider" />) when dealing with 
	/// storing, editing, or retrieving documents.
	/// </para>
	/// </remarks>
	public abstract class DocumentEditor : IDisposable
	{
		#region Fields

		protected Session _session;
		protected bool _isDisposed;

		#endregion // Fields

		#region Abstract Methods

		///<summary>
		/// Executes the changes that need to be saved to the document.
		///</summary>
		/// <remarks>
		/// After executing the document, <see cref="DocumentProperties.Document"/> will be null.
		/// Call <see cref="DocumentStorageProperties.HasDocument"/> to determine if a document that was stored has been added. 
		/// If <see cref="DocumentProperties.Document"/> is null, then all that was stored was pages or keywords changes.
		/// If an addition of a document was performed, then <see cref="DocumentProperties.Document"/> 
		/// will be updated with the new document.
		/// </remarks>
		public abstract Rendition Execute();

		#endregion // Abstract Methods

		#region Static Methods

		/// <summary>
		/// Creates a new Document Editor based on the DocumentType and FileType
		/// to create a new document in the system.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="dt">Document Type</param>
		/// <param name="ft">File Type</param>
		/// <returns></returns>
		public static DocumentEditor CreateDocumentEditor(Session session, DocumentType dt, FileType ft)
		{
			// Only the document type and file type are set. The constructor requires both for
			// NewDocument.
			DocumentStorageProperties dsp = new DocumentStorageProperties();
			dsp.DocumentProperties.DocumentType = dt;
			dsp.SystemProperties.FileType = ft;
			return CreateDocumentEditor(session, Action.NewDocument, dsp);
		}

		/// <summary>
		/// Creates a new DocumentEditor based on the DocumentStorageProperties object
		/// to create a new document in the system.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="dsp">DocumentStorageProperties object</param>
		/// <returns>DocumentEditor</returns>
		public static DocumentEditor CreateDocumentEditor(Session session, DocumentStorageProperties dsp)
		{
			return CreateDocumentEditor(session, Action.NewDocument, dsp);
		}

		// internal overloaded method
		internal static DocumentEditor CreateDocumentEditor(Session session, Action action, DocumentStorageProperties dsp)
		{
			// first, check the rights
			Document doc = dsp.DocumentProperties.Document;
			if(doc == null && dsp.DocumentProperties.Rendition != null)
				doc = dsp.DocumentProperties.Rendition.Document;
			if(doc != null)
			{
				switch(action)
				{
					case Action.NewRendition:
						doc.ThrowIfActionNotAllowed(DocumentLockActions.StoreNewRendition);
						break;

					case Action.NewRevision:
						doc.ThrowIfActionNotAllowed(DocumentLockActions.StoreNewRevision);
						break;

					case Action.OverwriteRendition:
						doc.ThrowIfActionNotAllowed(DocumentLockActions.OverwriteRendition);
						break;

					case Action.Redaction:
						doc.ThrowIfActionNotAllowed(DocumentLockActions.RemoveRendition);
						break;
				}
			}

			if(action != Action.NewDocument && dsp.SystemProperties.FileType == null && dsp.DocumentProperties.Rendition != null)
				dsp.SystemProperties.FileType = dsp.DocumentProperties.Rendition.FileType;
			DocumentEditor retVal = null;
			// The editor class follows the file type's display type. Only the PdfImport file type
			// gets the PDF editor among PDF types. Word documents also use the PDF editor.
			switch(dsp.SystemProperties.FileType.DisplayType)
			{
				case DisplayType.Image:
					retVal = new ImageDocumentEditor(session, action, dsp);
					break;
				case DisplayType.Image_PDF:
					//Image PDF - Use Default document editor, since we simply store the PDF as is.
					retVal = new DefaultDocumentEditor(session, action, dsp);
					break;
				case DisplayType.PDF:
					// CanEditPages follows the same branching, so the two switches must be changed
					// together.
					if(dsp.SystemProperties.FileType.FileTypeID == FileTypes.PDF_PdfImport)
					{
						retVal = new PDFDocumentEditor(session, action, dsp);
					}
					else
					{
						retVal = new DefaultDocumentEditor(session, action, dsp);
					}
					break;
				case DisplayType.Word:
					// Make a PDFfullTextandImage PDF Editor, for allowing us to store the
					//  extracted text and the PDF, while viewing the PDF Image.
					retVal = new PDFDocumentEditor(session, action, dsp);
					break;
				default:
					retVal = new DefaultDocumentEditor(session, action, dsp);
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Can the document be edited with an document editor?
		/// </summary>
		/// <param name="fileType">the file type to check</param>
		/// <returns>true if the document can be edited, false if not</returns>
		public static bool CanEditPages(FileType fileType)
		{
			// Mirrors the editor choice in CreateDocumentEditor, except that HTMLInput image file
			// types report false.
			bool retVal = false;
			switch(fileType.DisplayType)
			{
				case DisplayType.Image:
					if(fileType.FileTypeID == FileTypes.HTMLInput)
						retVal = false;
					else
						retVal = true;
					break;
				case DisplayType.Image_PDF:
					//Image PDF - Use Default document editor, since we simply store the PDF as is.
					retVal = false;
					break;
				case DisplayType.PDF:
					if(fileType.FileTypeID == FileTypes.PDF_PdfImport)
					{
						retVal = true;
					}
					else
					{
						retVal = false;
					}
					break;
				case DisplayType.Word:
					// Should allow Pages to be edited when WORD, while doing fullText
					retVal = true;
					break;
				default:
					retVal = false;
					break;
			}
			return retVal;
		}

		#endregion // Static Methods

		#region Instance Properties

		/// <summary>
		/// Gets the document editor action for this document storage.
		/// </summary>
		public Action StorageAction { get; private set; }

		/// <summary>
		/// Entries collected here are saved by SaveLogEntries only after Execute stores the
		/// rendition.
		/// </summary>
		protected List<StandardDocumentLogItem> LogItems { get { return _logItems; } }

		/// <summary>
		/// Gets the object within the scope of <see cref="DocumentStorageProperties"/> that deals with all the 
		/// batch actions of the document.
		/// </summary>
		public DocumentStorageProperties.DSPBatchProperties BatchProperties
		{
			get {
				return _dsp.BatchProperties;
			}
		}

		/// <summary>
		/// Gets the object within the scope of <see cref="DocumentStorageProperties"/> that holds all the 
		/// keyword processing actions of the document.
		/// </summary>
		public DocumentStorageProperties.DSPDocumentProperties DocumentProperties
		{
			get {
				return this._dsp.DocumentProperties;
			}
		}

		/// <summary>
		/// Gets the object within the scope of <see cref="DocumentStorageProperties"/> that holds all the 
		/// keyword processing actions of the document.
		/// </summary>
		public DocumentStorageProperties.DSPKeywordProperties KeywordProperties
		{
			get {
				return this._dsp.KeywordProperties;
			}
		}

		/// <summary>
		/// Gets the PageData to be pushed into the <see cref="DocumentEditor"/>.
		/// </summary>
		public DocumentStorageProperties.DSPPageLayoutProperties PageLayoutProperties
		{
			get {
				return _dsp.PageLayoutProperties;
			}
		}

		/// <summary>
		/// Gets the system parameters used for storing the document.  The file type
		/// determines the editor to instantiate.
		/// </summary>
		public DocumentStorageProperties.DSPSystemProperties SystemProperties
		{
			get {
				return _dsp.SystemProperties;
			}
		}

		/// <summary>
		/// Gets or sets the storage options for the document.
		/// </summary>
		/// <remarks>
		/// Valid values for <see cref="StorageOptions.WorkflowStorage"/> are:
		/// <list type="bullet">
		/// <item><see cref="WorkflowStorageType.None"/></item>
		/// <item><see cref="WorkflowStorageType.ReadOnlyWorkFlow"/></item>
		/// <item><see cref="WorkflowStorageType.DocumentOnly"/></item>
		/// </list>
		/// <para>
		/// <see cref="WorkflowStorageType.WorkflowRoute"/> and <see cref="WorkflowStorageType.WorkflowEvent"/>
		/// are not valid, as are any combinations with them.
		/// </para>
		/// </remarks>
		public StorageOptions StorageOptions
		{
			get
			{
				return _dsp.StorageOptions;
			}
			set
			{
				_dsp.StorageOptions = value;
			}
		}

		#endregion // Instance Properties

		#region Private Fields

		// The document storage being worked on.
		protected DocumentStorageProperties _dsp = new DocumentStorageProperties();
		// List of changes that get written to the log after storage is committed.
		// Subclasses add name/value pairs to this list as edits are made to the document.
		private List<StandardDocumentLogItem> _logItems = new List<StandardDocumentLogItem>();

		#endregion // Private Fields

		// internal constructor
		internal DocumentEditor(Session session, Action action, DocumentStorageProperties dsp)
		{
			_session = session;

			this.StorageAction = action;

			_dsp = dsp;
			// Actions other than NewDocument need an existing rendition. Missing document type,
			// file type and document are filled from it; the factory fills the file type itself
			// before it reads FileType.DisplayType.
			if(this.StorageAction != Action.NewDocument)
			{
				Guard.VerifyArgumentNotNull(_dsp.DocumentProperties.Rendition, "DocumentProperties.Rendition",
					null);
				if(_dsp.DocumentProperties.DocumentType == null)
					_dsp.DocumentProperties.DocumentType = _dsp.DocumentProperties.Rendition.Document.DocumentType;
				if(_dsp.SystemProperties.FileType == null)
					_dsp.SystemProperties.FileType = _dsp.DocumentProperties.Rendition.FileType;
				if(_dsp.DocumentProperties.Document == null)
					_dsp.DocumentProperties.Document = _dsp.DocumentProperties.Rendition.Document;
			}
			else
			{
				// A new document has no rendition to fall back on, so the document type and file
				// type must be supplied.
				Guard.VerifyArgumentNotNull(_dsp.DocumentProperties.DocumentType, "DocumentProperties.DocumentType",
					null);
				Guard.VerifyArgumentNotNull(_dsp.SystemProperties.FileType, "SystemPropeties.FileType",
					null);
			}
		}

		#region Private and Protected Methods

		/// <summary>
		/// Cleans up the Document editor
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// Throws an ObjectDisposedException if the editor has been disposed.
		/// </summary>
		protected virtual void verifyNotDisposed()
		{
			if(_isDisposed)
				throw new ObjectDisposedException("DocumentEditor");
		}

		/// <summary>
		/// Saves log entries for the new rendition.
		/// </summary>
		/// <param name="newRendition">The new rendition that was stored</param>
		protected virtual void SaveLogEntries(Rendition newRendition)
		{
			// Each entry is stamped with the new rendition's document and revision before saving,
			// so entries made before storage point to the stored result.
			if(_dsp.SystemProperties.AllowLogging)
			{
				foreach(StandardDocumentLogItem log in this.LogItems)
				{
					if(log != null)
					{
						log.Document = newRendition.Document;
						log.RevisionID = newRendition.RevisionID;
					}
					// Save is called even when log is null, which would throw.
					log.Save();
				}
			}
		}

   	#endregion //Private and Protected Methods

		#region IDisposable Members

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region Document Storage Actions Enumeration

		/// <summary>
		/// Represents the different actions that can be taken using a DocumentEditor to store a document.
		/// </summary>
		public enum Action
		{
			/// <summary>
			/// Instantiate DocumentEditor and allow storing the document as a new document in the system.
			/// </summary>
			NewDocument = 0,
			/// <summary>
			/// Instantiate DocumentEditor and allow storing the document as a new rendition to an existing document in the system.
			/// </summary>
			NewRendition = 1,
			/// <summary>
			/// Instantiate DocumentEditor and allow storing the document as a new revision to an existing document in the system.
			/// </summary>
			NewRevision = 2,
			/// <summary>
			/// Instantiate DocumentEditor and allow storing the document as an ovewriting rendition to an existing document in the system.
			/// </summary>
			OverwriteRendition = 3,
			/// <summary>
			/// Instantiate DocumentEditor and allow storing the document as a new rendition to an existing document in the system.
			/// </summary>
			Redaction = 4,
			PageTreatment = 5,
			/// <summary>
			/// Document separation's name for storing the edited pages over the existing rendition.
			/// </summary>
			Update = OverwriteRendition,
			/// <summary>
			/// The Unity document service's name for editing the pages of a rendition in place; it
			/// refuses revisable documents, whose changes would need a new revision.
			/// </summary>
			Revise = OverwriteRendition,
			/// <summary>
			/// The scan storage's names: storing rescanned pages as a new revision, or over the
			/// rendition in place.
			/// </summary>
			EditNewRevision = NewRevision,
			EditRendition = OverwriteRendition,
			// The Canvas viewer's name for transforming the pages of a rendition in place.
			Modify = OverwriteRendition,
			// The Canvas upload service's save types: overwrite, and save as a new document.
			Save = OverwriteRendition,
			SaveAsNew = NewDocument,
		} //public enum Action

		#endregion //Document Storage Actions Enumeration
	} //public abstract class DocumentEditor
}
