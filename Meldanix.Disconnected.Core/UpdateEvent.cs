/*
 * Records one change made to a document as a LINQ to SQL row. Each row holds an event type, a
 * document ID, a signature instance, a visibility flag, and old and new text values that are
 * stored encrypted and decrypted on every read. Each mapped setter raises PropertyChanging before
 * it stores the value and PropertyChanged after, so a change-tracking context sees the edit. A
 * static constructor compiles two queries once: one lists the events for a document's LocalID, and
 * one tests whether any exist. HasDocumentBeenModifiedOffline runs the second query against the
 * current data context, and ToString turns the event type into a localized message or a formatted
 * fallback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;

using Meldanix.Common;
using Meldanix.Localization;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Data.Obsolete;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// The index on DocumentId serves the per-document filters in the two compiled queries below.
    /// </summary>
    [Table]
    [Index(new string[] {"DocumentId"})]
    public sealed class UpdateEvent : IEquatable<UpdateEvent>, INotifyPropertyChanged, INotifyPropertyChanging, ICloneable
    {
        #region Fields
        private long _fieldApplicationID;
        private Int32 _id;
        private long _signatureInstanceID;
        private UpdateEventType _type;
        private long _documentId;

        // Compiled in the static constructor, this query matches events whose DocumentId equals
        // the document's LocalID. Because it is compiled, it can be reused with any context
        // without translating the expression again.
        internal static Func<OnBaseDataContext, DocumentDataObject, IEnumerable<UpdateEvent>> QueryUpdateEventsForDocument;
        // Compiled existence test used by HasDocumentBeenModifiedOffline; it produces a bool from
        // Any() instead of loading rows.
        private static Func<OnBaseDataContext, long, bool> QueryUpdateEventsForDocumentAny;
        private bool _visible = true;
        #endregion


        /// <summary>
        /// Creates a new UpdateEvent instance.  This constructor is here for Linq2Sql support only;
        /// client code should not call it directly.
        /// </summary>
        public UpdateEvent()
        {
            // do nothing
        }

        /// <summary>
        /// Creates a new UpdateEvent instance using the specified type, docId, and values.
        /// </summary>
        /// <param name="type">UpdateEvent type</param>
        /// <param name="docId">ID of document.</param>
        /// <param name="newValue">new value. May be null if the event types does not require one.</param>
        /// <param name="oldValue">old value. May be null if the event types does not require one.</param>
        public UpdateEvent(UpdateEventType type, long docId, string newValue = null, string oldValue = null)
        {
            // Assigning through the properties rather than the fields raises change notifications
            // and stores NewValue and OldValue in encrypted form.
            EventType = type;
            DocumentId = docId;
            NewValue = newValue;
            OldValue = oldValue;
        }

        #region Columns
        [Column]
        [Category("Update Event")]
        public long FieldApplicationID
        {
            get
            {
                return this._fieldApplicationID;
            }
            set
            {
                FirePropertyChanging("FieldApplicationID");
                this._fieldApplicationID = value;
                FirePropertyChanged("FieldApplicationID");
            }
        }

        // The database generates Id as an identity, and AutoSync.OnInsert makes LINQ to SQL copy
        // that value back into this object after the insert. Until then, Id holds whatever was
        // assigned, which is 0 by default.
        [Column(DbType = "Int NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
        [Category("Update Event")]
        public Int32 Id
        {
            get
            {
                return this._id;
            }
            set
            {
                FirePropertyChanging("Id");
                this._id = value;
                FirePropertyChanged("Id");
            }
        }

        [Column(UpdateCheck = UpdateCheck.Never)]
        [Category("Update Event")]
        public UpdateEventType EventType
        {
            get
            {
                return this._type;
            }
            set
            {
                FirePropertyChanging("Type");
                this._type = value;
                FirePropertyChanged("Type");
            }
        }

        // Holds the ciphertext that is actually written to the NewValue column; setting it
        // directly bypasses the notifications that NewValue raises.
        [Column(Name = "NewValue", DbType = "NVarChar(512)", CanBeNull = true, UpdateCheck = UpdateCheck.Never)]
        [Category("Update Event")]
        [Browsable(true), ReadOnly(true)]
        public string EncryptedNewValue { get; set; }

        // Not mapped to a column; each read decrypts EncryptedNewValue again and each write
        // encrypts before storing, so no field holds the plain text.
        [Category("Update Event")]
        [Browsable(true)]
        public string NewValue
        {
            get
            {
                return EncryptionManager.Instance.Decrypt(EncryptedNewValue);
            }
            set
            {
                FirePropertyChanging("NewValue");
                EncryptedNewValue = EncryptionManager.Instance.Encrypt(value);
                FirePropertyChanged("NewValue");
            }
        }

        // Ciphertext for the OldValue column, paired with OldValue in the same way that
        // EncryptedNewValue is paired with NewValue.
        [Column(Name = "OldValue", DbType = "NVarChar(512)", CanBeNull = true, UpdateCheck = UpdateCheck.Never)]
        [Category("Update Event")]
        [Browsable(true), ReadOnly(true)]
        public string EncryptedOldValue { get; set; }

        [Category("Update Event")]
        [Browsable(true)]
        public string OldValue
        {
            get
            {
                return EncryptionManager.Instance.Decrypt(EncryptedOldValue);
            }
            set
            {
                FirePropertyChanging("OldValue");
                EncryptedOldValue = EncryptionManager.Instance.Encrypt(value);
                FirePropertyChanged("OldValue");
            }
        }

        // Links the event to a document by its local ID; the Document property and both compiled
        // queries key on this value.
        [Column(UpdateCheck = UpdateCheck.Never)]
        [Category("Update Event")]
        public long DocumentId
        {
            get
            {
                return this._documentId;
            }
            set
            {
                FirePropertyChanging("DocumentId");
                this._documentId = value;
                FirePropertyChanged("DocumentId");
            }
        }

        [Column(UpdateCheck = UpdateCheck.Never)]
        [Category("Update Event")]
        public long SignatureInstanceID
        {
            get { return this._signatureInstanceID; }
            set
            {
                FirePropertyChanging("SignatureInstanceID");
                this._signatureInstanceID = value;
                FirePropertyChanged("SignatureInstanceID");
            }
        }

        // A non-nullable column that defaults to 1 in the database; the field initializer gives
        // objects built in code the same true default.
        [Column(DbType = "bit NOT NULL default '1'")]
        [Category("Update Event")]
        public bool Visible 
        {
            get
            {
                return _visible;
            }
            set
            {
                FirePropertyChanging("Visible");
                _visible = value;
                FirePropertyChanged("Visible");
            }
        }
        #endregion

        #region "Additions"

        /// <summary>Used by IEquatable</summary>
        public bool Equals( UpdateEvent other )
        {
            // Compares the type, document, signature instance and decrypted values, and ignores
            // Id, FieldApplicationID and Visible, so a saved copy and an unsaved copy of the same
            // change compare equal. string.Compare uses the current culture, treats two nulls as
            // equal, and treats null against any text as unequal.
            return (this.EventType == other.EventType)
                && (this.DocumentId == other.DocumentId)
                && (this.SignatureInstanceID == other.SignatureInstanceID)
                && (string.Compare( this.NewValue, other.NewValue ) == 0)
                && (string.Compare( this.OldValue, other.OldValue ) == 0);
        }

        /// <summary>Override of Object.Equals</summary>
        public override bool Equals( object obj )
        {
            return CompareUtils.CompareEquals(this, obj);
        }

        /// <summary>Override of GetHashCode() based on the Id</summary>
        /// <returns>Hash code of the update event</returns>
        public override int GetHashCode()
        {
            // The hash comes from Id alone, the identity value assigned by the database.
            return CompareUtils.GetHashCode( this.Id );
        }
        #endregion

        #region Events

        /// <summary>
        /// Used to notify of a property change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Used to notify that the property is about to change.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        // Raises the event only when at least one handler is attached; each mapped setter calls
        // this after storing the new value.
        private void FirePropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        // Each setter calls this before storing, so listeners such as a LINQ to SQL change tracker
        // can capture the old state first.
        private void FirePropertyChanging(string property)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(property));
            }
        }
        #endregion

        // MemberwiseClone makes a shallow copy, so Id, Timestamp and the encrypted strings are
        // copied. The event backing fields are copied too, which means the clone notifies the same
        // subscribers as the original.
        public object Clone()
        {
            return MemberwiseClone( );
        }

        public override string ToString()
        {
            String retString = String.Empty;
            // Each known event type maps to a localized resource string; only AddedDocumentPage
            // passes an argument, which is the decrypted NewValue.
            switch ( this.EventType )
            {
                case UpdateEventType.DocumentCreated:
                    retString = Meldanix.Localization.Strings.GetString( "STR_UC_FAPPUPDEVT_DOCUMENTCREATED" );
                    break;
                case UpdateEventType.AddedDocumentPage:
                    retString = Meldanix.Localization.Strings.GetString( "STR_UC_FAPPUPDEVT_ADDEDDOCUMENTPAGE", this.NewValue );
                    break;
                case UpdateEventType.AddedNewNoteToDocument:
                    retString = Meldanix.Localization.Strings.GetString( "STR_UC_FAPPUPDEVT_ADDEDNEWNOTETODOCUMENT" );
                    break;
                case UpdateEventType.AppliedKeywordsOnDocument:
                    retString = Meldanix.Localization.Strings.GetString( "STR_UC_FAPPUPDEVT_APPLIEDKEYWORDSONDOCUMENT" );
                    break;
                case UpdateEventType.ModifiedDocumentPage:
                    retString = Meldanix.Localization.Strings.GetString( "STR_UC_FAPPUPDEVT_MODIFIEDDOCUMENTPAGE" );
                    break;
                case UpdateEventType.ModifiedNoteOnDocument:
                    retString = Meldanix.Localization.Strings.GetString( "STR_UC_FAPPUPDEVT_MODIFIEDNOTEONDOCUMENT" );
                    break;
                case UpdateEventType.RemovedNoteFromDocument:
                    retString = Meldanix.Localization.Strings.GetString( "STR_UC_FAPPUPDEVT_REMOVEDNOTEFROMDOCUMENT" );
                    break;
                case UpdateEventType.AddDocumentToFolio:
                    retString = Meldanix.Localization.Strings.GetString( "STR_UC_FAPPUPDEVT_ADDDOCUMENTTOFOLIO" );
                    break;
                case UpdateEventType.RemoveDocumentFromFolio:
                    retString = Meldanix.Localization.Strings.GetString( "STR_UC_FAPPUPDEVT_REMOVEDOCUMENTFROMFOLIO" );
                    break;
                case UpdateEventType.Signed:
                    retString = Meldanix.Localization.Strings.GetString( "STR_RC_FAPPUPDEVT_SIGNED" );
                    break;
                case UpdateEventType.Printed:
                    retString = Meldanix.Localization.Strings.GetString( "STR_RC_FAPPUPDEVT_PRINTED" );
                    break;
                default:
                    // Fallback for any other type: Id is right-aligned in 3 characters and
                    // DocumentId in 6, followed by the enum member name and the old and new
                    // values. For example, Id 7, DocumentId 42, old value a and new value b give
                    // two spaces, 7, five spaces, 42, then the name and ['a' => 'b'].
                    retString = String.Format( "{0,3} {1,6} - {2} - ['{3}' => '{4}']", this.Id, this.DocumentId, Enum.GetName( typeof( UpdateEventType ), this.EventType ), OldValue, NewValue );
                    break;
            }
            return retString;
        }

        /// <summary>
        /// Retrieves the document that is associated with this update event
        /// </summary>
        public Document Document
        {
            // Looks the document up through Document.FromID on every access; the result is not
            // cached here.
            get
            {
                return Document.FromID( this.DocumentId );
            }
        }

        // Returns true when OnBaseDataContext.Current holds at least one UpdateEvent row with this
        // DocumentId, that is, when any change has been recorded for the document.
        internal static bool HasDocumentBeenModifiedOffline( long documentID )
        {
            return QueryUpdateEventsForDocumentAny( OnBaseDataContext.Current, documentID );
        }

        // Maps a SQL rowversion. IsVersion makes LINQ to SQL check it on update and delete to
        // detect concurrent edits, and AutoSync.Always reloads it after each insert or update.
        [Column(AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        [Browsable(false)]
        private Binary Timestamp { get; set; }

        // Runs once before the type is first used, so both compiled-query fields are set before
        // HasDocumentBeenModifiedOffline or any other code reads them.
        static UpdateEvent()
        {
            QueryUpdateEventsForDocument = CompiledQuery.Compile<OnBaseDataContext, DocumentDataObject, IEnumerable<UpdateEvent>>(
                ( context, document ) => context.UpdateEvents.Where( ue => ue.DocumentId == document.LocalID ) );

            QueryUpdateEventsForDocumentAny = CompiledQuery.Compile<OnBaseDataContext, long, bool>(
                ( context, documentID ) => context.UpdateEvents.Where( ue => ue.DocumentId == documentID ).Any() );
        }
    }
}
