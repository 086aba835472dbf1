using static Meldanix.Core.Geometry;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Drawing;
using FenteLor;
using Meldanix.Types;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Core.Audit;
using Meldanix.Core.Data;
using Meldanix.Localization;
using Microsoft.Extensions.Logging;
using Guard = Meldanix.Common.Guard;
using static Meldanix.Core.EventManager;

namespace Meldanix.Core
{
	/// <summary>
	/// Represents a ViewOnBase Note.
	/// </summary>
	public class Note : CoreDataObjectContainerSessionBased<notetable>, IDataIndexedById, ICoreObjectIndexedById, ICloneable, INameLocalized, IAutoNameable, INote, ICoreObjectIndexed, ICoreObjectIndexedByName, IRotatable<Note>, IFlippable
	{
		private const int NOTENAME_LENGTH = 80;

		/// <summary>
		/// Represents the Client ID of the default icon for a note that is not explicitly set.
		/// </summary>
		public const int DEFAULT_ICON_ID = 0;

		/// <summary>
		/// Represents the Client ID of the icon for a typical staple note.
		/// </summary>
		public const int STAPLE_ICON_ID = 8;

		/// <summary>
		/// Represents the Client ID of the icon for a typical back staple note.
		/// </summary>
		public const int BACKSTAPLE_ICON_ID = 9;

		private const int MEDICAL_MISSINGINFO_FONTSIZE = 12;

		NoteType _type = null;
		UserInfo _userInfo = null;
		private MedicalDeficiencyProperties _medDefProps = null;
		private static MethodInfo _methodInforForCloneDeficiencyForNewNote = null;

		private bool _flushDocumentNoteListOnSave = false;

		/// <summary>
		/// Identifies whether or not the note is called during normalization.
		/// </summary>
		public bool safeToNormalize
		{
			get
			{
				// Timed-release notes are excluded from normalization.
				return NoteType.NoteFlavor != NoteTypeFlavor.TimedRelease;
			}
		}

		/// <summary>
		/// Gets creation date and time of note.
		/// </summary>
		public DateTime CreationDateTime
		{
			get { return dataObject.entrydate; }
		}

		#region INote Implementation

		/// <summary>
		/// Gets the <see cref="Meldanix.INoteType"/> of this note.
		/// </summary>
		INoteType INote.NoteType
		{
			get { return NoteType; }
		}

		#endregion

		#region IAutoNameable Implementation

		/// <summary>
		/// Gets auto name string
		/// </summary>
		string IAutoNameable.AutoNameString
		{
			get { return this.NoteType.AutonameString; }
		}

		/// <summary>
		/// Gets localized auto name string
		/// </summary>
		string IAutoNameable.AutoNameStringLocalized
		{
			get { return (this.NoteType as IAutoNameStringLocalized).AutoNameStringLocalized; }
		}

		/// <summary>
		/// Gets auto name regex
		/// </summary>
		System.Text.RegularExpressions.Regex IAutoNameable.AutoNameRegex => AutoNameUtility.RegEx.NoteAutoName;

		#endregion

		/// <summary>
		/// Gets the <see cref="UserInfo"/>.
		/// </summary>
        public UserInfo UserInfo
        {
            get
            {
                if (_userInfo == null)
                {
                    if (Session == null) throw new InvalidOperationException("Session not set");

                    // A note that has not been saved yet belongs to the current user. A stored
                    // note resolves its recorded user, and an unknown user is logged and returns
                    // null.
                    if (IsNew)
                    {
                        _userInfo = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(Session.User.ID);
                    }
                    else
                    {
                        _userInfo = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(dataObject.usernum);

                        // The lookup is retried on every access while it keeps returning null,
                        // since null is never cached.
                        if (_userInfo == null)
                        {
				            ErrorViewerWriter.Write(0, "Meldanix.Core", "Note", "UserInfo", string.Format("An invalid usernum value ({0}) exists on note ({1}).", dataObject.usernum, dataObject.notenum), LogLevel.Error);
                        }
                    }
                }
                return _userInfo;
            }
            internal set
            {
                _userInfo = value;
                // Setting null throws here, because the ID is read from the value.
                dataObject.usernum = _userInfo.ID;
            }
        }

		/// <summary>
		/// Gets a localized note name to use in display in the GUI.
		/// </summary>
		public string NameLocalized
		{
			get
			{
				string localizedString = (NoteType as IAutoNameStringLocalized).AutoNameStringLocalized;
				// A null localized autoname string on the type means there is no pattern, so the
				// stored name is used.
				if (localizedString != null)
				{
					localizedString = AutoNameUtility.Generate(this, default(AutoNameUtility.RealTimeSymbolOption), false, true, true);

                    if (localizedString != null)
                    {
                        // The generated name is cut to 80 characters, like Title, and then
                        // trimmed.
                        if (localizedString.Length > NOTENAME_LENGTH)
                        {
                            localizedString = localizedString.Substring(0, NOTENAME_LENGTH);
                            localizedString = localizedString.TrimEnd();
                        }
					
                    }
                    else
                    {
                        localizedString = Name;
                    }
                    return localizedString;

				}
				else
				{
					return Name;
				}
			}
		}

