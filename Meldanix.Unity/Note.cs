/*
 * Models notes attached to documents, note types and page data, and batches note edits for one
 * document. A NoteModifier collects added, updated, stapled and removed notes in three lists,
 * sends them together through the note service in ApplyChanges, then replaces the document's Notes
 * with the returned list and refuses further edits. NoteProperties carries optional values that
 * FillNote copies onto a Note, both when a NoteType creates a note and when the modifier updates
 * one. The two NoteTypeList implementations answer counts, lookups and enumeration from the
 * application's global or per-user cache, fetching from the core service and filling the cache on
 * a miss.
 */
#pragma warning disable 1591

namespace Meldanix.Unity
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;

    using Meldanix.Unity.Extensions;

    /// <summary>
    /// A note keeps related objects as IDs and resolves them through Application.Core on each read,
    /// except the document and stapled document, which are kept in fields once loaded or set.
    /// </summary>
    public sealed class Note: UnityObject, IIndexedByID
    {
        /// <summary>
        /// Each member is a separate bit, so values combine with bitwise OR and are tested bit by
        /// bit.
        /// </summary>
        [Flags]
        public enum DisplayFlags
        {
            PrivacyNoView               = 0x00000040,
            PrivacyNoUpdate             = 0x00000080,
            PrivacyNoDelete             = 0x00000100,

            NormalCoordinates           = 0x00010000,
            ViewerCoordinates           = 0x00020000
        }

        private Document _document;

        private Document _stapledDocument;

        /// <summary>
        /// Looked up again on every read from CreatedByUserID; the note keeps no user object.
        /// </summary>
        public User CreatedBy { get { return Application.Core.GetUser(CreatedByUserID, true); } }

        public DateTime CreationDate { get; internal set; }

        public Document Document
        {
            get
            {
                // Loads lazily only when a positive DocumentID exists; with no cached document and
                // DocumentID 0 the getter returns null.
                if(_document == null && DocumentID > 0)
                {
                    _document = Application.Core.GetDocumentByID(DocumentID);
                }
                else if(_document != null && _document.ID != DocumentID)
                {
                    // A cached document whose ID differs from DocumentID can only arise when
                    // DocumentID was assigned directly after caching, so the read fails instead of
                    // returning the other document.
                    throw new InvalidOperationException(
                        "Document ID mismatch.");
                }

                return _document;
            }
            internal set
            {
                _document = value;
                // Keeps DocumentID in step with the cached document; assigning null resets the ID
                // to 0, so the getter will not try to reload.
                DocumentID = value?.ID ?? 0;
            }
        }

        public Revision DocumentRevision
        {
            // Reads the _document field rather than the Document property, so it returns null
            // until the document has been loaded or set, even when DocumentID is positive.
            get { return _document?.Revisions.Find(DocRevisionID); }
            internal set
            {
                // The revision must belong to this note's document, so Document has to be set
                // first; AddNote and CreateStaple assign them in that order.
                if(value != null && value.Document.ID != this.DocumentID)
                {
                    throw new InvalidOperationException(
                        "Document ID mismatch.");
                }
                DocRevisionID = value?.ID ?? 0;
            }
        }

        /// <summary>
        /// Stored on its own; DocumentRevision reads and writes DocRevisionID, not this property.
        /// </summary>
        [Obsolete("Replaced by the \"Note.DocumentRevision\" property")]
        [System.ComponentModel.EditorBrowsable(
            System.ComponentModel.EditorBrowsableState.Never)]
        public long DocumentRevisionID { get; internal set; }

        public DisplayFlags Flags { get; internal set; }

        /// <summary>
        /// Delegates to NoteType, which is itself resolved on each access.
        /// </summary>
        public Icon Icon
        {
            get { return NoteType.Icon; }
        }

        /// <summary>
        /// Found by NoteTypeID in the application's note type list, which may fetch from the core
        /// service on a cache miss.
        /// </summary>
        public NoteType NoteType { get { return Application.Core.NoteTypes.Find(NoteTypeID); } }

        /// <summary>
        /// Stored on its own; StapledDocumentStaple uses StapledDocumentStapleID instead.
        /// </summary>
        [Obsolete("Replaced by the \"Note.StapledDocumentStaple\" property")]
        [System.ComponentModel.EditorBrowsable(
            System.ComponentModel.EditorBrowsableState.Never)]
        public long OtherStapleID { get; internal set; }

        public long PageNumber { get; internal set; }

        public NotePosition Position
        {
            // Builds a new value from XPosition and YPosition on each read; changing the returned
            // copy does not change the note.
            get { return new NotePosition(XPosition, YPosition); }
            internal set
            {
                this.XPosition = value.X;
                this.YPosition = value.Y;
            }
        }

        public NoteSize Size
        {
            // NoteSize takes height before width, the same order as CreateNoteSize.
            get { return new NoteSize(this.Height, this.Width); }
            internal set
            {
                this.Height = value.Height;
                this.Width = value.Width;
            }
        }

        public Document StapledDocument
        {
            get
            {
                // Returns the field unless it is empty and a nonzero StapledDocID exists; only
                // that case loads the document, and the load also requests its notes so
                // StapledDocumentStaple can find the partner staple among them.
                if(!(_stapledDocument == null && StapledDocID != 0))
                {
                    return _stapledDocument;
                }
                _stapledDocument =
                    Application.Core.GetDocumentByID(StapledDocID,
                        DocumentRetrievalOptions.LoadNotes);
                return _stapledDocument;
            }
            internal set
            {
                _stapledDocument = value;
                // As with Document, the ID follows the assigned document and null sets it to 0.
                StapledDocID = value?.ID ?? 0;
            }
        }

        [Obsolete("Replaced by the \"Note.StapledDocument\" property")]
        [System.ComponentModel.EditorBrowsable(
            System.ComponentModel.EditorBrowsableState.Never)]
        public long StapledDocumentID { get; internal set; }

        public Note StapledDocumentStaple
        {
            // Null when there is no stapled document; otherwise the partner staple is found among
            // the stapled document's notes by StapledDocumentStapleID.
            get {  return StapledDocument?.Notes.Find(StapledDocumentStapleID); }
            internal set
            {
                // The partner staple must lie on the stapled document, so StapledDocument has to
                // be assigned before this property; CreateStaple follows that order.
                if(value != null && value.Document.ID != this.StapledDocID)
                {
                    throw new InvalidOperationException(
                        "Stapled Document ID mismatch.");
                }
                StapledDocumentStapleID = value?.ID ?? 0;
            }
        }

        public string Text { get; internal set; }

        public string Title { get; internal set; }

        /// <summary>
        /// Staples built by NoteModifier.CreateStaple get negative values, and NoteModifier.Update
        /// treats any value of 0 or less as a new note.
        /// </summary>
        public long ID { get; internal set; }

        internal long CreatedByUserID { get; set; }

        internal long DocRevisionID { get; set; }

        internal long DocumentID { get; set; }

        internal long Height { get; set; }

        internal long NoteTypeID { get; set; }

        internal long StapledDocID { get; set; }

        internal long StapledDocumentStapleID { get; set; }

        internal long Width { get; set; }

        internal long XPosition { get; set; }

        internal long YPosition { get; set; }

        internal Note(Application app) : base(app)
        {
        }

        /// <summary>
        /// The type is kept only by its ID; a null noteType throws NullReferenceException on the
        /// first line.
        /// </summary>
        internal Note(Application app, NoteType noteType, string text) : base(app)
        {
            NoteTypeID = noteType.ID;

            // An empty string is stored as null; FillNote also leaves null text in place when the
            // new text is empty.
            if(!String.IsNullOrEmpty(text))
            {
                Text = text;
            }
        }
    }

    /// <summary>
    /// The constructor is internal, so code outside the assembly only receives lists from the API.
    /// </summary>
    public sealed class NoteList: SearchableIndexedList<Note>
    {
        internal NoteList()
        {
        }
    }

    /// <summary>
    /// This class represents the note modifier for the Unity API.
    /// </summary>
    public sealed class NoteModifier: UnityObject, IUnityModifier
    {
        /// <summary>
        /// These two type IDs mark the front and back staple note types; CreateStaple fetches them
        /// from the global note types and IsStapleNoteType uses them to keep staples out of
        /// AddNote.
        /// </summary>
        private const long STAPLENOTETYPEID = 10;
        private const long BACKSTAPLENOTETYPEID = 11;

        /// <summary>
        /// The document whose Notes are replaced by ApplyChanges; it is also the target of AddNote
        /// and the owner that revisions are checked against.
        /// </summary>
        private readonly Document _document;
        /// <summary>
        /// Holds both added notes and existing notes passed to UpdateNote; the service receives
        /// them in this one list.
        /// </summary>
        private readonly NoteList _newNotes = new NoteList();
        /// <summary>
        /// Filled only by CreateStaple, two linked notes per call.
        /// </summary>
        private readonly NoteList _newStapleNotes = new NoteList();
        /// <summary>
        /// RemoveNote adds here without any further check.
        /// </summary>
        private readonly NoteList _removedNotes = new NoteList();

        /// <summary>
        /// Set by ApplyChanges; afterwards AddNote, CreateStaple, RemoveNote, UpdateNote and
        /// ApplyChanges throw ObjectDisposed, so a modifier is used once.
        /// </summary>
        private bool _isApplied;
        /// <summary>
        /// Starts at 0 and is decremented before each use, so the first staple pair gets IDs -1 and
        /// -2, the next pair -3 and -4, keeping them distinct and negative.
        /// </summary>
        private long _stapleIDCounter;

        internal NoteModifier(Application application, Document doc) : base(application)
        {
            _document = doc;
        }

        /// <summary>
        /// Adds an existing note to the document. Notes are added
        /// to the latest revision of the document when ApplyChanges()
        /// is called
        /// </summary>
        public void AddNote(Note note)
        {
            if(_isApplied)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            if(note == null)
            {
                throw ArgumentExceptions.ObjectNull("note");
            }

            // Staple notes only make sense as linked pairs, which CreateStaple builds.
            if(IsStapleNoteType(note))
            {
                throw ArgumentExceptions.Custom("note",
                    string.Format(
                        "Cannot add Staple Note Type (#{0}) directly. Use StapleNoteProperties if trying to staple two documents.",
                        note.NoteTypeID));
            }

            // Document first, because the DocumentRevision setter compares the revision's document
            // with DocumentID.
            note.Document = _document;
            note.DocumentRevision = _document.LatestRevision;
            _newNotes.Add(note);
        }

        /// <summary>
        /// Adds a note with specific revision 
        /// </summary>
        public void AddNote(Note note, Revision revision)
        {
            if(_isApplied)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            if(note == null)
            {
                throw ArgumentExceptions.ObjectNull("note");
            }

            if(IsStapleNoteType(note))
            {
                throw ArgumentExceptions.Custom("note",
                    string.Format(
                        "Cannot add Staple Note Type (#{0}) directly. Use StapleNoteProperties if trying to staple two documents.",
                        note.NoteTypeID));
            }

            if(revision == null)
            {
                throw ArgumentExceptions.ObjectNull("revision");
            }

            // Checked by ID against this document's revisions before the note is touched, so a
            // rejected call leaves the note unchanged.
            if(_document.Revisions.Find(revision.ID) == null)
            {
                throw new InvalidOperationException(
                    "Revision is not valid for this document.");
            }

            note.Document = _document;
            note.DocumentRevision = revision;
            _newNotes.Add(note);
        }
            
        /// <summary>
        /// Usually used when adding or updating a note
        /// </summary>
        /// <param name="x">X NotePosition</param>
        /// <param name="y">Y NotePosition</param>
        public NotePosition CreateNotePosition(long x, long y)
        {
            return new NotePosition(x, y);
        }

        /// <summary>
        /// Create a NoteProperties object
        /// </summary>
        public NoteProperties CreateNoteProperties()
        {
            return new NoteProperties();
        }

        /// <summary>
        /// Usually used when adding or updating a note
        /// </summary>
        /// <param name="height">Height of the note</param>
        /// <param name="width">Width of the note</param>
        public NoteSize CreateNoteSize(long height, long width)
        {
            return new NoteSize(height, width);
        }

        /// <summary>
        /// Adds a staple note
        /// </summary>
        public void CreateStaple(StapleProperties properties)
        {
            if(_isApplied)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            if(properties == null)
            {
                throw ArgumentExceptions.ObjectNull("properties");
            }

            if(properties.StapledDocument == null)
            {
                throw ArgumentExceptions.ObjectNull("properties",
                    "StapledDocument");
            }

            // Both staple types come from the global note type list, not the per-user one.
            NoteType frontStapleType =
                this.Application.Core.GlobalNoteTypes.Find(STAPLENOTETYPEID);

            NoteType backStapleType =
                this.Application.Core.GlobalNoteTypes.Find(BACKSTAPLENOTETYPEID);

            NoteProperties frontNoteProps = CreateNoteProperties();
            frontNoteProps.PageNumber = properties.StapledDocumentPageNumber;
            frontNoteProps.Position = properties.StapledDocumentPosition;

            // CreateNote applies PageNumber and Position through FillNote; Text stays null because
            // these properties carry none.
            Note frontStaple = frontStapleType.CreateNote(frontNoteProps);
            // Pre-decrement gives each staple its own negative ID before the two notes reference
            // each other.
            frontStaple.ID = --_stapleIDCounter;
            // The front staple sits on the stapled document at the stapled page and position; the
            // back staple sits on properties.Document.
            frontStaple.Document = properties.StapledDocument;

            NoteProperties backNoteProps = CreateNoteProperties();
            backNoteProps.PageNumber = properties.DocumentPageNumber;
            backNoteProps.Position = properties.DocumentPosition;

            Note backStaple = backStapleType.CreateNote(backNoteProps);
            backStaple.ID = --_stapleIDCounter;
            backStaple.Document = properties.Document;

            // Each staple's Document was set above before its revision, and its StapledDocument is
            // set before its partner, because both setters check IDs against those values.
            frontStaple.DocumentRevision =
                properties.StapledDocument.LatestRevision;
            // The front staple points to properties.Document and to the back staple, and the back
            // staple mirrors this, so either end reaches the other.
            frontStaple.StapledDocument = properties.Document;
            frontStaple.StapledDocumentStaple = backStaple;

            // The back staple uses the revision chosen in CreateStapleProperties, while the front
            // staple always takes the stapled document's latest revision.
            backStaple.DocumentRevision = properties.DocumentRevision;
            backStaple.StapledDocument = properties.StapledDocument;
            backStaple.StapledDocumentStaple = frontStaple;

            _newStapleNotes.Add(frontStaple);
            _newStapleNotes.Add(backStaple);
        }

        /// <summary>
        /// Creates staple properties
        /// </summary>
        /// <returns>Staple properties</returns>
        public StapleProperties CreateStapleProperties()
        {
            // Defaults to the latest revision of this modifier's document.
            return new StapleProperties(this._document.LatestRevision);
        }

        /// <summary>
        /// Creates staple properties
        /// </summary>
        /// <param name="revision">Revision</param>
        /// <returns>Staple properties</returns>
        public StapleProperties CreateStapleProperties(Revision revision)
        {
            if(revision == null)
            {
                throw ArgumentExceptions.ObjectNull("revision");
            }

            // Same ownership check as AddNote with a revision.
            if(_document.Revisions.Find(revision.ID) == null)
            {
                throw new InvalidOperationException(
                     "Revision is not valid for this document.");
            }

            return new StapleProperties(revision);                        
        }

        /// <summary>
        /// Marks the note for removal. Cannot be undone.
        /// </summary>
        public void RemoveNote(Note note)
        {
            if(_isApplied)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            if(note == null)
            {
                throw ArgumentExceptions.ObjectNull("note");
            }

            // Only queued; unlike UpdateNote, nothing on the note changes before ApplyChanges.
            _removedNotes.Add(note);
        }

        /// <summary>
        /// Updates the text of the existing Note object. 
        /// </summary>
        public void UpdateNote(Note note, string text)
        {
            if(_isApplied)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            if(note == null)
            {
                throw ArgumentExceptions.ObjectNull("note");
            }

            // An empty string is accepted; FillNote then replaces the text only when the note
            // already has some.
            if(text == null)
            {
                throw ArgumentExceptions.ObjectNull("text");
            }

            // Only Text is set, so size, position and page number stay as they are.
            NoteProperties properties = new NoteProperties { Text = text };
            Update(note, properties);
        }

        /// <summary>
        /// Updates the properties of the existing Note object.
        /// </summary>
        public void UpdateNote(Note note, NoteProperties noteProperties)
        {
            if(_isApplied)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            if(note == null)
            {
                throw ArgumentExceptions.ObjectNull("note");
            }

            if(noteProperties == null)
            {
                throw ArgumentExceptions.ObjectNull("noteProperties");
            }
            Update(note, noteProperties);
        }

        /// <summary>
        /// Changes the size and position of the existing Note object.
        /// </summary>
        public void UpdateNote(Note note, NoteSize noteSize, NotePosition notePosition)
        {
            if(_isApplied)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            if(note == null)
            {
                throw ArgumentExceptions.ObjectNull("note");
            }

            // Both values are always set, so size and position are both overwritten; Text and
            // PageNumber stay null and leave the note's values alone.
            NoteProperties properties = new NoteProperties
            {
                Size = noteSize,
                Position = notePosition
            };

            Update(note, properties);
        }

        /// <summary>
        /// Applies any changes that have been made by the modifier to the documents
        /// Associated with it. 
        /// </summary>
        public void ApplyChanges()
        {
            if(_isApplied)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            // One service call carries the document ID and all three lists; the returned list
            // becomes the document's notes below.
            NoteList updatedNotes = this.Application.CoreContext.NoteServiceAccess.ChangeNotes(_document.ID, 
                _newNotes, _newStapleNotes, _removedNotes);

            // Staples also change the notes of the stapled documents, so each of those documents
            // has its cached notes invalidated.
            foreach(Note note in _newStapleNotes)
            {
                note.StapledDocument.InvalidateNotes();
            }

            // Returned notes are bound to this document instance, which also sets their
            // DocumentID.
            foreach(Note updatedNote in updatedNotes)
            {
                updatedNote.Document = _document;
            }

            _document.Notes = updatedNotes;

            // Marked only after the service call and the updates succeed; if ChangeNotes throws,
            // the modifier stays usable.
            ChangesApplied();            
        }
        
        private void ChangesApplied()
        {               
            _isApplied = true;
        }

        private void Update(Note note, NoteProperties noteProperties)
        {
            if(_isApplied)
            {
                throw Exceptions.ObjectDisposed(this);
            }

            // Rejects unsaved notes, including the negative-ID staples from CreateStaple.
            if(note.ID <= 0)
            {
                throw ArgumentExceptions.Custom("note",
                    "Cannot update a new note.");
            }

            // Compared with ==, so a note updated twice appears only once in _newNotes.
            bool found = false;
            foreach(Note newNote in _newNotes)
            {
                if(note == newNote)
                {
                    found = true;
                }
            }

            if(!found)
            {
                _newNotes.Add(note);
            }

            // Values are written to the note object now, before ApplyChanges sends it.
            noteProperties.FillNote(note);
        }

        /// <summary>
        /// Compares the note's type ID with the two staple type IDs.
        /// </summary>
        private bool IsStapleNoteType(Note note)
        {
            if(note.NoteTypeID == STAPLENOTETYPEID || note.NoteTypeID == BACKSTAPLENOTETYPEID)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// A null member means keep the note's current value; FillNote copies only the members that are
    /// set.
    /// </summary>
    public sealed class NoteProperties
    {
        public long? PageNumber { get; set; }

        public NotePosition? Position { get; set; }

        public NoteSize? Size { get; set; }

        public string Text { get; set; }

        internal NoteProperties()
        {
        }

        /// <summary>
        /// Example: a note with null text and Text "" keeps null; a note with text "a" and Text ""
        /// becomes empty; Text "b" replaces either.
        /// </summary>
        internal void FillNote(Note note)
        {
            // Text is replaced whenever it is set; an empty string does not replace null text.
            if(Text != null && (note.Text != null || Text.Length > 0))
            {
                note.Text = Text;
            }
            if(Size != null)
            {
                note.Size = (NoteSize) Size;
            }
            if(Position != null)
            {
                note.Position = (NotePosition) Position;
            }
            if(PageNumber != null)
            {
                note.PageNumber = (long) PageNumber;
            }
        }
    }

    /// <summary>
    /// Supplies a note's icon and display settings; ID and Name make it findable through the
    /// NoteTypeList lookups.
    /// </summary>
    public sealed class NoteType: UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        internal string DefaultText { get; set; }

        public NoteTypeDisplaySettings DisplaySettings
        {
            get
            {
                // Converted once from DisplayFlags and kept in a nullable field; the internal
                // setter can replace the kept value directly.
                if(_displaySettings == null)
                {
                    _displaySettings = ConvertInternalDisplaySettings(
                        (InternalNoteTypeDisplaySettings) DisplayFlags);
                }
                return (NoteTypeDisplaySettings) _displaySettings;
            }
            internal set { _displaySettings = value; }
        }

        public NoteFlavor Flavor { get; internal set; }

        public Icon Icon
        {
           // Built from IconID and IconBitmapID on first read, then reused.
           get { return _icon ?? (_icon = new Icon(Application,
                                   this.IconID,
                                   this.IconBitmapID)); }
           internal set { _icon = value; }
        }

        public NotePrivilege Privileges { get; internal set; }

        /// <summary>
        /// ID of the note type
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// Name of the note type
        /// </summary>
        public string Name { get; internal set; }

        internal long DisplayFlags { get; set; }

        internal long IconBitmapID { get; set; }

        internal long IconID { get; set; }

        internal NoteType(Application app)
            : base(app)
        {
        }

        private NoteTypeDisplaySettings? _displaySettings;

        private Icon _icon;

        public bool CanI(NotePrivilege notePrivilege)
        {
            // True when the bit for notePrivilege is set in Privileges.
            return Utility.IsFlagSet((ulong) Privileges, notePrivilege);
        }

        public Note CreateNote(string text)
        {
            // Null or empty text leaves the new note's text null.
            return new Note(Application, this, text);
        }

        public Note CreateNote(NoteProperties noteProperties)
        {
            if(noteProperties == null)
            {
                throw ArgumentExceptions.ObjectNull("noteProperties");
            }

            // The constructor sets Text from the properties, then FillNote copies the rest;
            // FillNote sees the same string and assigns it again.
            Note note = new Note(Application, this, noteProperties.Text);
            noteProperties.FillNote(note);

            return note;
        }

        private static NoteTypeDisplaySettings ConvertInternalDisplaySettings(
            InternalNoteTypeDisplaySettings internalDisplaySettings)
        {
            // Only the AllRevisions bit has a public counterpart; any other bit in DisplayFlags is
            // dropped.
            NoteTypeDisplaySettings settings = NoteTypeDisplaySettings.None;

            if (Utility.IsFlagSet(
                    internalDisplaySettings, InternalNoteTypeDisplaySettings.AllRevisions))
            {
                settings |= NoteTypeDisplaySettings.RepeatOnAllRevisions;
            }

            return settings;
        }
    }


    /// <summary>
    /// Application links the derived implementations to the cache and core service; the
    /// parameterless constructor leaves it null.
    /// </summary>
    public class NoteTypeList: SearchableIndexedList<NoteType>
    {
        internal Application Application;

        internal NoteTypeList()
        {
        }

        internal NoteTypeList(Application application)
        {
            Application = application;
        }
    }

    /// <summary>
    /// Serves the global note types: each member consults the application's global cache first and
    /// fetches from the core service when it has nothing.
    /// </summary>
    internal class GlobalNoteTypeListImplementation: NoteTypeList, IEnumerable
    {
        internal GlobalNoteTypeListImplementation(Application app)
            : base(app)
        {
        }

        /// <summary>
        /// Count and the indexer each go through getGlobalNoteTypes, so either may trigger a fetch.
        /// </summary>
        public override int Count { get { return getGlobalNoteTypes().Count; } }

        public override NoteType this[int index] { get { return getGlobalNoteTypes()[index]; } }

        public override bool Contains(NoteType item)
        {
            if(item == null)
            {
                return false;
            }

            NoteType globalItem;
            // A cached item with the same ID decides the answer by default equality; only on a
            // cache miss is the whole list searched.
            if(Application.TryGetGlobalItem(item.ID, out globalItem))
            {
                return EqualityComparer<NoteType>.Default.Equals(item, globalItem);
            }

            return getGlobalNoteTypes().Contains(item);
        }

        public override void CopyTo(NoteType[] array, int arrayIndex)
        {
            if(array == null)
            {
                throw new ArgumentNullException("array");
            }
            // Example: for an array of length 5, arrayIndex 5 passes this check; whether the items
            // fit is left to the list's own CopyTo.
            if(arrayIndex < 0 || arrayIndex > array.Length)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            getGlobalNoteTypes().CopyTo(array, arrayIndex);
        }

        public override NoteType Find(long id)
        {
            // Zero and negative IDs return null without any lookup.
            if(id <= 0)
            {
                return null;
            }

            NoteType item;
            if(!Application.TryGetGlobalItem(id, out item))
            {
                NoteTypeList reducedList;
                // Requests one ID; the reduced list, when it has entries, is preferred over the
                // full result.
                var allItems = Application.CoreContext.CoreServiceAccess.GetNoteTypesByIdsOrNames(new List<long> {id}, null, out reducedList);
                item =
                    reducedList != null && reducedList.Count > 0
                        ? reducedList.Find(id)
                        : allItems != null ? allItems.Find(id) : null;

                // Both results go to the cache, the reduced one with the extra true argument; a
                // missing ID passes null.
                Application.AddItemToCache<NoteType>(allItems != null ? allItems.Find(id) : null);
                Application.AddItemToCache<NoteType>(reducedList != null ? reducedList.Find(id) : null, true);
            }

            return item;
        }

        public override NoteType Find(string name)
        {
            // Null or empty names return null without any lookup.
            if(String.IsNullOrEmpty(name))
            {
                return null;
            }

            NoteType item;
            if(!Application.TryGetGlobalItem(name, out item))
            {
                NoteTypeList reducedList;
                var allItems = Application.CoreContext.CoreServiceAccess.GetNoteTypesByIdsOrNames(null, new List<string> {name}, out reducedList);
                item =
                    reducedList != null && reducedList.Count > 0
                        ? reducedList.Find(name)
                        : allItems != null ? allItems.Find(name) : null;

                Application.AddItemToCache<NoteType>(allItems != null ? allItems.Find(name) : null);
                Application.AddItemToCache<NoteType>(reducedList != null ? reducedList.Find(name) : null, true);
            }

            return item;
        }

        public override IEnumerator<NoteType> GetEnumerator()
        {
            return ((IEnumerable<NoteType>) getGlobalNoteTypes()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IList<NoteType> getGlobalNoteTypes()
        {
            IList<NoteType> items;
            NoteTypeList reducedList = null;

            // A cached global list is returned as is; otherwise both lists are fetched and stored
            // in the cache.
            if(Application.TryGetGlobalList(out items))
            {
                return items;
            }

            items = Application.CoreContext.CoreServiceAccess.GetNoteTypes(out reducedList);
            this.Application.AddListsToCache(items, reducedList);

            return reducedList;
        }
    }

    /// <summary>
    /// Same shape as the global implementation, but keyed on the per-user cache through
    /// TryGetUserItem and TryGetUserList.
    /// </summary>
    internal class NoteTypeListImplementation: NoteTypeList, IEnumerable
    {
        internal NoteTypeListImplementation(Application app)
            : base(app)
        {
        }

        public override int Count
        {
            get { return getNoteTypes().Count; }
        }

        public override NoteType this[int index]
        {
            get { return getNoteTypes()[index]; }
        }

        public override bool Contains(NoteType item)
        {
            if(item == null)
            {
                return false;
            }

            NoteType userItem;

            if(Application.TryGetUserItem(item.ID, out userItem))
            {
                return EqualityComparer<NoteType>.Default.Equals(item, userItem);
            }

            return getNoteTypes().Contains(item);
        }

        public override void CopyTo(NoteType[] array, int arrayIndex)
        {
            if(array == null)
            {
                throw new ArgumentNullException("array");
            }

            if(arrayIndex < 0 || arrayIndex > array.Length)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            getNoteTypes().CopyTo(array, arrayIndex);
        }

        public override NoteType Find(long id)
        {
            if(id <= 0)
            {
                return null;
            }

            NoteType item = null;
            NoteTypeList loadedItems = null;

            if(!Application.TryGetUserItem(id, out item))
            {
                // Unlike the global Find, the returned item comes from the main result;
                // loadedItems only feeds the cache with the true flag.
                item = Application.CoreContext.CoreServiceAccess.GetNoteTypesByIdsOrNames(new List<long> {id}, null, out loadedItems)?.Find(id);
                Application.AddItemToCache<NoteType>(item);
                Application.AddItemToCache<NoteType>(loadedItems != null ? loadedItems.Find(id) : null, true);
            }

            return item;
        }

        public override NoteType Find(string name)
        {
            if(String.IsNullOrEmpty(name))
            {
                return null;
            }

            NoteType item = null;
            NoteTypeList loadedItems = null;

            if(!Application.TryGetUserItem(name, out item))
            {
                item = Application.CoreContext.CoreServiceAccess.GetNoteTypesByIdsOrNames(null, new List<string> {name}, out loadedItems)?.Find(name);
                Application.AddItemToCache<NoteType>(item);
                Application.AddItemToCache<NoteType>(loadedItems != null ? loadedItems.Find(name) : null, true);
            }

            return item;
        }

        public override IEnumerator<NoteType> GetEnumerator()
        {
            return ((IEnumerable<NoteType>) getNoteTypes()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private IList<NoteType> getNoteTypes()
        {
            IList<NoteType> items;
            NoteTypeList loadedItems;

            if(Application.TryGetUserList(out items))
            {
                return items;
            }

            // Fetches and caches both lists, returning the main one.
            items = Application.CoreContext.CoreServiceAccess.GetNoteTypes(out loadedItems);
            this.Application.AddListsToCache(items, loadedItems);

            return items;
        }
    }

    /// <summary>
    /// The representation of a page in a document.
    /// </summary>
    public sealed class PageData: IDisposable
    {
        /// <summary>
        /// The raw data that makes up the page.
        /// </summary>
        public Stream Stream { get; }

        /// <summary>
        /// The extension of the page data. Useful for image conversion purposes.
        /// </summary>
        public string Extension { get; }

        /// <summary>
        /// Guards Dispose so the stream is disposed at most once.
        /// </summary>
        private bool IsDisposed { get; set; }

        internal PageData(Stream stream, string extension)
        {
            this.Stream = stream;
            // A null extension becomes an empty string, so Extension is never null.
            this.Extension = extension ?? string.Empty;
        }

        private void Dispose(bool disposing)
        {
            if(this.IsDisposed)
            {
                return;
            }

            // The page owns its stream; disposing the page disposes it.
            this.Stream.Dispose();
            this.IsDisposed = true;
        }

        /// <summary>
        /// Release any managed or unmanaged resources found in this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Iteratable list that contains PageData.
    /// </summary>
    public sealed class PageDataList: IndexedList<PageData>, IDisposable
    {
        /// <summary>
        /// Set after the first Dispose, so later calls return at once and the pages are not
        /// disposed again through this list.
        /// </summary>
        private bool IsDisposed { get; set; }

        internal PageDataList()
        {
        }

        private void Dispose(bool disposing)
        {
            if(this.IsDisposed)
            {
                return;
            }

            foreach(PageData data in this)
            {
                // Null entries are skipped.
                data?.Dispose();
            }

            this.IsDisposed = true;
        }

        /// <summary>
        /// Release any managed or unmanaged resources found in this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

#pragma warning restore 1591
