namespace Meldanix.Disconnected.Core
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Disconnected.Core.DataContexts;

    /// <summary>
    /// Object representing an BelviZa Note.
    /// </summary>
    [Table(Name = "Note")]
    [Data.Index("RemoteID")]
    [Data.Index("DocumentID")]
    [DisplayName("Note")]
    [TypeConverter(typeof(NoteConverter))]
    public sealed class NoteDataObject : GenericDisconnectedObject<NoteDataObject>, IWithDocumentID, IWithRemoteID, IWithLocalID, IAutoNameable
    {
        // ReSharper disable once InconsistentNaming
        internal const int TITLEMAXLEN = 80;
        /// <summary>
        /// These caps apply to the encrypted string, while the *MAXLEN constants cap the plain
        /// text. They come from a runtime call, so they are static readonly rather than const. The
        /// static constructor fills them in before any setter can use them.
        /// </summary>
        internal static readonly int ENCRYPTEDTITLEMAXLEN;
        internal const int TEXTMAXLEN = 250;
        internal static readonly int ENCRYPTEDTEXTMAXLEN;
        internal const int DISPLAYNAMEMAXLEN = 75;
        internal static readonly int ENCRYPTEDDISPLAYNAMEMAXLEN;

        private NoteTypeDataObject _noteType;

        /// <summary>
        /// The query is compiled once and reused by every GetNotes call. It filters only on
        /// DocumentID.
        /// </summary>
        private static readonly Func<OnBaseDataContext, Document, IEnumerable<NoteDataObject>> QueryNotes;

        static NoteDataObject()
        {
            ENCRYPTEDTITLEMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(TITLEMAXLEN);
            ENCRYPTEDTEXTMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(TEXTMAXLEN);
            ENCRYPTEDDISPLAYNAMEMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(DISPLAYNAMEMAXLEN);

            QueryNotes = CompiledQuery.Compile<OnBaseDataContext, Document, IEnumerable<NoteDataObject>>(
                (context, document) => context.Notes.Where(note => note.DocumentID == document.ID));
        }

        /// <summary>
        /// Creates an instance of a <see cref="NoteDataObject"/>.
        /// </summary>
        public NoteDataObject()
        {
            // -1 marks a revision that has not been set. The three Create*Event methods throw
            // while RevisionID is negative, so a real revision must be assigned before any update
            // event is created.
            this.RevisionID = -1;
        }

        /// <summary>
        /// Gets or sets the local item id of this note.
        /// </summary>
        [Column(DbType = "bigint NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
        [Category("Note Information")]
        public long LocalID
        {
            // This is an IDENTITY value filled in by the database on insert. It stays 0 until the
            // note is stored or resolved, and ResolveLocalID relies on that 0.
            get
            {
                return GetValue<long>("LocalID");
            }

            set
            {
                SetValue("LocalID", value);
            }
        }

        /// <summary>
        /// Gets or sets the remote item id of this note.
        /// </summary>
        [Column(DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("Note Information")]
        public long RemoteID
        {
            get
            {
                return GetValue<long>("RemoteID");
            }

            set
            {
                SetValue("RemoteID", value);
            }
        }

        /// <summary>
        /// Gets or sets the id of the document associated with this note.
        /// </summary>
        [Column(DbType = "bigint NOT NULL")]
        [Data.Resolve(typeof(Data.Obsolete.DocumentDataObject))]
        [Category("Note Information")]
        public long DocumentID
        {
            get
            {
                return GetValue<long>("DocumentID");
            }

            set
            {
                SetValue("DocumentID", value);
            }
        }

        /// <summary>
        /// Gets or sets the remote ID of the document of which this note is a part.
        /// </summary>
        [Column(DbType = "bigint not null default '0'")]
        [Category("Note Information")]
        public long RemoteDocumentID
        {
            get
            {
                return GetValue<long>("RemoteDocumentID");
            }

            set
            {
                SetValue("RemoteDocumentID", value);
            }
        }

        /// <summary>
        /// Gets or sets the remote user ID.
        /// </summary>
        [Column(DbType = "bigint", UpdateCheck = UpdateCheck.Never)]
        [Category("Note Information")]
        public long UserID
        {
            get
            {
                return GetValue<long>("UserID");
            }

            set
            {
                SetValue("UserID", value);
            }
        }

        /// <summary>
        /// Gets or sets the title of the note.
        /// </summary>
        [Column(Name = "Title", DbType = "nvarchar(252)")]
        [EncryptedStorage("Title", TITLEMAXLEN)]
        [ReadOnly(true)]
        [Category("Note Information")]
        public string EncryptedTitle
        {
            get
            {
                return GetValue<string>("Title");
            }

            set
            {
                // The limit here is the encrypted length. The plain-text limit of 80 is applied by
                // Title before encryption.
                SetStringValue("Title", value, ENCRYPTEDTITLEMAXLEN, "EncryptedTitle");
            }
        }

        /// <summary>
        /// The title of the note.
        /// </summary>
        [Category("Note Information")]
        [RefreshProperties(RefreshProperties.All)]
        public string Title
        {
            get
            {
                return EncryptionManager.Instance.Decrypt(EncryptedTitle);
            }

            set
            {
                // A null title is stored as an empty string. An over-long title is truncated
                // rather than rejected: a 100-character title keeps its first 80 characters.
                int maxLength = TITLEMAXLEN;
                string valueToSet = value ?? string.Empty;

                if (valueToSet.Length > maxLength)
                {
                    valueToSet = value.Substring(0, Convert.ToInt32(maxLength));

                    valueToSet.TrimEnd();
                }

                this.EncryptedTitle = EncryptionManager.Instance.Encrypt(valueToSet);
            }
        }

        /// <summary>
        /// Gets or sets the text of this note.
        /// </summary>
        [Column(Name = "Text", DbType = "nvarchar(768)")]
        [EncryptedStorage("Text", TEXTMAXLEN)]
        [ReadOnly(true)]
        [Category("Note Information")]
        public string EncryptedText
        {
            get
            {
                return GetValue<string>("Text");
            }

            set
            {
                SetStringValue("Text", value, ENCRYPTEDTEXTMAXLEN, "EncryptedText");
            }
        }

        /// <summary>
        /// The text of the note.
        /// </summary>
        [Category("Note Information")]
        [RefreshProperties(RefreshProperties.All)]
        public string Text
        {
            get
            {
                // Null decrypted text becomes empty, so SetText always compares against a string.
                return EncryptionManager.Instance.Decrypt(EncryptedText) ?? string.Empty;
            }

            set
            {
                // Setting Text through this property regenerates the title whenever the text
                // changes. Use SetTextSilently to keep the title.
                SetTextWithRename(value);
            }
        }

        /// <summary>
        /// Gets or sets the display name of the note.
        /// </summary>
        [Column(Name = "DisplayName", DbType = "nvarchar(240)")]
        [EncryptedStorage("DisplayName", DISPLAYNAMEMAXLEN)]
        [ReadOnly(true)]
        [Category("Note Information")]
        public string EncryptedDisplayName
        {
            get
            {
                return GetValue<string>("DisplayName");
            }

            set
            {
                SetStringValue("DisplayName", value, ENCRYPTEDDISPLAYNAMEMAXLEN, "EncryptedDisplayName");
            }
        }

        /// <summary>
        /// The display Name of the note.
        /// </summary>
        [Category("Note Information")]
        [RefreshProperties(RefreshProperties.All)]
        public string DisplayName
        {
            get
            {
                return EncryptionManager.Instance.Decrypt(EncryptedDisplayName);
            }

            set
            {
                // Unlike Title and Text, an over-long display name is rejected here, not
                // truncated.
                Guard.IsStringLengthUnderMaximum(value, DISPLAYNAMEMAXLEN);
                this.EncryptedDisplayName = EncryptionManager.Instance.Encrypt(value);
            }
        }

        /// <summary>
        /// Gets or sets the creation datetime of the note.
        /// </summary>
        [Column]
        [Category("Note Information")]
        public DateTime CreationDateTime
        {
            get
            {
                // The value is stored as epoch time in a long column. A note with no stored value
                // reads back as BelviZaEmptyTime.Value.
                return BelviZaEmptyTime.FromEpochTime(GetValue<long>("CreationDateTime", BelviZaEmptyTime.ToEpochTime(BelviZaEmptyTime.Value)));
            }

            set
            {
                SetValue("CreationDateTime", BelviZaEmptyTime.ToEpochTime(value));
            }
        }

        /// <summary>
        /// Gets or sets the page the note is on.
        /// </summary>
        [Column]
        [Category("Note Information")]
        public long Page
        {
            get
            {
                // Position and size fall back to 0 when no value is stored.
                return GetValue<long>("Page", 0);
            }

            set
            {
                SetValue("Page", value);
            }
        }

        /// <summary>
        /// Gets or sets the x coordinate of the note.
        /// </summary>
        [Column]
        [Category("Note Information")]
        public long X
        {
            get
            {
                return GetValue<long>("X", 0);
            }

            set
            {
                SetValue("X", value);
            }
        }

        /// <summary>
        /// Gets or sets the y coordinate of the note.
        /// </summary>
        [Column]
        [Category("Note Information")]
        public long Y
        {
            get
            {
                return GetValue<long>("Y", 0);
            }

            set
            {
                SetValue("Y", value);
            }
        }

        /// <summary>
        /// Gets or sets the width of the note.
        /// </summary>
        [Column]
        [Category("Note Information")]
        public long Width
        {
            get
            {
                return GetValue<long>("Width", 0);
            }

            set
            {
                SetValue("Width", value);
            }
        }

        /// <summary>
        /// Gets or sets the height of the note.
        /// </summary>
        [Column]
        [Category("Note Information")]
        public long Height
        {
            get
            {
                return GetValue<long>("Height", 0);
            }

            set
            {
                SetValue("Height", value);
            }
        }

        /// <summary>
        /// Gets or sets the type of the note.
        /// </summary>
        [Column]
        [Category("Note Information")]
        public long NoteTypeID
        {
            get
            {
                return GetValue<long>("NoteTypeID");
            }

            set
            {
                SetValue("NoteTypeID", value);
                // The cached note type is dropped so that the next NoteType access loads the type
                // for the new ID.
                _noteType = null;
            }
        }

        /// <summary>
        /// Gets or sets whether or not the note can be modified.
        /// </summary>
        [Column]
        [Category("Note Information")]
        public bool CanModify
        {
            get
            {
                return GetValue<bool>("CanModify");
            }

            set
            {
                SetValue("CanModify", value);
            }
        }

        /// <summary>
        /// Gets or sets whether or not the note can be deleted.
        /// </summary>
        [Column]
        [Category("Note Information")]
        public bool CanDelete
        {
            get
            {
                return GetValue<bool>("CanDelete");
            }

            set
            {
                SetValue("CanDelete", value);
            }
        }

        /// <summary>
        /// Gets or sets the remote type.
        /// </summary>
        [Column]
        [Category("Note Information")]
        public RemoteType RemoteType
        {
            get
            {
                // The column holds a long, and the setter writes the enum's int value.
                return (RemoteType)GetValue<long>("RemoteType");
            }

            set
            {
                SetValue<long>("RemoteType", (int)value);
            }
        }

        /// <summary>
        /// Gets or sets the document page revision ID this note was applied to.
        /// </summary>
        [Column(DbType = "bigint NOT NULL", UpdateCheck = UpdateCheck.Never)]
        [Category("Document Page Information")]
        public long RevisionID
        {
            get
            {
                return GetValue<long>("RevisionID");
            }

            set
            {
                SetValue("RevisionID", value);
            }
        }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        [System.ComponentModel.Browsable(false)]
        protected override Binary Timestamp
        {
            get
            {
                return GetTimestamp();
            }

            set
            {
                SetTimestamp(value);
            }
        }

        /// <summary>
        /// Gets the NoteType of this note object.
        /// </summary>
        [Category("Note Information")]
        public NoteTypeDataObject NoteType
        {
            get
            {
                if (_noteType == null)
                {
                    // The type is loaded on first use and cached until NoteTypeID changes. The
                    // properties below read from the type, so each of them triggers this load.
                    _noteType = OnBaseDataContext.GetItemByID<NoteTypeDataObject>(NoteTypeID);
                }

                return _noteType;
            }
        }

        /// <summary>
        /// Gets the bitmap ID for this note. (auto-joined with the NoteType)
        /// </summary>
        [Category("Note Information")]
        public long BitmapID
        {
            get
            {
                return NoteType.BitmapID;
            }
        }

        /// <summary>
        /// Gets the font ID for this note. (auto-joined with the NoteType)
        /// </summary>
        [Category("Note Information")]
        public long FontID
        {
            get
            {
                return NoteType.FontID;
            }
        }

        /// <summary>
        /// Gets a reference to the text Color value for this note. (auto-joined with the NoteType)
        /// </summary>
        [Category("Note Information")]
        public long Color
        {
            get
            {
                return NoteType.Color;
            }
        }

        /// <summary>
        /// Gets a reference to the icon ID for this note. (auto-joined with the NoteType)
        /// </summary>
        [Category("Note Information")]
        public long IconID
        {
            get
            {
                return NoteType.IconID;
            }
        }

        /// <summary>
        /// Gets bool for whether note should display on all pages.
        /// </summary>
        [Category("Note Information")]
        public bool DisplayOnAllPages
        {
            get
            {
                // This comes from the note type's flags. It is not stored on the note.
                return OnBaseUtility.IsFlagSet(NoteType.DisplayFlags, NoteTypeDisplayFlag.DisplayOnAllPages);
            }
        }

        /// <summary>
        /// Gets bool for whether note should display on all revisions.
        /// </summary>
        [Category("Note Information")]
        public bool DisplayOnAllRevisions
        {
            get
            {
                return OnBaseUtility.IsFlagSet(NoteType.DisplayFlags, NoteTypeDisplayFlag.DisplayOnAllRevisions);
            }
        }

        /// <summary>
        /// Gets whether the note is viewable.
        /// </summary>
        [Category("Note Information")]
        public bool IsViewable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Sets the Text on the note without causing the note to be renamed.
        /// </summary>
        /// <param name="text">The text to set.</param>
        [Category("Note Information")]
        public void SetTextSilently(string text)
        {
            // The text is stored without regenerating the title, even when it differs from the
            // current text.
            this.SetText(text, shouldUpdateAutoName: false);
        }

        private void SetTextWithRename(string text)
        {
            this.SetText(text, shouldUpdateAutoName: true);
        }

        private void SetText(string text, bool shouldUpdateAutoName)
        {
            // Null becomes empty, and over-long text is truncated: 300 characters keep their first
            // 250. The comparison below uses the decrypted current text and the culture-sensitive
            // string.Compare.
            int maxLength = TEXTMAXLEN;
            string valueToSet = text ?? string.Empty;

            if (valueToSet.Length > maxLength)
            {
                valueToSet = text.Substring(0, Convert.ToInt32(maxLength));

                valueToSet.TrimEnd();
            }

            var textWasChanged = false;

            // Check if the text will be changed.
            if (string.Compare(this.Text, valueToSet) != 0)
            {
                textWasChanged = true;
            }

            // Change the text, first so we generate the new AutoName off the 'new' note.
            this.EncryptedText = EncryptionManager.Instance.Encrypt(valueToSet);

            // Update the AutoName if required and the text changed.
            if (textWasChanged && shouldUpdateAutoName)
            {
                // This runs only when the text really changed and a rename was requested. A null
                // result leaves the existing title in place.
                string append = NoteTypeDataObject.GenerateAutoName(this);

                if (append != null)
                {
                    this.Title = append;
                }
            }
        }

        /// <summary>
        /// Create a new update event attached to this observer.
        /// </summary>
        /// <returns>A new update event attached to this observer.</returns>
        protected override UpdateEvent CreateNewEvent()
        {
            // The event carries the local DocumentID and the note's LocalID and RemoteID as
            // strings. A negative RevisionID means the constructor's default was never replaced.
            if (this.RevisionID < 0)
            {
                throw new InvalidOperationException("RevisionID was not set.");
            }

            return new UpdateEvent(
                UpdateEventType.AddedNewNoteToDocument,
                DocumentID,
                this.LocalID.ToString(),
                this.RemoteID.ToString());
        }

        /// <summary>
        /// Create a modified update event attached to this observer.
        /// </summary>
        /// <returns>A modified update event attached to this observer.</returns>
        protected override UpdateEvent CreateModifiedEvent()
        {
            if (this.RevisionID < 0)
            {
                throw new InvalidOperationException("RevisionID was not set.");
            }

            return new UpdateEvent(
                UpdateEventType.ModifiedNoteOnDocument,
                DocumentID,
                this.LocalID.ToString(),
                this.RemoteID.ToString());
        }

        /// <summary>
        /// Create a new delete event attached to this observer.
        /// </summary>
        /// <returns>A new delete event attached to this observer.</returns>
        protected override UpdateEvent CreateDeletedEvent()
        {
            if (this.RevisionID < 0)
            {
                throw new InvalidOperationException("RevisionID was not set.");
            }

            return new UpdateEvent(
                UpdateEventType.RemovedNoteFromDocument,
                DocumentID,
                this.LocalID.ToString(),
                this.RemoteID.ToString());
        }

        /// <summary>
        /// Resolve the remote ID of the note into the local.
        /// </summary>
        public void ResolveLocalID()
        {
            // A LocalID of 0 means the note is known only by its remote ID, so resolution runs
            // only then.
            if (this.LocalID == 0)
            {
                RemoteObjectResolver.ResolveLocalObject(this);
            }
        }

        /// <summary>
        /// Create a reference record for this object.
        /// </summary>
        /// <returns>Reference record for this object.</returns>
        public ReferenceRecord CreateReferenceRecord()
        {
            return ReferenceRecord.GenerateReferenceRecord(this);
        }

        /// <summary>
        /// IWithReferenceRecord.ReferenceRecordDisconnectedType
        /// </summary>
        public string RefernceRecordDisconnectedType
        {
            get
            {
                return this.DisconnectedType;
            }
        }

        /// <summary>
        /// Gets the notes for a document by leveraging the disconnected data layer.
        /// </summary>
        /// <param name="document">The document to look up notes for.</param>
        /// <returns>A collection of <see cref="NoteDataObject"/>s.</returns>
        public static IEnumerable<NoteDataObject> GetNotes(Document document)
        {
            // The revision filter runs in memory on the query results. DisplayOnAllRevisions comes
            // from each note's type, not from a Note column, and reading it loads that type for
            // every note.
            return QueryNotes(OnBaseDataContext.Current, document).Where(n => IncludeNoteForRevision(n.RevisionID, document.CurrentRevisionID, n.DisplayOnAllRevisions));
        }

        internal static bool IncludeNoteForRevision(long noteRevisionId, long currentRevisionId, bool shouldDisplayOnAllRevisions)
        {
            // Example: a note on revision 5 with the document at revision 7 is included only when
            // its type displays on all revisions. A note still at -1 never matches a real revision
            // this way.
            bool noteIsForDocumentRevision = (noteRevisionId == currentRevisionId);
            return shouldDisplayOnAllRevisions || noteIsForDocumentRevision;
        }

        /// <summary>
        /// Gets the value that will be used when inserting the symbol with AutoName.
        /// </summary>
        /// <param name="options">The <see cref="AutoNameUtility.AutoNameSymbolExpansionOptions"/>.</param>
        /// <returns>The value that will be used when inserting the symbol with AutoName.</returns>
        string IAutoNameable.GetAutoNameSymbolMember(AutoNameUtility.AutoNameSymbolExpansionOptions options)
        {
            // The token comes from the "token" group of AutoNameRegex. Unknown tokens return null.
            // "%%" yields a literal percent sign. "R" falls back to the login name when the real
            // name is empty. The dates use the current UI culture, so the same note can render
            // differently per culture.
            switch (options.Match.Groups["token"].Value)
            {
                case "#":
                    return LocalID.ToString();

                case "D2":
                    return DateTimeFormatUtility.ToString(CultureInfo.CurrentUICulture, CreationDateTime, DateTimeFormat.LocalDate);

                case "I2":
                    return DateTimeFormatUtility.ToString(CultureInfo.CurrentUICulture, CreationDateTime, DateTimeFormat.FullTime);

                case "N":
                    return NoteType.Name;

                case "R":
                    UserInfoDataObject activeUser = OnBaseDataContext.Current.CurrentUser;
                    if (string.IsNullOrEmpty(activeUser.RealName))
                    {
                        return activeUser.Name;
                    }

                    return activeUser.RealName;

                case "T":
                    return Text;

                case "U":
                    return OnBaseDataContext.Current.CurrentUser.Name;

                case "%":
                    return "%";
            }

            return null;
        }

        /// <summary>
        /// Gets the AutoName format string for this note.
        /// </summary>
        string IAutoNameable.AutoNameString
        {
            // The localized variant below returns this same unlocalized template.
            get { return NoteType.AutoNameString; }
        }

        /// <summary>
        /// Gets the AutoName format string for this note.
        /// </summary>
        string IAutoNameable.AutoNameStringLocalized
        {
            get { return NoteType.AutoNameString; }
        }

        /// <summary>
        /// Gets a <see cref="Regex"/> for what is valid and is not valid for the AutoName format string for this note.
        /// </summary>
        Regex IAutoNameable.AutoNameRegex
        {
            get { return AutoNameUtility.RegEx.NoteAutoName; }
        }
    }
}
