using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Core.Data;
using Meldanix.Core.Media.Data;
using Meldanix.Core.Configuration;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.PDF;
using Meldanix.Core.PlatterManagement;
using Meldanix.Core.License;
using Meldanix.Rendering;
using Meldanix.Rendering.Common;
using Meldanix.Impersonation;

namespace Meldanix.Core
{
	#region DocumentProperties definition

	/// <summary>
	/// Contains various pieces of information about a document including,
	/// document type, date created, security, rights, etc.
	/// </summary>
	public class DocumentProperties : IElementSerializable
	{
		/// <summary>
		/// Optional parameters that can be passed to DocumentProperties.GetDocumentProperties
		/// </summary>
		public class QueryParameters
		{
			/// <summary> Passes parameter to FileTypes.GetFilePageCount and FileTypes.GetFilePageCountForText respectively </summary>
			public long PageNumber;
			/// <summary> Passes parameter to FileTypes GetFilePageCount and GetFilePageCountForText respectively </summary>
			public bool GetPageCountForOLE;
			/// <summary> Passes parameter to FileTypes.GetFilePageCountForText </summary>
			public bool GetPageCountForText;
			/// <summary> Passes parameter to FileTypes.GetFilePageCountForParsedText </summary>
			public bool GetPageCountForParsedText;
			/// <summary>
			/// Passes parameter to FileTypes.GetFileDisplayExtensionAndPageCountForPrint
			/// and GetFileDisplayExtensionAndPageCountForFax respectively
			/// </summary>
			public OverlayType OverlayOption;
			/// <summary>
			/// Requests DocumentProperties validate the RevisionID (Rendition) passed. If it does
			/// not exist a Meldanix.Core.DatabaseIntegrityException will be thrown.
			/// </summary>
			public bool ValidateFileContents;
			/// <summary>
			/// Requests DocumentProperties PDFDocument.GetPermissionsFlags be populated appropriately
			/// </summary>
			public bool RequestPDFPermissions;
			/// <summary>
			/// Set to true if an image based unity inforcement form is used. The page
			/// count will default to 1.
			/// </summary>
			public bool GetPageCountForUnityFormImage;
		}

		/// <summary>
		/// Flags indicating which groups of properties are gathered.
		/// </summary>
		[Flags]
		public enum QueryFlags : long
		{
			All = 0x7FFFFFFF,
			None = 0,
			Document = 1,
			Platter = 2,
			Rendering = 4,
			RevisionRenditions = 8,
			Display = 16,
			Locks = 32,
			Rights = 64,
			Print = 128,
			AutoDisplayKeywords = 2147483648,
			GetPageCount = 4294967296,
			LimitedKeywording = 8589934592,
			ViewSettings = 17179869184,
			BaseInfo = Document,
			General = Document,
			GeneralInfo = Document,
			IncludeGeneralInfo = Document,
			IncludeRevisionInfo = RevisionRenditions,
			Lock = Locks,
			Nothing = None,
			QueryRenderingInfo = Rendering,
			RenderingInfo = Rendering,
			GetRenderingInfo = Rendering,
			Rendition = Rendering,
			ReturnDisplayInfo = Display,
			// The export task's names: the display information, and the note text (no caller or
			// data gives its bit, so it takes the high end of the free ones below 1 << 31).
			DisplayInfo = Display,
			NoteText = 0x40000000,
			RevisionInfo = RevisionRenditions,
			RevisionRendition = RevisionRenditions,
			RevisionRenditionInfo = RevisionRenditions,
			// The Unity serializer's name for the document's general properties, which a page count
			// query asks for.
			Static = Document,
			// The canvas page metadata's query: the document's general and rendering properties.
			BaseRendering = Document | Rendering,
			// The Canvas viewer's queries: the document, its type's rendering properties (font
			// size) and its display information.
			QueryDirect = Document,
			QueryDocumentType = Document | Rendering,
			QueryCaptureReview = Display,
			// The Unity document service's query for the general properties dialog: every group
			// this class gathers.
			BasicFileProperties = Document | Platter | Rendering | RevisionRenditions | Display | Locks | Rights | Print,
			// The ShareBase archiver leaves out the text locale and form fields; no source gives
			// their bits, so they take free ones from the top, outside All.
			// The briefcase asks for the OCR engine's font metrics, which the rendering properties hold.
			OCREngine = Rendering,
			ExcludeTextLocale = 1L << 62,
			ExcludeFormFields = 1L << 61,
			// The canvas save-to-file service's names: the rendering group, and the display group
			// that holds the overlay setting.
			RenderingProperties = Rendering,
			OverlayInfo = Display,
			// The Canvas batch service's query for an OLE file's page count, which it reads from
			// the rendering properties.
			Invalid = Rendering,
		}

		#region properties

		/// <summary>
		/// Object keeping track of what properties were gathered when creating this object, used
		/// by IElementSerializable
		/// </summary>
		public QueryFlags Flags
		{
			get;
			private set;
		}

		public GeneralProperties GeneralInfo
		{
			get
			{
				verifyFlags(QueryFlags.Document);
				return _generalProperties;
			}
		}

		public PrintProperties PrintInfo
		{
			get
			{
				verifyFlags(QueryFlags.Print);
				return _printProperties;
			}
		}
		public RevisionRenditionProperties RevisionRenditionInfo
		{
			get
			{
				verifyFlags(QueryFlags.RevisionRenditions);
				return _revisionRenditionProperties;
			}
		}