		/// <summary>
		/// Document ID
		/// </summary>
		public long DocumentID
		{
			get { return dataObject.itemnum; }
			set
			{
				// The document ID can be set only while it is 0 or negative. Reassigning it goes
				// through OverrideDocumentID.
				if (dataObject.itemnum > 0)
				{
					throw new InvalidOperationException("Document ID can only be set on a document that does not already have one.");
				}
				dataObject.itemnum = value;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="NoteType"/>.
		/// </summary>
		public virtual NoteType NoteType
		{
			get
			{
				// method is okay as virtual since any object extending our class would do so because they want to specifically handle this method themselves.
				// if the NoteType is null, get it from the database
				if (this._type == null)
					this._type = NoteType.GetNoteTypes(Session.DataSourceName).Find(dataObject.notetypenum);
				return this._type;
			}
			set
			{
				// method is okay as virtual since any object extending our class would do so because they want to specifically handle this method themselves.
				this._type = value;
				dataObject.notetypenum = this._type.ID;
			}
		}

		/// <summary>
		/// Gets or sets the ID for a <see cref="NoteType"/>.
		/// </summary>
		public long NoteTypeID
		{
			get { return NoteType.ID; }
			set
			{
				NoteType existingNoteType = this.NoteType;
				NoteTypeFlavor existingNoteFlavor = this.NoteType.NoteFlavor;

				// Setting the same ID is a no-op and does not rename the note.
				if (this.NoteTypeID == value)
					return;

				dataObject.notetypenum = value;
				_type = null;  // Reset the type so that it's fetched from the database

				// After the ID is swapped, the type is reloaded. If the ID has no type, or the new
				// type has a different flavor, the original type is restored and the change is
				// rejected. A note can never change flavor this way.
				if (this.NoteType == null || value != this.NoteType.ID || existingNoteFlavor != NoteType.NoteFlavor)
				{
					this.NoteType = existingNoteType; // reset back to the original

					// Intentionally using the specific constructor with no parameters to the exception so that the InnerException isn't lost
					throw new ArgumentOutOfRangeException("Note Type ID", value, "Note Type ID could not be changed.");
				}

				// Automatically rename the note on noteType change if it was a notetype change
				AutoName();
			}
		}

		/// <summary>
		/// Location in page.
		/// </summary>
		public virtual position Position
		{
			get { return new position(dataObject.notexposcol, dataObject.noteyposrow); }
			set
			{
				dataObject.notexposcol = value.X;
				dataObject.noteyposrow = value.Y;
			}
		}

		public long Page
		{
			get { return dataObject.notepagenum; }
			set
			{
				dataObject.notepagenum = value;
			}
		}

		/// <summary>
		/// Gets/Sets the document_revision ID this note might be associated with
		/// </summary>
		/// <remarks>
		/// This value may be overridden by the <see cref="DocumentNoteList"/> saving logic.
		/// </remarks>
		public long DocumentRevisionID
		{
			get { return dataObject.docrevnum; }
			set
			{
				dataObject.docrevnum = value;
			}
		}

		/// <summary>
		/// Gets creation date of note.
		/// </summary>
		public DateTime CreationDate
		{
			get { return dataObject.entrydate; }
		}

		/// <summary>
		/// Gets or sets the staple document ID.
		/// </summary>
		public long StapledDocumentID
		{
			get { return dataObject.noteitemnum; }
			set
			{
				dataObject.noteitemnum = value;
			}
		}

		/// <summary>
		/// Gets or sets the NoteFlags value.
		/// </summary>
		/// <value>
		/// <para>
		/// <para>
		/// <b>1</b>: The note may not yet be saved during this session.
		/// </para>
		/// <para>
		/// <b>2</b>: The insertion point for the note is Bottom Center.
		/// </para>
		/// <para>
		/// <b>4</b>: The note is new during this session.
		/// </para>
		/// <para>
		/// <b>16</b>: The note shouldn't snap to grid when moved/resized.
		/// </para>
		/// <para>
		/// <b>128</b>: The note is a hypertext note.
		/// </para>
		/// <para>
		/// <b>256</b>: The note has been changed during this session.
		/// </para>
		/// <para>
		/// <b>512</b>: The note doesn't move when resized.
		/// </para>
		/// <para>
		/// <b>1024</b>: The note color is white.
		/// </para>
		/// <para>
		/// <b>2048</b>: The note is a password controlled note.
		/// </para>
		/// <para>
		/// <b>4096</b>: Always print this note.
		/// </para>
		/// <para>
		/// <b>8192</b>: The note has been marked for deletion.
		/// </para>
		/// <para>
		/// <b>16384</b>: The note has been flagged.
		/// </para>
		/// </para>
		/// </value>
		public virtual NoteDisplayFlags NoteFlags
		{
			get { return (NoteDisplayFlags)dataObject.noteflags; }
			set { dataObject.noteflags = Convert.ToInt64(value); }
        }

        internal bool SuspendNoteChangeLogging => Session.Security.IsNoteChangeLoggingSuspended();

		/// <summary>
		/// Returns whether or not the note instance is a redaction.
		/// </summary>
		public bool IsRedaction
		{
			get
			{
				return NoteType.NoteTypeDisplayFlag.IsFlagSet(NoteTypeDisplayFlag.Black) || NoteType.NoteTypeDisplayFlag.IsFlagSet(NoteTypeDisplayFlag.White);
			}
		}

		/// <summary>
		/// Gets whether or not this is the first time the note was viewed in the current session.
		/// </summary>
		public bool FirstViewing
		{
			get
			{
				return this.newNotesThisSession.Contains(this.ID);
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="size"/> of the note.
		/// </summary>
		public virtual size Size {
			get { return new size() {Width = dataObject.notexlen, Height = dataObject.noteylen}; }
			set {
				dataObject.notexlen = value.Width;
				dataObject.noteylen = value.Height;
				SetDeficiencyRotation(value);
				}
		}

		/// <summary>
		/// Returns the Login ID of the User who last changed this note.
		/// </summary>
		public string UserName
		{
			get
			{
				if (UserInfo != null)
				{
					return UserInfo.Name;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets the <see cref="Meldanix.Drawing.FontSettings"/> of this note.
		/// </summary>
		public virtual Meldanix.Drawing.FontSettings FontSettings
		{
			get
			{
				long FontID = NoteType.FontID;
				if (FontID == 0)
				{
					FontID = 1;
				}

				return FontUtility.GetFontInfo(this.Session.DataSourceName, FontID);
			}
		}

		/// <summary>
		/// Gets a display name for use in the GUI.
		/// If the user has a real name set, this will return that instead of the login ID.
		/// </summary>
		public virtual string DisplayName
		{
			get
			{
				if (this.UserInfo != null)
				{
					return this.UserInfo.DisplayName;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Note's the note number for the back staple note linked to this note.
		/// </summary>
		public long OtherStapleID
		{
			get { return dataObject.otherstaplenum; }
			set { dataObject.otherstaplenum = value; }
		}

		/// <summary>
		/// Gets the ID of the note.
		/// </summary>
		public long ID
		{
			get { return dataObject.notenum; }
			internal set { dataObject.notenum = value; }
		}

		/// <summary>
		/// Represents the ID of the note from which this note was cloned.
		/// </summary>
		private long ClonedNoteID { get; set; }

		/// <summary>
		/// Gets or sets the content of the note.
		/// </summary>
		public virtual string Text
		{
			get
			{
				return dataObject.notetext;
			}
			set
			{
				long maxNoteTextLength = TableDefinitionManager.GetTableDefinition<notetable>().GetColumnDefinition(notetable.Columns.NOTETEXT).ColumnLength;
				// Text longer than the NOTETEXT column is cut to the column length and trailing
				// whitespace is trimmed. A null value throws here.
				if (value.Length > maxNoteTextLength)
				{
					value = value.Substring(0, Convert.ToInt32(maxNoteTextLength));
					value = value.TrimEnd();
				}

				// Flush autoname to pick up new or changed notetext in autoname processing
				bool NoteTextChanged = (string.Compare(this.Text, value) != 0);
				dataObject.notetext = value;
				if (NoteTextChanged) AutoName();
			}
		}

		/// <summary>
		/// Gets or sets the title of the note.
		/// </summary>
		public string Title
		{
			get { return dataObject.notetitle; }
			set
			{
				string localValue = value;
				// Titles are capped at 80 characters and then right-trimmed, so a stored title can
				// be shorter than 80 after the cut.
				if (localValue.Length > NOTENAME_LENGTH)
				{
					localValue = value.Substring(0, NOTENAME_LENGTH);
					localValue = localValue.TrimEnd();
				}
				dataObject.notetitle = localValue;
			}
		}

		/// <summary>
		/// Gets or sets the name of the note.
		/// </summary>
		public string Name
		{
			get { return Title; }
			set { Title = value; }
		}

		/// <summary>
		/// Returns the internal User ID of the User who last changed this note.
		/// </summary>
		public long UserID
		{
			get { return dataObject.usernum; }
			internal set { dataObject.usernum = value; }
		}

		/// <summary>
		/// Gets and lazy loads deficiency information.
		/// </summary>
		private MedicalDeficiencyProperties DeficiencyProperties
		{
			get
			{
				if (_medDefProps == null) _medDefProps = new MedicalDeficiencyProperties();
				return _medDefProps;
			}
			set
			{
				// This is added so that dynamic type deserializers can write the value, but it is ultimately discarded.
			}
		}

		/// <summary>
		/// Returns the <see cref="Geometry.PointSizeRect"/> for this Note.
		/// </summary>
		public PointSizeRect Rectangle
		{
			get { return new PointSizeRect(this.Position, this.Size); }
			set { this.Position = value.point; this.Size = value.size; }
		}

        /// <summary>
        /// Returns true if the DataSourceNoteType CurrentFlag is DISPLAY_ALL_REVISIONS
        /// </summary>
        public bool DisplayOnAllRevisions
		{
			get
			{
				return this.NoteType.NoteTypeDisplayFlag.IsFlagSet(NoteTypeDisplayFlag.AllRevisions);
			}
		}

		/// <summary>
		/// Returns true if the CurrentFlag is DISPLAY_ALL.
		/// </summary>
		public bool DisplayOnAllPages
		{
			get
			{
                return this.NoteType.NoteTypeDisplayFlag.IsFlagSet(NoteTypeDisplayFlag.Floats);
			}
		}

		/// <summary>
		/// Gets the <see cref="Rotated"/> of the note.
		/// </summary>
		public Rotated Rotated
		{
			get
			{
				// The rotation is held in the two low bits of the note flags, giving values 0 to
				// 3.
				return (Rotated)((long)NoteFlags & 3);
			}
		}

		/// <summary>
		/// Returns true if this note is visible on all pages (it is Shared or Redaction and the NoteTypeFlags are not specifying Per Page)
		///		- can this note be placed on any location on the page (versus placed on the one page it is associated with)
		/// </summary>
		public bool Floats
		{
			get { return this.NoteType.NoteTypeDisplayFlag.HasFlag(NoteTypeDisplayFlag.PerPage) || this.NoteType.NoteTypeDisplayFlag.HasFlag(NoteTypeDisplayFlag.Floats); }
		}

		/// <summary>
		/// Gets whether this note is always to be printed.
		/// </summary>
		public virtual bool AlwaysPrint
		{
			get
			{
				// The note's own AlwaysPrint flag overrides the type's NoPrint. Otherwise NoPrint
				// wins over the type's PrintOnImage.
				if (NoteFlags.HasFlag(NoteDisplayFlags.AlwaysPrint))
				{
					return true;
				}
				else if (NeverPrint)
				{
					return false;
				}
				else
				{
					return this.NoteType.NoteTypeDisplayFlag.HasFlag(NoteTypeDisplayFlag.PrintOnImage);
				}
			}
		}

		/// <summary>
		/// Gets whether this note is only to print the icon for the note.
		/// </summary>
		public virtual bool AlwaysPrintIconOnly
		{
			get
			{
				return AlwaysPrint && this.NoteType.NoteTypeDisplayFlag.HasFlag(NoteTypeDisplayFlag.IconOnly);
			}
		}

		/// <summary>
		/// Gets whether this note is to never be printed.
		/// </summary>
		public bool NeverPrint
		{
			get
			{
				if (NoteFlags.HasFlag(NoteDisplayFlags.AlwaysPrint))
					return false;
				else
					return this.NoteType.NoteTypeDisplayFlag.HasFlag(NoteTypeDisplayFlag.NoPrint);
			}
		}

		private List<long> newNotesThisSession
		{
			get
			{
				List<long> val;

				// The list lives in the session cache, so notes created this session are tracked
				// across instances. It is created on first access.
				this.Session.Cache.TryGetItem<List<long>>(CacheKey.NewNotes, out val);

				if (val == null)
				{
					val = new List<long>();
					this.Session.Cache.AddItem(CacheKey.NewNotes, val);
				}
				return val;
			}
		}


        #region Factory Methods

        /// <summary>
		/// Creates an instance of Note with the specified ID.
		/// </summary>
		public static Note FromID(Session session, long id)
		{
			return FromID(session, id, true);
		}

		/// <summary>
		/// Creates an instance of Note with the specified ID.
		/// </summary>
		public static Note FromID(Session session, long id, bool applySecurity)
		{
			// IDs of 0 or less never load a note.
			if (id <= 0)
				return null;

			Meldanix.Core.Data.NoteDataAccess dataAccess = new Meldanix.Core.Data.NoteDataAccess(session);

			Note note = dataAccess.GetNote(id);

			// A note the session cannot view is returned as null, just as if it were not found.
			if (applySecurity && note != null && !note.NoteType.CanI(session, NoteTypePrivilege.View))
			{
				note = null;
			}

			return note;
		}

		/// <summary>
		/// Gets all notes on a document.
		/// </summary>
		public static NoteList GetNotes(Document document)
		{
			return GetNotes(document, true);
		}

		/// <summary>
		/// Gets all notes on the document, given the revision and page.
		/// </summary>
		public static NoteList GetNotes(Document document, bool secure)
		{
			Guard.VerifyArgumentNotNull(document, "document");

			// a null document will have a document ID of 0
			if (document.ID < 1)
				throw new ArgumentException("Document ID is invalid", "document");

			NoteList returnList = new NoteList();

			// do not try to load notes from the data store if the document is new.
			if (!document.IsNew)
			{
				NoteQuery query = new NoteQuery(document.Session);
				query.AddDocument(document);
				query.Secure = secure;
				// Authorization is handled by the privilege varifications inside of GetNoteTypes and GetNotes3
				using (NoteResults results = query.Execute())
				{
					while (results.MoveNext())
					{
						returnList.Add(results.Current);
					}
				}
			}
	
			return returnList;
		}

        /// <summary>
		/// Gets an image <see cref="ImageRep"/> of the note.
		/// </summary>
		public static IImage GetNoteImage(Session session, long imageID, PageRotation rotation)
		{
			// check imageID to ensure not one of the pre-defined stapled types, and just return null if so.
			if (imageID == STAPLE_ICON_ID || imageID == BACKSTAPLE_ICON_ID || imageID == DEFAULT_ICON_ID)
				return null;

			IImage image = null;
			try
			{
				Document imageDoc = null;
				// Icon images are stored as documents, so document query and view security are
				// overridden to read them for any user.
				using (session.Security.OverrideDocumentQuerySecurityChecks())
				{
					imageDoc = Document.FromID(session, imageID);
				}
				Guard.VerifyArgumentNotNull(imageDoc, "Note Image Document");

				var provider = new DocumentDataProvider(session);

				using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.View, DocumentPrivilege.ViewRevision }))
				{
					image = provider.GetImage(imageDoc.DefaultRenditionOfLatestRevision, 0, new GetPageProperties(), false);
				}

				if (rotation != PageRotation.RotateZero)
				{
					image.Rotate(DocumentDataProvider.ConvertRotationToHundredthDegrees(rotation));
				}
			}
			catch
			{
				ErrorViewerWriter.Write(0, "Failed to retrieve note image for: " + imageID, LogLevel.Error);
			}
			return image;
		}

		/// <summary>
		/// Gets an image <see cref="ImageRep"/> of the note.
		/// </summary>
		public virtual IImage GetNoteImage(PageRotation rotation)
		{
			// check imageID to ensure not one of the pre-defined stapled types, and just return null if so.
			long imageID = NoteType.IconID;
			if (imageID == STAPLE_ICON_ID || imageID == BACKSTAPLE_ICON_ID || imageID == DEFAULT_ICON_ID)
				return null;

			IImage image = null;
			try
			{
				Document imageDoc = null;
				using (Session.Security.OverrideDocumentQuerySecurityChecks())
				{
					imageDoc = Document.FromID(Session, imageID);
				}
				Guard.VerifyArgumentNotNull(imageDoc, "Note Image Document");

				var provider = new DocumentDataProvider(Session);

				using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.View, DocumentPrivilege.ViewRevision }))
				{
					image = provider.GetImage(imageDoc.DefaultRenditionOfLatestRevision, 0, new GetPageProperties(), false);
				}
					
				if (rotation != PageRotation.RotateZero)
				{
					image.Rotate(DocumentDataProvider.ConvertRotationToHundredthDegrees(rotation));
				}
			}
			catch
			{
				ErrorViewerWriter.Write(0, "Failed to retrieve note image for: " + imageID, LogLevel.Error);
			}
			return image;
		}

		/// <summary>
		/// Gets text for Note Type "medical record missing info", for display on first server retrieve
		/// </summary>
		/// <returns></returns>
		public virtual string GetMedRecordsMissingInfoText()
		{
			if (NoteType.NoteFlavor != NoteTypeFlavor.medRecordsMissingInfo)
				return null;

			Meldanix.Core.Data.NoteDataAccess dataAccess = new Meldanix.Core.Data.NoteDataAccess(Session);

			return dataAccess.GetMedRecordsMissingInfoText(this);
		}

		/// <summary>
		/// Copies notes from the source rendition, with extra pages added to the revision
		/// </summary>
		/// <param name="sourceRendition">source to copy from (with the inserted page after the copy)</param>
		/// <param name="targetRendition">target to add the notes to</param>
		/// <param name="InsertNewPageBeforePage">physical page number to insert this page before</param>
		public static void CopyNotesToNewRevisionWithInsertedPage(Rendition sourceRendition, Rendition targetRendition, long InsertNewPageBeforePage)
		{
			DocumentPageList sourcePages = sourceRendition.Pages;

			// Retrieves dictionary of notes and their logical page number to be copied to the new document
			SortedDictionary<long, NoteList> noteToOrigPageDict = getNotesToCopy(sourceRendition, false);

			// Creates dictionary of notes with their logical page number changed if a page has been inserted
			SortedDictionary<long, NoteList> noteToNewPageDict = getNotesWithNewPageID(InsertNewPageBeforePage, sourcePages, noteToOrigPageDict);

			copyAndSaveNotesToNewRevision(sourceRendition, targetRendition, noteToNewPageDict);
		}

		/// <summary>
		/// Copies all the notes from a selected PageRangeSet into a targetRendition (usually a delete page)
		/// (New Page notes will be placed on the default page, unless there is a destination for them)
		/// </summary>
		/// <param name="sourceRendition"></param>
		/// <param name="targetRendition"></param>
		/// <param name="pageRange"></param>
		public static void CopyNotesToNewRevisionOfExisting(Rendition sourceRendition, Rendition targetRendition, PageRangeSet pageRange)
		{
			DocumentPageList sourcePages = sourceRendition.Pages;
			// Retrieves dictionary of notes and their logical page number to be copied to the new document
			SortedDictionary<long, NoteList> noteToOrigPageDict = getNotesToCopy(sourceRendition, false);

			// Creates dictionary of notes with their logical page number changed to new logical page they will be copied to
			SortedDictionary<long, NoteList> noteToNewPageDict = getNotesWithNewPageID(targetRendition, pageRange, sourcePages, noteToOrigPageDict, null);

			copyAndSaveNotesToNewRevision(sourceRendition, targetRendition, noteToNewPageDict);
		}

        /// <summary>
        ///  Moves notes one page later if they are on or after the page before which a new page is inserted
        /// </summary>
        /// <param name="InsertNewPageBeforePage"></param>
        /// <param name="sourcePages"></param>
        /// <param name="noteToOrigPageDict"></param>
        /// <returns></returns>
        private static SortedDictionary<long, NoteList> getNotesWithNewPageID(long InsertNewPageBeforePage, DocumentPageList sourcePages, SortedDictionary<long, NoteList> noteToOrigPageDict)
		{
			SortedDictionary<long, NoteList> noteToNewPageDict = new SortedDictionary<long, NoteList>();
			SortedDictionary<long, DocumentPage> orderedSourcePages = new SortedDictionary<long, DocumentPage>();

			foreach (DocumentPage page in sourcePages)
			{
				orderedSourcePages.Add(page.Page, page);
			}

			long logicalPageCount = 0;

			// Copy notes located at the -1 page onto the same page of the new document
			if (noteToOrigPageDict.TryGetValue(-1, out NoteList allPagesNotes))
			{
				noteToNewPageDict.Add(-1, allPagesNotes);
			}

			// Pages are walked in ascending physical page order and numbered from 0, so the
			// dictionary key becomes a 0-based position rather than the page's own number. For
			// example, with pages 1, 2 and 3, notes on page 2 and a new page inserted before page
			// 2, page 2 is at position 1 and its notes move to key 2.
			foreach (DocumentPage page in orderedSourcePages.Values)
			{
				if (noteToOrigPageDict.TryGetValue(page.Page, out NoteList value))
				{
					// Added to check if page to be moved is after the page where new page insert is greater, then the page no needs to be incremented.
					if (page.Page >= InsertNewPageBeforePage)
					{
						noteToNewPageDict.Add(logicalPageCount + 1, value);
					}
					else
					{
						noteToNewPageDict.Add(logicalPageCount, value);
					}
				}
				// The counter advances for every page, including pages with no notes, so that
				// positions stay aligned with the page order.
				logicalPageCount++;
			}

			return noteToNewPageDict;
		}

		/// <summary>
		/// Copies the notes of the selected page range, including those displayed on all revisions, into the target rendition
		/// </summary>
		/// <param name="sourceRendition">source to copy from</param>
		/// <param name="targetRendition">target to add the notes to</param>
		/// <param name="pageRange">pages whose notes are copied</param>
		/// <param name="pageToAddNotes">page of the target at which the copied notes start</param>
		public static void CopyNotes(Rendition sourceRendition, Rendition targetRendition, PageRangeSet pageRange, string pageToAddNotes)
		{
			DocumentPageList sourcePages = sourceRendition.Pages;

			// Retrieves dictionary of notes and their logical page number to be copied to the new document
			SortedDictionary<long, NoteList> noteToOrigPageDict = getNotesToCopy(sourceRendition, true);

			// Creates dictionary of notes with their logical page number changed to new logical page they will be copied to
			SortedDictionary<long, NoteList> noteToNewPageDict = getNotesWithNewPageID(targetRendition, pageRange, sourcePages, noteToOrigPageDict, pageToAddNotes);

			copyAndSaveNotesToNewRevision(sourceRendition, targetRendition, noteToNewPageDict);
		}


		/// <summary>
		/// Sets the logical page number for the copied notes target rendition
		/// </summary>
		/// <param name="targetRendition"></param>
		/// <param name="pageRange"></param>
		/// <param name="sourcePages"></param>
		/// <param name="noteToOrigPageDict"></param>
		/// <param name="pageToAddNotesBefore"></param>
		/// <returns></returns>
		private static SortedDictionary<long, NoteList> getNotesWithNewPageID(Rendition targetRendition, PageRangeSet pageRange, DocumentPageList sourcePages, SortedDictionary<long, NoteList> noteToOrigPageDict, string pageToAddNotesBefore)
		{
			SortedDictionary<long, NoteList> noteToNewPageDict = null;

			// With no range, an explicit all-pages range, or a non-image target, notes keep their
			// original page keys.
			if (pageRange == null || pageRange.IsExplicitAllPages
				|| targetRendition.FileType.DisplayType != DisplayType.Image)
			{
				noteToNewPageDict = noteToOrigPageDict;
			}
			else
			{
				int targetPageCount = targetRendition.Pages.Count;
				noteToNewPageDict = new SortedDictionary<long, NoteList>();

				// Copy notes located at the -1 page onto the same page of the new document
				if (noteToOrigPageDict.ContainsKey(-1))
				{
					noteToNewPageDict.Add(-1, noteToOrigPageDict[-1]);
				}

				SortedDictionary<long, DocumentPage> orderedSourcePages = new SortedDictionary<long, DocumentPage>();

				foreach (DocumentPage page in sourcePages)
				{
					orderedSourcePages.Add(page.Page, page);
				}

				// A null start page counts as 0. A non-numeric string throws FormatException.
				long targetPageCount2 = Int64.Parse(pageToAddNotesBefore ?? "0");

				// A start equal to the target page count is pulled back by one. For example, with
				// 5 target pages and a start of "5", copying starts at 4.
				if (targetPageCount2 == targetPageCount && targetPageCount > 0)
				{
					targetPageCount2--;
				}

				// Negative starts are clamped to 0.
				if (targetPageCount2 < 0)
				{
					targetPageCount2 = 0;
				}

				// Each page in the range takes the next target position, whether or not it exists
				// in the source or has notes. For example, a range 3,4,7 with a start of 2 maps to
				// positions 2, 3 and 4.
				foreach (long i in pageRange)
				{
					if (orderedSourcePages.TryGetValue(i, out DocumentPage docPage))
					{
						NoteList noteList = null;
						if (noteToOrigPageDict.TryGetValue(docPage.Page, out noteList))
						{
							// Add throws if two range entries map to the same position. Keys are
							// unique only while the range values are distinct.
							noteToNewPageDict.Add(targetPageCount2, noteList);
						}
					}
					targetPageCount2++;
				}
			}
			return noteToNewPageDict;
		}

		/// <summary>
		/// Uses a dictionary of notes to their new page number and copies them onto a new target rendition
		/// </summary>
		/// <param name="sourceRendition"></param>
		/// <param name="targetRendition"></param>
		/// <param name="noteToNewPageDict"></param>
		private static void copyAndSaveNotesToNewRevision(Rendition sourceRendition, Rendition targetRendition, SortedDictionary<long, NoteList> noteToNewPageDict)
		{
			// This need the privilege to copy redaction
			using (targetRendition.Document.Session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.Create | NoteTypePrivilege.Destroy | NoteTypePrivilege.Modify | NoteTypePrivilege.View))
			{
				if (noteToNewPageDict?.Count > 0)
				{
					// Copies are bulk system work, so note change auditing is suspended while they
					// are saved.
					using (targetRendition.Document.Session.Security.SuspendNoteChangeLogging())
					{
						foreach (KeyValuePair<long, NoteList> kvp in noteToNewPageDict)
						{
							foreach (Note note in kvp.Value)
							{
								// The clone is new and dirty with ID 0, so Save inserts it instead
								// of updating the source note.
								Note newNote = note.CloneAsTemplate(sourceRendition.Document.Session);
								newNote.DocumentRevisionID = targetRendition.RevisionID;
								// OverrideDocumentID is used because the DocumentID setter refuses
								// to change an ID that is already set. It also makes Save refresh
								// the target document's note list.
								newNote.OverrideDocumentID(targetRendition.DocumentID);
								// Adjust for index zero
								newNote.Page = kvp.Key == -1 ? 0 : kvp.Key;
								newNote.Save(targetRendition.Document);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Retrieves a dictionary for grouping notes to be copied to the target rendition by current page
		/// </summary>
		/// <param name="sourceRendition"></param>
		/// <returns></returns>
		private static SortedDictionary<long, NoteList> getNotesToCopy(Rendition sourceRendition, bool newDocument)
		{
			SortedDictionary<long, NoteList> noteToOrigPageDict = new SortedDictionary<long, NoteList>();

			// Retrieve all notes that are not check out notes
			foreach (Note note in sourceRendition.Revision.GetAllNotesForRevisionWithoutSecurity())
			{
				// Notes displayed on all revisions are copied only when copying into a new
				// document. For a new revision of the same document they would otherwise appear
				// twice.
				if (!note.DisplayOnAllRevisions || (note.DisplayOnAllRevisions && newDocument))
				{
					// Notes shown on all pages are grouped under key -1 instead of their stored
					// page, so they are not tied to any one page when copied.
					long pageNum = note.DisplayOnAllPages ? -1 : note.Page;

					if (!noteToOrigPageDict.TryGetValue(pageNum, out NoteList value))
					{
						value = new NoteList();
						noteToOrigPageDict.Add(pageNum, value);
					}

					// NoteList needs a writable context before Add will accept the note.
					using (value.WritableContext())
					{
						value.Add(note);
					}
				}
			}
			return noteToOrigPageDict;
		}

		#endregion

		#region Construction

		[Obsolete("Do not use", true)]
		public Note()
		{
		}

		internal Note(Session session)
		{
			this.Session = session;
			dataObject.entrydate = DataSource.GetDataSourceTime(session.DataSourceName);
		}

		internal Note(Session session, NoteType noteType) : this(session)
		{
			dataObject.notetypenum = noteType.ID;
			_type = noteType;
			_userInfo = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(session.User.ID);
			dataObject.usernum = _userInfo.ID;
		}

		#endregion

		/// <summary>
		/// Determines whether this note is to be deleted together with the page it is on.
		/// </summary>
		/// <param name="document">The document the note belongs to</param>
		public bool DeleteWithPage(Document document)
		{
			// In a non-revisable document, a note shown on all pages survives the page delete and
			// is moved to page 0. Every other note is deleted with the page.
			if (!document.DocumentType.Options.Revisable)
			{
				if (DisplayOnAllPages)
				{
					Page = 0;
					return false;
				}
				return true;
			}

			// In a revisable document, only notes shown on all revisions, or medical records
			// notes, are deleted with the page, and only when their type sets DeleteWithPage.
			return (DisplayOnAllRevisions || NoteType.IsMedicalRecords) && NoteType.NoteTypeDisplayFlag.IsFlagSet(NoteTypeDisplayFlag.DeleteWithPage);
		}

		/// <summary>
		/// Gets the color used to draw this note when it is a redaction.
		/// </summary>
		/// <param name="canModifyThis">Whether the note type may be marked as having its color set</param>
		public long redactionColor(bool canModifyThis = false)
		{
			NoteTypeDisplayFlag displayFlags = NoteType.NoteTypeDisplayFlag;

			// Black takes precedence over White.
			if (displayFlags.HasFlag(NoteTypeDisplayFlag.Black))
				return 0;

			if (displayFlags.HasFlag(NoteTypeDisplayFlag.White))
			{
				if (displayFlags.HasFlag(NoteTypeDisplayFlag.ColorSet))
					return NoteType.NoteColor;

				// This sets ColorSet on the shared note type, so later calls return the type's
				// NoteColor instead of white.
				if (canModifyThis)
					NoteType.NoteTypeDisplayFlag |= NoteTypeDisplayFlag.ColorSet;

				return 0xFFFFFF; // white
			}

			return NoteType.NoteColor;
		}

		/// <summary>
		/// Ensures that annotations never have a zero width or height.
		/// </summary>
		public void SetMinimumAnnotationSize()
		{
			if (NoteType != null)
			{
				// These shape flavors get at least 1 in each zero dimension. For example, 0x50
				// becomes 1x50.
				if (NoteType.NoteFlavor == NoteTypeFlavor.Ellipse
					|| NoteType.NoteFlavor == NoteTypeFlavor.Highlight
					|| NoteType.NoteFlavor == NoteTypeFlavor.Rectangle
					|| NoteType.NoteFlavor == NoteTypeFlavor.Arrow)
				{
					if (Size.Height == 0)
						dataObject.noteylen = 1;

					if (Size.Width == 0)
						dataObject.notexlen = 1;
				}

				// A timed-release note is only adjusted when both dimensions are zero.
				if (NoteType.NoteFlavor == NoteTypeFlavor.TimedRelease && Size.Height == 0 && Size.Width == 0)
				{
					dataObject.notexlen = 1;
					dataObject.noteylen = 1;
				}
			}
		}

		/// <summary>
		/// Sets the document ID regardless of its current value and refreshes the document's notes on the next save.
		/// </summary>
		internal void OverrideDocumentID(long docId)
		{
			dataObject.itemnum = docId;
			_flushDocumentNoteListOnSave = true;
		}

		/// <summary>
		/// Sets the text of the note to the default text of its note type.
		/// </summary>
		internal void CreateDefaultText()
		{
			NoteDefaultTextContext context = new CoreNoteDefaultTextContext(this.Session, NoteType.DefaultText, CreationDateTime);
			this.Text = NoteDefaultTextGenerator.Execute(context);
		}


		#region Rotating & Moving Notes

		/// Basic philosophy in "Rotating" and "Moving" notes is to operate only on the x and y position
		/// values of the note and not change size at all. This is not the approach used by the client
		/// codebase.
		///
		/// The client rotates and moves a note within the page that it's contained within ; it does
		/// not simply rotate and move the location and leaves size alone.  The client achieves this
		/// by simultaneously determining the notes size and setting both the position and size.
		/// 
		/// This code operates in much the same way

		/// <summary>
		/// Rotates a note visually by modifying both the position and size of the note to match those values
		/// at a different zoom level.
		/// </summary>
		/// <param name="note">Which <see cref="Note"/> we're rotating</param>
		/// <param name="rotation">The <see cref="Rotated"/> we're rotating by</param>
		/// <param name="pageSize">The physical <see cref="size"/> of the page (non-zoom dependent)</param>
		public static void Rotate(Note note, PageRotation rotation, PageSize pageSize)
		{
			note.rotateInRectangle(new size(pageSize), rotation.toRotated());
		}

		/// <summary>
		/// Causes the position of the note to change to the position of a zoom level relative to Original,
		/// and the size assuming the new zoom. 
		/// </summary>
		/// <param name="within">The size of the page in Unzoomed (physical) dimensions to which both position
		/// and size are zoomed</param>
		/// <param name="by">The <see cref="Rotated"/> we are shifting to</param>
		public Note rotateInRectangle(size within, Rotated by)
		{
			// The old size is copied before the rectangle is rotated, because deficiency note
			// types must keep their original size. For those types only the position moves, and
			// the Size setter then recomputes the rotated flag.
			size oldSize = Rectangle.size;
			// FYI: copy by value
			size sizeToCheck = new size((long)oldSize.Width, (long)oldSize.Height);
			// It turned out this was rotating notes as well, and I didn't notice since 3/4 of the 
			// notes rotated were rotated onto the wall.
			Rectangle = Rectangle.rotateInRectangle(within, by);
			
			if (NoteType?.NoteFlavor == NoteTypeFlavor.medRecordsStagedDocDeficiency
				|| NoteType?.NoteFlavor == NoteTypeFlavor.medRecordsDocDeficiency
				|| NoteType?.NoteFlavor == NoteTypeFlavor.medRecordsMissingInfoDeficiency
				|| NoteType?.NoteFlavor == NoteTypeFlavor.silOutRequestDeficiency
				|| NoteType?.NoteFlavor == NoteTypeFlavor.silOutRequest
			)
				this.Size = sizeToCheck;

			return this;
		}

		/// <summary>
		/// Grabs the size from Unzoomed() and shifts between Rotated
		/// </summary>
		/// <param name="within">The size of the page</param>
		/// <param name="from">Rotation to shift from</param>
		/// <param name="to">Rotation to shift to</param>
		public Note rotateInRectangle(size within, Rotated from, Rotated to)
		{
			Rectangle = Rectangle.rotateInRectangle(within, from, to);
			return this;
		}

		/// <summary>
		/// Flips the note by the specified flip.
		/// </summary>
		/// <param name="containedIn">Page size to zoom flipped value by.</param>
		/// <param name="direction">Flip to operate by (Horizontal or Vertical).</param>
		public IFlippable flip(size containedIn, PageFlip direction)
		{
			Rectangle = (PointSizeRect)Rectangle.flip(containedIn, direction);
			return Rectangle;
		}

		/// <summary>
		/// For those note types that we have coded to call for this, it rotates the shape of the MR/PC
		/// note type to be horizontal if the height is greater than the width.  This method is only 
		/// done when SET, and does not adjust on GET.
		/// </summary>
		/// <param name="noteSize"></param>
		public void SetDeficiencyRotation(size noteSize)
		{

			// This runs from the Size setter, so it is re-evaluated on every size change. It does
			// nothing when the note type cannot be resolved.
			if (NoteType != null)
			{
				if (NoteType.NoteFlavor == NoteTypeFlavor.medRecordsStagedDocDeficiency
					|| NoteType.NoteFlavor == NoteTypeFlavor.medRecordsDocDeficiency
					|| NoteType.NoteFlavor == NoteTypeFlavor.medRecordsMissingInfoDeficiency
					|| NoteType.NoteFlavor == NoteTypeFlavor.silOutRequestDeficiency
					|| NoteType.NoteFlavor == NoteTypeFlavor.silOutRequest
					)
				{
					// A deficiency note taller than it is wide is marked as rotated through flag
					// bit 1. Only bit 1 is touched, and bit 2 is left as it was. For example,
					// 100x300 sets the bit and 300x100 clears it.
					if (noteSize.Height > noteSize.Width)
					{
						dataObject.noteflags |= 1; // turn on rotated
					}
					else
					{
						dataObject.noteflags &= ~1; // turn off rotated
					}
				}
			}
		}
        /// <summary>
        /// Configure the font to be used in the note. Use the Note specific font, if specified,
        /// otherwise use the default font for the datasource
        /// </summary>
        /// <param name="heightMultiplier">Multiplies the height of the current ZoomLevel by a multiplyer</param>
        /// <returns>Font</returns>
        public virtual System.Drawing.Font GenerateFontForNote(double heightMultiplier)
        {
            System.Drawing.Font font = null;

            try
            {
                // A font ID of 0 means none was set on the type, so font 1 is used as the default.
                // FontSettings applies the same rule.
                long FontID = NoteType.FontID;
                if (FontID == 0)
                {
                    FontID = 1;
                }

                // convert to LOGFONT
                LOGFONT logFont = convertFontSettingToLogFont(FontUtility.GetFontInfo(this.Session.DataSourceName, FontID), false);

                if (NoteType.NoteFlavor == NoteTypeFlavor.medRecordsMissingInfo)
                {
                    logFont.Weight = 700;                       // FW_BOLD
                    logFont.FaceName = "Arial";
                    // A negative LOGFONT height asks for character height rather than cell height.
                    // The medical missing-info note always uses 12, whatever its type's font is.
                    logFont.Height = -MEDICAL_MISSINGINFO_FONTSIZE;
                    logFont.PitchAndFamily = 36;                // FF_SWISS ( 32 ) | FIXED_PITCH ( 4 );
                }

                // The multiplier keeps the sign. For example, -12 * 1.5 becomes -18, and the cast
                // to int truncates toward zero.
                logFont.Height = (int)(logFont.Height * heightMultiplier);
                // FromLogFont is only used to derive size, style, unit and charset. The font is
                // then rebuilt by face name so that creation does not depend on the platform's
                // LOGFONT handling.
                font = System.Drawing.Font.FromLogFont(logFont);

                // Instead of deriving the font from logFont, directly create font from LOGFONT Data
                // This is Platform Agnostic way to create font object
                font = new System.Drawing.Font(logFont.FaceName, font.Size, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);

            }
            catch (Exception)
            {

                throw;
            }

            return font;
        }

		/// <summary>
		/// converts FontSettings to a LOGFONT structure
		/// </summary>
		/// <param name="fontSetting">FontSettings to convert</param>
		/// <param name="forceFixedPitch">Set the LOGFONT to specify FIXED_PITCH, needed by medical records/patient chart</param>
		private static LOGFONT convertFontSettingToLogFont(FontSettings fontSetting, bool forceFixedPitch)
		{
			// The face name is kept unless fixed pitch is forced on a font that is not already
			// fixed pitch. In that case the name is blanked so GDI picks a fixed-pitch face.
			bool keepFontName = (!forceFixedPitch || (fontSetting.PitchAndFamily & 1) == 1);  // FIXED_PITCH ( 1 )

			// When fixed pitch is forced, bit 1 is set and bit 2 cleared. For example,
			// PitchAndFamily 34 becomes (34|1)&~2 = 33.
			return new LOGFONT
			{
				Height = (int)fontSetting.Height,
				Width = (int)fontSetting.Width,
				Escapement = (int)fontSetting.Escapement,
				Orientation = fontSetting.Orientation,
				Weight = (int)fontSetting.Weight,
				Italic = Convert.ToByte(fontSetting.Italics),
				Underline = Convert.ToByte(fontSetting.Underline),
				StrikeOut = Convert.ToByte(fontSetting.Strikeout),
				CharSet = fontSetting.Charset,
				OutPrecision = fontSetting.OutPrecision,
				ClipPrecision = fontSetting.ClipPrecision,
				Quality = (byte)fontSetting.Quality,
				FaceName = (keepFontName ? fontSetting.FaceName : ""),
				// set FIXED_PITCH ( 1 ) and clear VARIABLE_PITCH ( 2 )
				PitchAndFamily = (keepFontName ? fontSetting.PitchAndFamily : (byte)((fontSetting.PitchAndFamily | 1) & ~2))
			};
		}

        #endregion

        #region Validatable

        /// <summary>
        /// Determines if this user can take the specified privilege against this Note.
        /// </summary>
        /// <param name="privilegeWanted">NoteTypePrivilege specified</param>
        /// <returns>True/False</returns>
        public bool CanI(NoteTypePrivilege privilegeWanted)
        {
            if (Session == null) throw new InvalidOperationException("Session not set");

            // relay to the notetype cancreate/view/destroy
            if (!NoteType.CanI(this.Session, privilegeWanted)) return false;

            // return true if we own this note

            User user = Session.User;
            // The owner and these special accounts skip the privacy flags entirely.
            if (user.IsServiceAccount || user.ID == this.dataObject.usernum || user.ID == Convert.ToInt64(SpecialUserID.Administrator) || user.ID == Convert.ToInt64(SpecialUserID.System))
                return true;

            return checkPrivacyFlags(privilegeWanted);
        }

        /// <summary>
        /// Check notetype, concurrency privacy flags if the current user isn't the owner
        /// </summary>
        private bool checkPrivacyFlags(NoteTypePrivilege privilegeWanted)
        {
            // value gathers the type-level private bits and value2 the note-level private bits for
            // every privilege requested. Access is granted only when neither the type nor this
            // note has any of them set.
            long value = 0; long value2 = 0;
            if ((privilegeWanted & NoteTypePrivilege.Modify) != 0)
            {
                value |= Convert.ToInt64(NoteTypeDisplayFlag.ModifyPrivate);
                value2 |= Convert.ToInt64(NoteDisplayFlags.ModifyPrivate);
            }
            if ((privilegeWanted & NoteTypePrivilege.Destroy) != 0)
            {
                value |= Convert.ToInt64(NoteTypeDisplayFlag.DestroyPrivate);
                value2 |= Convert.ToInt64(NoteDisplayFlags.DestroyPrivate);
            }
            if ((privilegeWanted & NoteTypePrivilege.View) != 0)
            {
                value |= Convert.ToInt64(NoteTypeDisplayFlag.ViewPrivate);
                value2 |= Convert.ToInt64(NoteDisplayFlags.ViewPrivate);
            }

            // make a private privacy check
            if (((Convert.ToInt64(this.NoteType.NoteTypeDisplayFlag) & value) == 0)   //  either the NoteType isn't private
              && ((this.dataObject.noteflags & value2) == 0))             // or has been made private this session
                return true;

            return false;
        }

        #endregion

        /// <summary>
		/// Saves the privacy options for the note
		/// </summary>
		/// <param name="doc"></param>
		public void SavePrivacyOptions(Document doc)
		{
			// Only the note's owner can change privacy options. For anyone else this method does
			// nothing.
			if (UserID == this.Session.User.ID)
			{
				if (!this.IsDirty)
					return;

				// Privacy changes count as a minor modification, so a locked document can block
				// them.
				doc.ThrowIfActionNotAllowed(Meldanix.DocLock.DocumentLockActions.MINOR_MODIFY);

                Meldanix.Core.Data.NoteDataAccess noteDataAccess = new Meldanix.Core.Data.NoteDataAccess(this.Session);

				noteDataAccess.SaveNotePrivacyOptions(this);

				// Audit Log
				if (!SuspendNoteChangeLogging)
				{
				    var log = AuditEntry.NewEntry<DocumentNoteChanged>(this.Session);
				    log.Document = doc;
				    log.Note = this;
				    log.Save();
				}

                //Fixed KCAlerts not triggering when Public Note added/modified
                //Raise a UpdateDocument (only an update note from SavePrivacyOptions ) event to trigger the KC Alerts.
                EventManager.DocumentEventProperties documentEventProperties = new EventManager.DocumentEventProperties();
                documentEventProperties.Note = this;
                EventManager.OnDocumentEvent(this.Session, doc, EventManager.DocumentEventType.UpdateDocument, EventManager.DocumentEventFlags.UpdateNote, documentEventProperties);

			}
		}

		/// <summary>
		/// Save the current note with the document number.
		/// </summary>
		/// <returns>NOTENOTSAVED ( -1 ), NOTENEW ( 0 ), NOTEUPDATED (1)</returns>
		public NoteCreationStatus Save(Document doc)
		{
			// An unchanged note reports Failed rather than a separate status, so callers cannot
			// tell "nothing to save" apart from a real failure.
			if (!this.IsDirty)
				return NoteCreationStatus.Failed;

			// The privilege check comes before the document lock check, so a user without rights
			// gets Failed instead of an exception.
			if (!canSaveNote())
			{
				ErrorViewerWriter.WriteMessage("User {0} attempted to modify note {1} on document {2} but did not have appropriate privileges.", this.Session.User.ID, this.ID, doc.ID);
				return NoteCreationStatus.Failed;
			}

			doc.ThrowIfActionNotAllowed(Meldanix.DocLock.DocumentLockActions.MINOR_MODIFY);

            Meldanix.Core.Data.NoteDataAccess noteDataAccess = new Meldanix.Core.Data.NoteDataAccess(this.Session);

			// The back half of a new two-part staple takes its title from the linked front note,
			// prefixed with the localized "back" string. Any failure while loading the linked note
			// is swallowed, and the title stays unchanged.
			if (this.IsNew && this.NoteType.NoteFlavor == NoteTypeFlavor.TwoPartTagSlideStaple && OtherStapleID != 0)
			{
				try
				{
				Note note = noteDataAccess.GetNote(OtherStapleID);
					if (note != null)
						this.Title = Strings.GetString("STR_RC_BACK", CultureInfo.CurrentCulture) + " " + note.Title;
				}
				catch
				{
					// eat your exceptions at this point
				}

			}

			// A null result means the save failed. true means the note was inserted, and false
			// means it was updated.
			bool? returnValue = noteDataAccess.SaveNote(this);

			if (!returnValue.HasValue)
				return NoteCreationStatus.Failed;

			NoteCreationStatus creationStatus = NoteCreationStatus.Updated;

			// This runs only after OverrideDocumentID, so that the document's cached note list
			// includes the note just saved under it.
			if( _flushDocumentNoteListOnSave )
			{
				doc.RefreshNotes();
				_flushDocumentNoteListOnSave = false;
			}

			EventManager.DocumentEventFlags flags;

			if (returnValue.Value)
			{
				creationStatus = NoteCreationStatus.Newed;
				// This must run after the insert, because the cloned deficiency needs the new
				// note's ID.
				createdMedicalDeficiencyForNewNote();
				flags = EventManager.DocumentEventFlags.CreatedNote;

				// Audit Log
				if (!SuspendNoteChangeLogging)
				{
				    var log = AuditEntry.NewEntry<DocumentNoteCreated>(this.Session);
				    log.Document = doc;
				    log.Note = this;
				    log.Save();
				}
			}
			else
			{
				flags = EventManager.DocumentEventFlags.UpdateNote;

				// Audit Log
				if (!SuspendNoteChangeLogging)
				{
				    var log = AuditEntry.NewEntry<DocumentNoteChanged>(this.Session);
				    log.Document = doc;
				    log.Note = this;
				    log.Save();
				}
			}

            EventManager.DocumentEventProperties documentEventProperties = new EventManager.DocumentEventProperties();
            documentEventProperties.Note = this;
            // The document event is raised for both inserts and updates, even when audit logging
            // is suspended.
            EventManager.OnDocumentEvent(this.Session, doc, EventManager.DocumentEventType.UpdateDocument, flags, documentEventProperties);

			return creationStatus;
		}

		private void addNoteToCache()
		{
			this.newNotesThisSession.Add(this.ID);
		}

		private bool canSaveNote()
		{
			if (IsNew)
			{
				// The ID is recorded as new this session before the privilege result is known.
				addNoteToCache();
				return NoteType.CanI(Session, NoteTypePrivilege.Create);
			}
			else
			{
				return NoteType.CanI(Session, NoteTypePrivilege.Modify);
			}
		}

		public static void ClearNoteCache(Document doc)
		{
			List<long> notes;
			if (doc.Session.Cache.TryGetItem<List<long>>(CacheKey.NewNotes, out notes))
			{
				foreach(Note note in doc.Notes)
				{
					notes.RemoveAll(v => v == note.ID);
				}
				// The cache entry is removed once no new-note IDs remain, so the next read creates
				// a fresh list.
				if (notes.Count == 0)
					doc.Session.Cache.RemoveItem(CacheKey.NewNotes, true);
			}
		}

		/// <summary>
		/// Deletes the current note from the database.
		/// </summary>
		public void Delete(Document doc)
		{
			if (!NoteType.CanI(this.Session, NoteTypePrivilege.Destroy))
			{
				ErrorViewerWriter.WriteMessage("User {0} attempted to delete note {1} on document {2} but did not have appropriate privileges.", this.Session.User.ID, this.ID, doc.ID);
				return;
			}

			doc.ThrowIfActionNotAllowed(Meldanix.DocLock.DocumentLockActions.MINOR_DELETE);

			// A new note has no stored row. It is only checked for privilege and lock, and no
			// event or audit entry is written.
			if (!IsNew)
			{
                EventManager.DocumentEventProperties documentEventProperties = new EventManager.DocumentEventProperties();
                documentEventProperties.Note = this;
                // The delete event is raised before the row is removed, so handlers can still read
                // the note.
                EventManager.OnDocumentEvent(this.Session, doc, EventManager.DocumentEventType.UpdateDocument, EventManager.DocumentEventFlags.DeleteNote, documentEventProperties);

				Meldanix.Core.Data.NoteDataAccess noteDataAccess = new Meldanix.Core.Data.NoteDataAccess(this.Session);

				noteDataAccess.DeleteNote(this);

				// Audit Log
				var log = AuditEntry.NewEntry<DocumentNoteDeleted>(this.Session);
				log.Document = doc;
				log.Note = this;
				log.Save();
			}
		}

		/// <summary>
		/// Gets the note privileges.
		/// </summary>
		public NoteTypePrivilege GetPrivileges()
		{
			NoteTypePrivilege priv = new NoteTypePrivilege();

			if (CanI(NoteTypePrivilege.Create))
				priv |= (NoteTypePrivilege.Create);

			if (CanI(NoteTypePrivilege.View))
				priv |= (NoteTypePrivilege.View);

			if (CanI(NoteTypePrivilege.Destroy))
				priv |= (NoteTypePrivilege.Destroy);

			if (CanI(NoteTypePrivilege.Modify))
				priv |= (NoteTypePrivilege.Modify);

			return priv;
		}

        /// <summary>
        /// loads MR Deficiency Info on this object
        /// </summary>
        private void loadDeficiencyInformation()
        {
            if (this != null && NoteType.IsMedicalRecords)
            {
                Meldanix.Core.Data.NoteDataAccess noteDataAccess = new Meldanix.Core.Data.NoteDataAccess(this.Session);

                FenteLor.docdeficiency docDeficency = noteDataAccess.getDocDeficiencyForNote(this);
                if (docDeficency != null)
                {
                    DeficiencyProperties.docdeficiency = docDeficency;
                }

                // A staged deficiency is looked up only when there is no regular deficiency.
                if (DeficiencyProperties.docdeficiency == null)
                {
                    FenteLor.stageddocdeficiency stagedDocDeficency = noteDataAccess.getStagedDocDeficiencyForNote(this);
                    if (stagedDocDeficency != null)
                    {
                        DeficiencyProperties.stageddocdeficiency = stagedDocDeficency;
                    }
                }
            }
        }

        /// <summary>
        /// See if the ClonedNoteId is a number.  if is then read the .docdeficiency or .stageddocdeficiency from the object and create a new one based on the
        /// the .docdeficiency or .stageddocdeficiency values.
        /// </summary>
        private void createdMedicalDeficiencyForNewNote()
        {
            // Only notes created by CloneAsTemplate carry a source ID. The medical records module
            // is asked to copy that note's deficiency for this one.
            if(ClonedNoteID > 0 && NoteType.IsMedicalRecords)
            {
                if ( (DeficiencyProperties.docdeficiency != null) || (DeficiencyProperties.stageddocdeficiency != null))
		        {
                    MedicalDeficiencyProperties mrDeficencyInfo = DeficiencyProperties;
		            // The setter of DeficiencyProperties discards its value, so the result is not
		            // kept on this note.
		            DeficiencyProperties = (MedicalDeficiencyProperties)MethodInforForCloneDeficiencyForNewNote.Invoke(null, new object[] { this, mrDeficencyInfo });
                }
            }
            // reset
            ClonedNoteID = 0;
        }

        private static MethodInfo MethodInforForCloneDeficiencyForNewNote
        {
            get
            {
                // The medical records assembly is loaded by path from the executing directory the
                // first time this is used, and the method is cached for all notes. A missing type
                // throws, because GetType is called with throwOnError set to true.
                // Medical records are built into this assembly where they are no file of their own.
                string path = Common.FilePathUtils.CurrentExecutingDirectory + @"Meldanix.Core.MedicalRecords.dll";
                if (_methodInforForCloneDeficiencyForNewNote == null)
                    _methodInforForCloneDeficiencyForNewNote = (System.IO.File.Exists(path) ? Assembly.LoadFrom(path) : typeof(Note).Assembly).GetType("Meldanix.Core.MedicalRecords.Facade.IntegrationModule", true).GetMethod("CreateDeficiencyForClone", new Type[] { typeof(Note), typeof(MedicalDeficiencyProperties) });

                return _methodInforForCloneDeficiencyForNewNote;
            }
        }

        /// <summary>
        /// Loads the Notetype information and Determines if we have NMR Deficiency Info as well.
        /// </summary>
        /// <param name="loader"></param>
        public override void Load(IDataObjectLoader loader)
        {
            base.Load(loader);
            // also load the MR Info on these objects.
            loadDeficiencyInformation();
        }

        /// <summary>
        /// Clone the Note
        /// </summary>
        /// <returns><see cref="System.Object"/> reference</returns>
        public object Clone()
        {
            // MemberwiseClone shares the cached note type, user info and deficiency properties
            // with the source. Only the data row is cloned, so field changes do not reach the
            // source.
            Note clonedNote = (Note)this.MemberwiseClone();
            clonedNote.dataObject = (notetable)this.dataObject.Clone();
            return clonedNote;
        }

        /// <summary>
        /// Creates a clone of this note.
        /// </summary>
        public Note CloneAsTemplate(Session session)
        {
            // also load the MR Info on these objects.
            loadDeficiencyInformation();

            Note clonedNote = this.Clone() as Note;
            // The source ID is kept so that Save can find the deficiency to copy. ID 0 and IsNew
            // make the next save an insert.
            clonedNote.ClonedNoteID = ID;
            clonedNote.ID = 0;
            clonedNote.IsDirty = true;
            clonedNote.IsNew = true;

            return clonedNote;
        }

		/// <summary>
		/// Extends the length of the notename (notetitle) to contain this note's autogenerated contents.
		/// </summary>
		public void AutoName()
		{
			// A null result leaves the current title unchanged.
			string result = AutoNameUtility.Generate(this, default(AutoNameUtility.RealTimeSymbolOption), false, false, false);
			if (result == null)
				return;
			Title = result;
		}

		string IAutoNameable.GetAutoNameSymbolMember(AutoNameUtility.AutoNameSymbolExpansionOptions options)
		{
            // Unknown tokens return null and are left to the autoname utility. "%" produces a
            // literal percent sign.
            switch (options.Match.Groups["token"].Value)
			{
				case "#":
					return this.ID.ToString();

				case "D2":
					return this.CreationDate.ToStringAsDateTimeFormat(System.Globalization.CultureInfo.CurrentCulture, DateTimeFormat.YYYYhMMhDD);

                case "I2":
                    return this.CreationDateTime.ToStringAsDateTimeFormat(System.Globalization.CultureInfo.CurrentCulture, DateTimeFormat.YYYYhMMhDDhhhmmhss);

                case "N":
					if (!options.Localize)
						return this.NoteType.Name;
					return this.NoteType.NameLocalized;

				case "R":
					// The user's real name is used when set, otherwise the login name.
					return (String.IsNullOrEmpty(this.Session.User.RealName) ? this.Session.User.Name : this.Session.User.RealName);

				case "T":
					return Text;

				case "U":
					return Session.User.Name;

				case "%":
					return "%";
			}

			return null;
		}
		
		void INote.SetPosition(long X, long Y)
		{
			Position = new position(X, Y);
		}

		void INote.SetSize(long width, long height)
		{
			size size = new size(width, height);
			Size = size;
		}

		void INote.GetPosition(out long x, out long y)
		{
			x = Position.X;
			y = Position.Y;
		}

		void INote.GetSize(out long width, out long height)
		{
			width = Size.Width;
			height = Size.Height;
		}

		#region Track Page-Flipping Operations

        /// <summary>
        /// Upon a note flip there may be some operations that need to occur, specifically that certain Notes (Currently MRDeficiency Notes)
        /// need knowledge about a flip.
        /// </summary>
        /// <param name="note">The note to flip</param>
        /// <param name="flip">Flip Direction</param>
        /// <param name="pageSize">Used to unzoom the note before the internal state (Point/Size/...) adjustment of flipping occurs</param>
		public static void Flip(Note note, PageFlip flip, PageSize pageSize)
		{
			note.flip(new size(pageSize), flip);
        }
		#endregion
	}
}