		public LockProperties LockInfo
		{
			get
			{
				verifyFlags(QueryFlags.Locks);
				return _lockProperties;
			}
		}

		public RenderingProperties RenderingInfo
		{
			get
			{
				verifyFlags(QueryFlags.Rendering);
				return _renderingProperties;
			}
		}
		public DisplayProperties DisplayInfo
		{
			get
			{
				verifyFlags(QueryFlags.Display);
				return _displayProperties;
			}
		}

		public PlatterProperties PlatterInfo
		{
			get
			{
				verifyFlags(QueryFlags.Platter);
				return _platterProperties;
			}
		}

		public RightsProperties RightsInfo
		{
			get
			{
				verifyFlags(QueryFlags.Rights);
				return _rightsProperties;
			}
		}
		#endregion


		/// <summary>
		/// Used to determine if the document is available on a platter or in another media that
		/// is mounted.
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="page">First page of the document</param>
		/// <returns>true if the document is available, otherwise false</returns>
		private static bool canUrlBeResolved( Session session, DocumentPage page )
		{
			// Resolve the URL, and see if the volume of the URL is mounted.
			IRetrieval retrievalInterface = PlatterManagement.Factory.GetRetrieval( session );

			Meldanix.PlatterManagement.Url url;
			try
			{
				url = retrievalInterface.ResolveUrl( page );
			}
			catch( Exception ex )
			{
				// Can not resolve URL
				ErrorViewerWriter.Write( ex );
				return false;
			}
			if( url == null )
			{
				return false;
			}
			return true;
		}


		/// <summary>
		/// Returns whether or not the active document version is available for the user in a session.
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="doc">Document</param>
		/// <returns>true if it is available, else false</returns>
		private static bool versionAvailableForSession(Session session, Document doc)
		{
			if (doc.DocumentType.Options.AllowVersioning)
			{
				Document.VersionPrivilegeLevel versioningPrivilege = doc.GetVersioningPrivilegeLevel();

				if (versioningPrivilege == Document.VersionPrivilegeLevel.ViewAnyVersion || versioningPrivilege == Document.VersionPrivilegeLevel.AddVersion)
				{
					if (doc.HighestVersion <= 0 && (!doc.IsDestroyedByRecordsManagement && !doc.IsDestroyedByDocumentRetention))
					{
						return false;
					}
				}
			}

			return true;
		}


		/// <summary>
		/// Private constructor prevents anything external from instantiating this object
		/// </summary>
		/// <param name="session">The session connection to the database</param>
		private DocumentProperties( Session session, QueryFlags flags )
		{
			_session = session;
            Flags = flags;
		}
		#region private members

		private RightsProperties _rightsProperties;

		private LockProperties _lockProperties;

		private DisplayProperties _displayProperties;

		private RevisionRenditionProperties _revisionRenditionProperties;

		private RenderingProperties _renderingProperties;

		private PlatterProperties _platterProperties;

		private GeneralProperties _generalProperties;

		private PrintProperties _printProperties;

		// Passed in to the factory method in the constructor, used during filling the class.
		private Session _session;
		#endregion

		/// <summary>
		/// Returns whether or not the document is locked in for reading(No resolution process needed
		///  - blob exists in the database -OR- document is checked out.)
		/// Checks whether user running the method has the lock or not to determine editability
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="doc">Document we are completing the check for document lock</param>
		/// <returns>boolean value in or out editable mode</returns>
		public static bool userSessionHasDocumentLocked( Session session, Document document )
		{   bool isUserSessionLocked = false;
			LockableItem tempLock = new LockableItem( session,document );
			tempLock.LockType =LockType.PersistentCheckOut;
			LockManager lockManager = new LockManager( session );
			LockableItem pLock;
			bool lockedStatus = lockManager.IsLocked( tempLock, out pLock );
			if ( lockedStatus )
			{
				isUserSessionLocked = ( pLock.LockStatus == LockStatus.CheckedOut );
		   	}
	   		else
	   		{
				// It is valid for there to be no lock present for a persistent checkout.
				CheckOutItemPersistent persistentCheckOutLock;
				if (CheckOutItemPersistent.TryGetCheckOutItem(session, document, out persistentCheckOutLock))
				{
					isUserSessionLocked = persistentCheckOutLock.UserID == session.User.ID;
				}
			}
			return isUserSessionLocked;
		}
		/// <summary>
		/// Check to see if a document is ReadOnly status, Note when doing the the check below
		/// on isCheckOut does not work as documents that are out-for-edit may already have a lock.
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="doc">Document</param>
		/// <param name="docProps">DocumentProperties</param>
		/// <returns>true if read-only else false</returns>
		public static bool IsDocReadOnly(Session session,Document doc, DocumentProperties docProps)
		{
			// Check the document properties object but if the document is not locked then
			// check the individual flags
			bool fileLocked = docProps.LockInfo.IsLocked;
			bool fileSurrendered = docProps.LockInfo.IsLockedAndEmpty;
			bool isCheckedOut = false;
			bool readOnlyFlag;
			if (!fileLocked && !fileSurrendered)
			{
				CheckOutItemPersistent lock1;
				isCheckedOut = CheckOutItemPersistent.TryGetCheckOutItem(session, doc, out lock1);
			}
			readOnlyFlag = userSessionHasDocumentLocked(session,doc);
			// Now based on the document properties values and a call to user session lock in mode
			// call, return the calculated value
			return ( fileLocked || fileSurrendered || isCheckedOut || (!readOnlyFlag));
		}
		/// <summary>
		/// This function will get all, or some of the properties for a document.
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="Doc">Document we need properties for</param>
		/// <param name="flags">Flags indicating the properties that are wanted</param>
		/// <returns>A DocumentProperties object with all the properties</returns>
		/// <remarks>A faster way to use this function is to build a list of the
		/// Document classes and call the next function</remarks>
		public static DocumentProperties GetDocumentProperties( Session session, Document doc, QueryFlags flags = QueryFlags.All )
		{
			ISecurityOverride so = session.Security;
			List<DocumentPrivilege> overiddenPrivileges = new List<DocumentPrivilege>();
			overiddenPrivileges.Add( DocumentPrivilege.ExportDocument );
			overiddenPrivileges.Add( DocumentPrivilege.ViewDocument );
			using( so.OverrideDocumentTypePrivilegeChecks( overiddenPrivileges ) )
			{
				return GetDocumentProperties( session, doc.DefaultRenditionOfLatestRevision , flags, null );
			}
		}

        /// <summary>
        /// This function will get all, or some of the properties for a document.
        /// This is faster than GetDocumentProperties(session, Doc, flags)
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="rend">Rendition we need properties for</param>
        /// <param name="flags">Flags indicating the properties that are wanted</param>
        /// <returns>A DocumentProperties object with all the properties</returns>
        /// <remarks>A faster way to use this function is to build a list of the
        /// Rendition classes and call the next function</remarks>
        public static DocumentProperties GetDocumentProperties(
				Session session,
				Rendition rend,
				QueryFlags flags
			)
		{
			return GetDocumentProperties(session, rend, flags, null);
		}

        /// <summary>
		/// This function will get all, or some of the properties for a document.
		/// This is faster than GetDocumentProperties(session, Doc, flags) and
		/// allows for setting parameters on the object so that more processing can be done.
		/// </summary>
		/// <param name="session">Session</param>
		/// <param name="rend">Rendition we need properties for</param>
		/// <param name="flags">Flags indicating the properties that are wanted</param>
		/// <param name="queryParameters">Options for special/edge case values to be filled if needed</param>
		/// <returns>A DocumentProperties object with all the properties</returns>
		/// <remarks>A faster way to use this function is to build a list of the
		/// Rendition classes and call the next function</remarks>
		public static DocumentProperties GetDocumentProperties(
			Session session,
			Rendition rend,
			QueryFlags flags,
			QueryParameters queryParameters
			)
		{
            DocumentProperties ret = new DocumentProperties(session, flags);

            if( FlagUtility.IsFlagSet( flags, QueryFlags.Document ) )
			{
				ret._generalProperties = GeneralProperties.Fill(session, rend);
			}

			if( FlagUtility.IsFlagSet( flags, QueryFlags.Display ) )
			{
				ret._displayProperties = DisplayProperties.Fill(session, rend);
			}
			
			if( FlagUtility.IsFlagSet( flags, QueryFlags.Locks ) )
			{
				ret._lockProperties = LockProperties.Fill( session, rend );
			}

			if( FlagUtility.IsFlagSet( flags, QueryFlags.Platter ) )
			{
				ret._platterProperties = PlatterProperties.Fill( session, rend );
			}
			
			if( FlagUtility.IsFlagSet( flags, QueryFlags.Rendering ) )
			{
				ret._renderingProperties = RenderingProperties.Fill( session, rend );
			}
			
			if( FlagUtility.IsFlagSet( flags, QueryFlags.RevisionRenditions ) )
			{
				ret._revisionRenditionProperties = RevisionRenditionProperties.Fill( session, rend );
			}

			if( FlagUtility.IsFlagSet( flags, QueryFlags.Rights ) )
			{
				ret._rightsProperties = RightsProperties.Fill( session, rend );
			}

			if( FlagUtility.IsFlagSet( flags, QueryFlags.Print ) )
			{
				ret._printProperties = PrintProperties.Fill( session, rend );
			}

            DocumentDataProvider doc = new DocumentDataProvider(session);
            doc.GetDocumentProperties(ret, rend, queryParameters);

            fillOverlayProperties(ret, session, rend);

			return ret;
		}

        /// <summary>
        /// This function will refresh any of the properties for a document.
        /// This is faster than GetDocumentProperties(session, Doc, flags)
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="rend">Rendition we need properties for</param>
        /// <param name="flags">Flags indicating the properties that are wanted</param>
        /// <param name="queryParameters">Options for special/edge case values to be filled if needed</param>
        public void UpdateDocumentProperties(
            Session session,
            Rendition rend,
            QueryFlags flags,
			QueryParameters queryParameters
            )
        {
			if (FlagUtility.IsFlagSet(flags, QueryFlags.Document))
			{
				_generalProperties = GeneralProperties.Fill(session, rend);
				Flags |= QueryFlags.Document;
			}

			if (FlagUtility.IsFlagSet(flags, QueryFlags.Display))
			{
				_displayProperties = DisplayProperties.Fill(session, rend);
				Flags |= QueryFlags.Display;
			}

			if (FlagUtility.IsFlagSet(flags, QueryFlags.Locks))
			{
				_lockProperties = LockProperties.Fill(session, rend);
				Flags |= QueryFlags.Locks;
			}

			if (FlagUtility.IsFlagSet(flags, QueryFlags.Platter))
			{
				_platterProperties = PlatterProperties.Fill(session, rend);
				Flags |= QueryFlags.Platter;
			}

			if (FlagUtility.IsFlagSet(flags, QueryFlags.Rendering))
			{
				_renderingProperties = RenderingProperties.Fill(session, rend);
				Flags |= QueryFlags.Rendering;
			}

			if (FlagUtility.IsFlagSet(flags, QueryFlags.RevisionRenditions))
			{
				_revisionRenditionProperties = RevisionRenditionProperties.Fill(session, rend);
				Flags |= QueryFlags.RevisionRenditions;
			}

			if (FlagUtility.IsFlagSet(flags, QueryFlags.Rights))
			{
				_rightsProperties = RightsProperties.Fill(session, rend);
				Flags |= QueryFlags.Rights;
			}

			if (FlagUtility.IsFlagSet(flags, QueryFlags.Print))
			{
				_printProperties = PrintProperties.Fill(session, rend);
				Flags |= QueryFlags.Print;
			}

            DocumentDataProvider doc = new DocumentDataProvider(session);
            doc.GetDocumentProperties(this, rend, queryParameters);

            fillOverlayProperties(this, session, rend);
        }

		private static void fillOverlayProperties
			(
				DocumentProperties props,
				Session session,
				Rendition rendition
			)
		{
			if (FlagUtility.IsFlagSet(props.Flags, QueryFlags.Display))
			{
				OverlayItem overlay = rendition.Document.GetOverlayItem();
				if (overlay == null)
				{
					return;
				}

				OverlayItem.Flags autoDisplayFlag = OverlayItem.Flags.None;
				OverlayItem.Flags lockFlag = OverlayItem.Flags.None;
				OverlayItem.Flags notAvailableFlag = OverlayItem.Flags.None;
				bool display = true;

				switch (rendition.FileType.DisplayType)
				{
					case DisplayType.Text:
						autoDisplayFlag = OverlayItem.Flags.TextDefaultOn;
						lockFlag = OverlayItem.Flags.TextRequired;
						notAvailableFlag = OverlayItem.Flags.TextNotAvailable;
						break;
					case DisplayType.Image:
					case DisplayType.ImagePDF:
					case DisplayType.OLEImage:
					case DisplayType.OLEImageWordMatrix:
					case DisplayType.OLEImageChemText:
					case DisplayType.OLEImageSpatialView:
					case DisplayType.OLEImageCAD:
					case DisplayType.OLEImageEmail:
					case DisplayType.FormattedData:
					case DisplayType.BarCodeText:
						autoDisplayFlag = OverlayItem.Flags.ImageDefaultOn;
						lockFlag = OverlayItem.Flags.ImageRequired;
						notAvailableFlag = OverlayItem.Flags.ImageNotAvailable;
						break;
					default:
						display = false;
						break;
				}

				if (display)
				{
					if (FlagUtility.IsFlagSet(overlay.ViewFlags, autoDisplayFlag) || FlagUtility.IsFlagSet(overlay.ViewFlags, lockFlag))
					{
						props.DisplayInfo.AutoDisplayOverlay = true;
					}
					else
					{
						props.DisplayInfo.AutoDisplayOverlay = false;
					}
					
					if (FlagUtility.IsFlagSet(overlay.ViewFlags, notAvailableFlag) || FlagUtility.IsFlagSet(overlay.ViewFlags, lockFlag))
					{
						props.DisplayInfo.LockOverlay = true;
					}
					else
					{
						props.DisplayInfo.LockOverlay = false;
					}

					if (overlay.OverlayIDView > 0 && !FlagUtility.IsFlagSet(overlay.ViewFlags, notAvailableFlag))
					{
						props.DisplayInfo.Overlay = true;
					}
					else
					{
						props.DisplayInfo.Overlay = false;
					}
				}

				props.DisplayInfo.OverlayPrintFlags = overlay.PrintFlags;
				props.DisplayInfo.OverlayFaxFlags = overlay.FaxFlags;
			}
		}

		private void verifyFlags( QueryFlags flag )
		{
			if( !FlagUtility.IsFlagSet( this.Flags, flag ) )
			{
				throw new InvalidOperationException( "DocumentProperties was not created with flag: " + flag );
			}
		}


        /// <summary>
        /// Serialize the object using the internal serialization system.
        /// </summary>
        /// <param name="element">The element to serilize to.</param>
        void IElementSerializable.Serialize( Element element )
        {
            trySerialize( QueryFlags.Rights, element, _rightsProperties );
            trySerialize( QueryFlags.Locks, element, _lockProperties );
            trySerialize( QueryFlags.Display, element, _displayProperties );
            trySerialize( QueryFlags.RevisionRenditions, element, _revisionRenditionProperties );
            trySerialize( QueryFlags.Rendering, element, _renderingProperties );
            trySerialize( QueryFlags.Platter, element, _platterProperties );
            trySerialize( QueryFlags.Document, element, _generalProperties );
            trySerialize( QueryFlags.Print, element, _printProperties );
			element.Name = "DocumentProperties";
        }

        private void trySerialize<T>( QueryFlags flag, Element element, T item ) where T : new()
        {
            if( FlagUtility.IsFlagSet( this.Flags, flag ) )
            {
                ElementBuilderFactory.GetElementBuilder<T>()
                    .CreateElement( element, item );
            }
        }

        private static T create<T>() where T : new()
        {
            return new T();
        }


        /// <summary>
        /// This is the "general properties" class. It iss just a pass through for
        /// returning document properties. This is how some of the fields, Date created
        /// get/cur user, and a few others, are returned.
        /// </summary>
        // Explicitly call this class with ElementSerialization.Public, else
        // ElementSerialization.Internal will be used.
        [ElementClass( ElementSerialization.Public )]
        public class GeneralProperties
        {
            [Obsolete( "Do not use", true )]
			public GeneralProperties()
			{ }

			#region members and public properties
			#region Persisted Data - For OBXml attribute serialization
			/// <summary>
			/// The FileTypeID property returns the FileTypeID property of the Document.
			/// </summary>
			[ElementField]
			public Int64 FileTypeID
			{
				get; set;
			}

			/// <summary>
			/// The Date of the document.
			/// </summary>
			[ElementField]
			public string DocumentDate
			{
				get; internal set;
			}
			/// <summary>
			/// The Date of the document.
			/// </summary>
			[ElementField("DDate")]
			public DateTime documentDate
			{
				get; internal set;
			}
			/// <summary>
			/// The Document type of the document.
			/// </summary>
			[ElementField]
			public long DocumentTypeId
			{
				get; internal set;
			}

			/// <summary>
			/// The File Extension of the document.
			/// </summary>
			[ElementField( "fileExtension" )]
			public string FileExtension
			{
				get; set;
			}
			/// <summary>
			/// The batch id of the document.
			/// </summary>
			[ElementField]
			public long BatchId
			{
				get; internal set;
			}
			/// <summary>
			/// The ID of the document.
			/// </summary>
			[ElementField]
			public long ID
			{
				get; internal set;
			}
			/// <summary>
			/// The security value of the document.
			/// </summary>
			public Int64 SecurityValue 
			{ 
				get; private set; 
			}
			/// <summary>
			/// The status of the document.
			/// </summary>
			[ElementField]
			public long Status
			{
				get; internal set;
			}
			/// <summary>
			/// The name of the document.
			/// </summary>
			[ElementField]
			public string Name
			{
				get; internal set;
			}
			/// <summary>
			/// The id of the user that created the document.
			/// </summary>
			[ElementField]
			public long CreatedUserId
			{
				get; internal set;
			}
			/// <summary>
			/// The Date the document was archived.
			/// </summary>
			[ElementField]
			public string ArchivalDate
			{
				get; internal set;
			}
			/// <summary>
			/// The Date the document was archived.
			/// </summary>
			[ElementField( "ADate" )]
			public System.DateTime archivalDate
			{
				get; internal set;
			}
			/// <summary>
			/// This returns the name of the document, along with document type and batch ID
			/// </summary>
			[ElementField]
			public string DecoratedName
			{
				get; internal set;
			}
			/// <summary>
			/// Returns the MIME type of the native rendition in the same way the ROC for MimeType
			/// property on the Rendition class does.
			/// </summary>
			[ElementField]
			public string NativeContentType
			{
				get; set;
			} 
			#endregion
			#endregion


            internal static GeneralProperties Fill( Session session, Rendition rend )
            {
                Document doc = rend.Document;
                GeneralProperties ret = create<GeneralProperties>();

                ret.archivalDate = doc.DateStored;
                ret.ArchivalDate = DateTimeFormatUtility.ToString( doc.DateStored, DateTimeFormat.Date );
                ret.BatchId = doc.BatchID;
                ret.CreatedUserId = doc.UserID;
                ret.DecoratedName = doc.DecoratedNameLocalized;
                ret.DocumentDate = DateTimeFormatUtility.ToString( doc.DocumentDate, DateTimeFormat.Date );
                ret.documentDate = doc.DocumentDate;
                ret.DocumentTypeId = doc.DocumentTypeID;
                ret.ID = doc.ID;
                ret.Name = doc.NameLocalized;
                ret.SecurityValue = doc.SecurityValue;
                ret.Status = Convert.ToInt64( doc.Status );
                ret.FileTypeID = rend.FileTypeID;
                ret.FileExtension = rend.FileExtension;
                ret.NativeContentType = rend.FileType.MIMETypeOrDefault;

                return ret;
            }
        }

        /// <summary>
        /// This is the "platter properties" class. It iss just a pass through for
        /// returning document properties. This is how the fields platter mounted,
        /// diskgroupID and volumeID get returned. 
        /// </summary>
        // Explicitly call this class with ElementSerialization.Public, else
        // ElementSerialization.Internal will be used.
        [ElementClass(ElementSerialization.Public)]
		public class PlatterProperties
		{
			#region constructors
			/// <summary>
			/// This object needs to be externally constructed before any
			/// of the DocumentProperties members are called.
			/// </summary>
            [Obsolete("Do not use", true)]
            public PlatterProperties()
			{
			}
			#endregion			
			
			#region import/ export properties
			/// <summary>
			/// The PlatterMounted property checks to determine whether the platter for
			/// the document is mounted or not.
			/// </summary>
			[ElementField]
			public bool PlatterMounted
			{
				get; set;
			}
			
			/// <summary>
			/// The objectServices Diskgroup ID needed to resolve a URL on the document.
			/// </summary>
			[ElementField]
			public long DiskgroupID
			{
				get; private set;
			}

			/// <summary>
			/// The volume ID needed to resolve a URL on the document.
			/// </summary>
			[ElementField]
			public long VolumeID
			{
				get; private set;
			}

			#endregion

            internal static PlatterProperties Fill( Session session, Rendition rend )
            {
                Document doc = rend.Document;
                PlatterProperties ret = create<PlatterProperties>();

                ret.PlatterMounted = true;
			    FileTypes fileTypeId = rend.FileType.FileTypeID;
			    bool textMediaAndMediaPending = 
					fileTypeId == FileTypes.Text || 
					fileTypeId == FileTypes.DocSnippet;
                if( !textMediaAndMediaPending &&
                     doc.IsCoreDocument && !MediaProvider.IsTwistageMedia(session, rend) )
                {
                    DocumentPage page = rend.Pages[0];
                    if( page == null ||
                        ( !doc.IsDestroyedByRecordsManagement &&
                          !doc.IsDestroyedByDocumentRetention &&
                          !canUrlBeResolved( session, page ) ) )
                    {
                        ret.PlatterMounted = false;
                    }
                    if( page != null )
                    {
                        ret.DiskgroupID = page.DiskgroupID;
                        ret.VolumeID = page.LogicalPlatterID;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// This is the "rendering properties" class. It iss just a pass through for
        /// returning document properties. This is how some of the rendering properties,
        /// mime type, MIME type type, page count, etc, are returned.
        /// </summary>
        // Explicitly call this class with ElementSerialization.Public, else
        // ElementSerialization.Internal will be used.
        [ElementClass(ElementSerialization.Public)]
		public class RenderingProperties
		{
			#region constructors
			/// <summary>
            /// This object needs to be externally constructed before any
			/// of the DocumentProperties members are called.
			/// </summary>
            [Obsolete("Do not use", true)]
			public RenderingProperties()
			{}
			#endregion			
			#region import/ export members and public properties
			#region Persisted Data - For OBXml attribute serialization
			/// <summary>
			/// The CharactersPerLine property returns the number of Characters per line
			/// for the document.
			/// </summary>
			[ElementField]
			public long CharactersPerLine
			{
				get; set;
			}

			/// <summary>
			/// The DocumentMimeType property returns the MimeType property of the FileType property.
			/// </summary>
			[ElementField]
			public string MimeType
			{
				get; set;
			}

			/// <summary>
			/// The page count of the document.
			/// </summary>
			[ElementField]
			public long PageCount
			{
				get; set;
			}

			/// <summary>
			/// The first line in the document the user wants to see.
			/// </summary>
			public long FirstLineInPage
			{
				get; set;
			}

			/// <summary>
			/// The last line in the document the user wants to see.
			/// </summary>
			public long LastLineInPage
			{
				get; set;
			}

			/// <summary>
			/// The width of the font in the document.
			/// </summary>
			[ElementField]
			public long FontWidth
			{
				get; set;
			}

			/// <summary>
			/// The height of the font in the document.
			/// </summary>
			[ElementField]
			public long FontHeight
			{
				get; set;
			}

			/// <summary>
			/// The height of the image in the document (pages of 1 are assumed.)
			/// </summary>
			public long ImageHeight
			{
				get; set;
			}

			/// <summary>
			/// The width of the image in the document (pages of 1 are assumed.)
			/// </summary>
			public long ImageWidth
			{
				get; set;
			}

			/// <summary>
			/// The mapped extension the document uses.
			/// </summary>
			[ElementField( "mappedExtension" )]
			public string MappedExtension
			{
				get; set;
			} 
			 #endregion	
			#endregion			

			#region global members
			/// <value>
            /// Checks to see if the document has only one file and one file ID. If it does not is does not
			/// allow native format output to the client.
			/// </value>
			[ElementField]
			public bool AllowNativeFormat
			{
				get; internal set;
			}

			/// <value>
			/// Tells whether the document pages, at the time DocumentProperties was loaded, contained validly formatted data
			/// </value>
			[ElementField]
			public bool HasValidFileContents
			{
				get; internal set;
			}

			/// <value>
			/// Gets the security permissions of the document, if it is a PDF.
			/// </value>
			public PDFDocument.PDFPermissionsFlags PDFPermissions
			{
				get; internal set;
			}

			/// <value>
			/// Gets whether the document under consideration was successfully constructed as a Meldanix.Core.Document.
			/// </value>
			public bool DocumentLoadedByLibrary
			{
				get;
				set;
			}
			#endregion

            internal static RenderingProperties Fill( Session session, Rendition rend )
            {
                RenderingProperties ret = create<RenderingProperties>();

                Document doc = rend.Document;

				ret.CharactersPerLine = DocumentTypeProperties.GetDocumentTypeProperties( doc ).CharactersPerLine;

                ret.PageCount = rend.Pages.Count;
				ret.MimeType = rend.FileType.MIMETypeOrDefault;
				ret.MappedExtension = rend.MappedExtension;

				ret.AllowNativeFormat = true;

				ret.HasValidFileContents = true;
				ret.DocumentLoadedByLibrary = true;

				string relativePath = null;
				foreach( DocumentPage page in rend.Pages )
				{
					if( page.Offset != 0 )
					{
						ret.AllowNativeFormat = false;
						break;
					}
					if( relativePath == null )
					{
						relativePath = page.RelativePath;
					}

					if( !relativePath.Equals( page.RelativePath, StringComparison.InvariantCultureIgnoreCase ) )
					{
						ret.AllowNativeFormat = false;
						break;
					}
				}

				return ret;
			}
        }

        /// <summary>
        /// A combined object of RevisionProperties and PageProperties
        /// for making multiple DB calls more efficiently.
        /// </summary>
        [ElementClass(ElementSerialization.Public)]
		public class RevisionRenditionProperties
		{
			#region constructors
			/// <summary>
            /// Internal constructor, this object needs
			/// to be externally constructed.
			/// </summary>
            [Obsolete("Do not use", true)]
            public RevisionRenditionProperties()
			{ }
			#endregion			
			#region public members
			/// <value>
			/// Returns whether or not the version for the session is retrievable.
			/// </value>
			[ElementField]
			public bool VersionAvailable
			{
				get; internal set;
			}

			/// <value>
			/// Returns whether or not the document type is allowed to render documents.
			/// </value>
			[ElementField]
			public bool Renditionable
			{
				get; internal set;
			}

			/// <value>
			/// Returns the object revision ID of the document.
			/// </value>
			[ElementField]
			public long RevisionId
			{
				get; internal set;
			}

			/// <value>
			/// Returns whether or not the document type allows persistent checkout.
			/// </value>
			[ElementField]
			public bool AllowPersistentCheckout
			{
				get; internal set;
			}
			/// <value>
			/// Returns the absolute maximum version for the given session -1 if no privileges.
			/// </value>
			[ElementField]
			public long MaxDocumentVersion
			{
				get; internal set;
			}

			/// <summary>
			/// Gets whether or not the document is a compound document.
			/// </summary>
			[ElementField]
			public bool Compound
			{
				get; internal set;
			}
			/// <summary>
			/// Gets whether or not the document type is revisable.
			/// </summary>
			[ElementField]
			public bool Revisionable
			{
				get; internal set;
			}
			/// <summary>
			/// Returns the absolute maximum revision ID for the document.
			/// </summary>
			[ElementField]
			public long MaxDocumentRevisionId
			{
				get; internal set;
			}
            /// <summary>
            /// Returns the object revision ID of the document.
            /// </summary>
            [ElementField]
            public long CurrentRevisionId
            {
                get; internal set;
            }

            /// <value>
                                                /// Returns whether or not the document type allows markups.
                                                /// </value>
            [ElementField]
            public bool AllowsMarkups
            {
                get; internal set;
            }
			#endregion

            internal static RevisionRenditionProperties Fill( Session session, Rendition rend )
            {
                RevisionRenditionProperties ret = create<RevisionRenditionProperties>();

                Document doc = rend.Document;
			    DocumentType docType = doc.DocumentType;

				if( docType.Options.AllowMarkups && docType.Options.Revisable )
				{
					if( !User.AccessPermissions( session, Meldanix.ClientPrivilege.DisableMarkups ) &&
						User.GetDocumentTypePrivileges( session, Meldanix.DocumentPrivilege.CreateRevision, docType.ID ) &&
						LicenseManager.GetLicenseManager( session.DataSourceName ).IsProductLicensed( ServerProductCode.RevisionManagement ) )
					{
						switch( rend.FileType.FileTypeID )
						{
							case Meldanix.FileTypes.ShapeView:
							case Meldanix.FileTypes.AnnotationAPI:
								ret.AllowsMarkups = true;
								break;
							default:
								ret.AllowsMarkups = false;
								break;
						}
					}
					else
					{
						ret.AllowsMarkups = false;
					}
				}

                ret.AllowPersistentCheckout = docType.Options.AllowPersistentCheckout;

				ret.Renditionable = docType.Options.Renditionable;
				ret.Revisionable = docType.Options.Revisable;
				ret.MaxDocumentVersion = -1;
				if( docType.Options.AllowVersioning &&
					( (long)doc.GetVersioningPrivilegeLevel() <= (long)Document.VersionPrivilegeLevel.ViewAnyVersion ) )
				{
					ret.MaxDocumentVersion = doc.HighestVersion;
				}
				ret.MaxDocumentRevisionId = doc.MaximumRevisionID;
                ret.CurrentRevisionId = rend.RevisionID;
				ret.RevisionId = ret.CurrentRevisionId;

		        ret.VersionAvailable = versionAvailableForSession(session, doc);

				if( rend.FileType.DisplayType != DisplayType.Folder )
				{
					ret.Compound = false;
				}
				else
				{
					DocumentDataAccess dataAccess = new DocumentDataAccess( session );
					ret.Compound = dataAccess.IsCompoundDocument( rend.Document.ID );
				}

                return ret;
            }
        }

        /// <summary>
        /// Print properties
        /// </summary>
        [ElementClass(ElementSerialization.Public)]
		public class PrintProperties
		{
			#region constructors
			/// <summary>
			/// Internal constructor, this object needs
			/// to be externally constructed.
			/// </summary>
            [Obsolete("Do not use", true)]
			public PrintProperties()
			{ }
			#endregion

			#region public properties

			#region Persisted Data - For OBXml attribute serialization
			/// <value>
			/// Returns the default print format for the doc type
			/// </value>
			[ElementField]
            public long DefaultPrintFormat
			{
				get; internal set;
			}

			/// <value>
			/// Returns the prefix to the print title set in the OnBase Desktop client.
			/// </value>
			[ElementField]
            public string PrintTitle
			{
				get; internal set;
			}
			#endregion
			#endregion

            internal static PrintProperties Fill(Session session, Rendition rend)
            {
                Document doc = rend.Document;
                PrintProperties ret = create<PrintProperties>();

                ret.DefaultPrintFormat = doc.DocumentType.DefaultPrintFormatID;
                ret.PrintTitle = doc.PrintTitle;
                
                return ret;
            }
        }

        /// <summary>
        /// This is the "display properties" class. It iss just a pass through for
        /// returning document properties. This is how the fields diplay type, text
        /// search, etc is returned.
        /// </summary>
        // Explicitly call this class with ElementSerialization.Public, else
        // ElementSerialization.Internal will be used.
        [ElementClass(ElementSerialization.Public)]
		public class DisplayProperties
		{
			#region constructors
			/// <summary>
			/// The object needs to be externally constructed before any
			/// of the DocumentProperties members are called.
			/// </summary>
            [Obsolete("Do not use", true)]
			public DisplayProperties()
			{}
			#endregion
			#region import/ export members and public properties
			#region Persisted Data - For OBXml attribute serialization
			/// <summary>
            /// The display type for the document. This is used to determine
			/// which client side viewer can be used to view the document.
			/// </summary>
			///<remarks>This could potentially be upgraded to return a viewer type
			///rather than the display type</remarks>
			[ElementField]
			public long DisplayTypeId
			{
				get; set;
			}

			/// <value>
			/// Whether the overlay of the document is displayed automatically.
            /// </value>
			[ElementField]
			public bool AutoDisplayOverlay
			{
				get; internal set;
			}
            
            /// <value>
            /// Whether the display of the overlay is locked for the document.
			/// </value>
			[ElementField]
			public bool LockOverlay
			{
				get; internal set;
			}
            
            /// <value>
            /// Whether text searches can be performed on the document.
			/// </value>
			[ElementField]
			public bool TextSearch
			{
				get; set;
			}
            
            /// <value>
            /// Whether the document has an overlay that can be viewed.
			/// </value>
			[ElementField]
			public bool Overlay
			{
				get; internal set;
			}
            
            /// <value>
            /// The overlay print flags the document has set.
			/// </value>
			[ElementField]
			public OverlayItem.Flags OverlayPrintFlags
			{
				get; internal set;
			}
            
            /// <value>
			/// The overlay fax flags the document has set.
			/// </value>
			[ElementField]
			public OverlayItem.Flags OverlayFaxFlags
			{
				get; internal set;
			}
            
            /// <value>
            /// The display extension of the document.
			/// </value>
			[ElementField( "displayExtension" )]
			public string DisplayExtension
			{
				get; set;
			}

			#endregion
			#endregion			

            internal static DisplayProperties Fill( Session session, Rendition rend )
            {
                DisplayProperties ret = create<DisplayProperties>();

                ret.DisplayTypeId = (long)rend.FileType.DisplayType;
                ret.DisplayExtension = rend.DisplayExtension;
            
                return ret;
            }
        }

        /// <summary>
        /// This is the "lock properties" class. It iss just a pass through for
        /// returning document properties.
        /// </summary>
        // Explicitly call this class with ElementSerialization.Public, else
        // ElementSerialization.Internal will be used.
        [ElementClass(ElementSerialization.Public)]
		public class LockProperties
		{
			#region constructors
			/// <summary>
            /// Internal constructor, this object needs
			/// to be externally constructed.
			/// </summary>
            [Obsolete("Do not use", true)]
			public LockProperties()
			{ }
			#endregion
			#region import/ export members and public properties
			#region Persisted Data - For OBXml attribute serialization
			/// <value>
			/// This returns if the document is currently locked
			/// </value>
			[ElementField]
			public bool IsLocked
			{
				get; internal set;
			}
			/// <summary>
			/// This returns whether the document is currently locked and is now
			/// surrendered/empty.
			/// </summary>
			[ElementField]
			public bool IsLockedAndEmpty
			{
				get; internal set;
			} 
			#endregion
			#endregion
			
            internal static LockProperties Fill( Session session, Rendition rend )
            {
                Document doc = rend.Document;
                LockProperties ret = create<LockProperties>();

                ret.IsLocked = doc.IsLocked( LockTypes.Surrender );

			    if( ret.IsLocked &&
				    ( doc.IsDestroyedByRecordsManagement ||
				      doc.IsDestroyedByDocumentRetention ) )
			    {
				    ret.IsLockedAndEmpty = true;
			    }

                return ret;
            }
        }

        /// <summary>
        /// Rights Properties
        /// </summary>
        /// <remarks>This class is currently not internal since Web still uses some key functions defined by it.</remarks>
        // Explicitly call this class with ElementSerialization.Public, else
        // ElementSerialization.Internal will be used.
        [ElementClass(ElementSerialization.Public)]
		public class RightsProperties 
		{
			#region constructors
			/// <summary>
            /// Internal constructor, this object needs
			/// to be externally constructed.
			/// </summary>
            [Obsolete("Do not use", true)]
			public RightsProperties()
			{
			}
			#endregion

			#region import/ export members and public properties

			#region Persisted Data - For OBXml attribute serialization
			/// <value>
			/// Returns a flag set containing the document privileges the user in the session has.
			/// </value>
			[ElementField]
			public long DocumentPrivileges
			{
				get; internal set;
			}

			/// <value>
			/// Returns whether or not the document is read only.
			/// </value>
			[ElementField]
			public bool ReadOnly
			{
				get; internal set;
			}

			/// <value>
            /// Returns whether or not the document is read only for editing HTML - irrespective of whether it is ReadOnly otherwise.
			/// </value>
			[ElementField]
			public bool ReadOnlyHtml
			{
				get;
				internal set;
			}
			#endregion

			#endregion

            internal static RightsProperties Fill( Session session, Rendition rend )
            {
                Document doc = rend.Document;
                RightsProperties ret = create<RightsProperties>();

                ret.DocumentPrivileges = Convert.ToInt64( DocumentUtility.GetDocumentPrivileges( session, rend.Document ) );
			    ret.ReadOnly = doc.DocumentType.Options.ReadOnly;
			    ret.ReadOnlyHtml = rend.IsReadOnlyHtml;

                return ret;
            }
        }
	}


	#endregion
}
