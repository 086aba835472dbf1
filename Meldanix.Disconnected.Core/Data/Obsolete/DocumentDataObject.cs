/*
 * Maps one document row of the local disconnected store through LINQ to SQL attributes, with
 * paired properties that keep the creator names, creator email address and document name encrypted
 * in their columns while exposing decrypted text. Page, cross-reference and keyword lookups all
 * run against OnBaseDataContext.Current, using queries compiled once in the static constructor.
 * Applying keywords deletes every existing keyword row for the document and commits that, then
 * inserts new rows per keyword record and commits again, and may finally regenerate and save the
 * document name. LocalID is the store's own identity key, RemoteID the remote one, and several
 * interface members alias LocalID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Common.Core;
using Meldanix.Common;
using Meldanix.Common.Core.Data;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;

namespace Meldanix.Disconnected.Core.Data.Obsolete
{
    /// <summary>
    /// The index attributes name RemoteID and DocumentTypeID, the two columns the keyword-type and
    /// remote lookups filter on besides LocalID.
    /// </summary>
    [Table(Name = "Document")]
    [Index("RemoteID")]
    [Index("DocumentTypeID")]
    [DisplayName("Document")]
    [TypeConverter(typeof(DocumentConverter))]
    public sealed class DocumentDataObject : GenericDisconnectedObject<DocumentDataObject>, IWithDocumentID, IWithRemoteID, IWithLocalID, Common.Core.Data.IDocumentDataObject, Common.Core.Data.ICoreDataObject
    {
        /// <summary>
        /// The plain limits are checked by the decrypting setters before encryption; each ENCRYPTED
        /// counterpart is the limit handed to SetStringValue for the stored ciphertext.
        /// </summary>
        internal const int NAMEMAXLEN = 255;
        /// <summary>
        /// This is static readonly rather than const because its value comes from a method call
        /// when the type is initialized.
        /// </summary>
        internal static readonly int ENCRYPTEDNAMEMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(NAMEMAXLEN);
        internal const int DISPLAYTYPEMAXLEN = 25;
        internal const int EMAILADDRESSMAXLEN = 255;
        internal static readonly int ENCRYPTEDEMAILADDRESSMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(EMAILADDRESSMAXLEN);

        /// <summary>
        /// All five delegates are assigned in the static constructor, which runs before any
        /// instance or static member of the class is used, so they are set by the time they are
        /// invoked.
        /// </summary>
        internal static Func<OnBaseDataContext, long, IEnumerable<DocumentKeyword>> QueryKeywords;
        private static Func<OnBaseDataContext, DocumentDataObject, IEnumerable<DocumentPageDataObject>> QueryPages;
        private static Func<OnBaseDataContext, DocumentDataObject, long, IEnumerable<DocumentPageDataObject>> QueryPageSpecified;
        private static Func<OnBaseDataContext, DocumentDataObject, long, long, IEnumerable<DocumentKeyword>> QueryKeywordsByRecord;
        private static Func<OnBaseDataContext, DocumentDataObject, KeywordStorageType, IEnumerable<KeywordRecordTypeDataObject>> QueryKeywordRecordTypesByStorageType;

        /// <summary>
        /// The same string is stamped on generated reference records and returned by
        /// RefernceRecordDisconnectedType, so both report the same type.
        /// </summary>
        internal const string ReferenceRecordTypeString = "Document";

        public DocumentDataObject()
            : base()
        {
            // Every new instance starts with RemoteType.Instance stored in the RemoteType column.
            RemoteType = RemoteType.Instance;
        }

        public ReferenceRecord CreateReferenceRecord()
        {
            // The generated record's Type is overwritten after generation, so whatever
            // GenerateReferenceRecord put there does not survive.
            ReferenceRecord newReferenceRecord = ReferenceRecord.GenerateReferenceRecord(this);
            newReferenceRecord.Type = ReferenceRecordTypeString;
            return newReferenceRecord;
        }

        public string RefernceRecordDisconnectedType
        {
            get
            {
                return ReferenceRecordTypeString;
            }
        }

        #region Properties

        /// <summary>
        /// The database assigns this identity on insert, and AutoSync.OnInsert copies it back into
        /// the object after SubmitChanges; ResolveLocalID treats 0 as not yet known.
        /// </summary>
        [Column(
            DbType = "bigint NOT NULL IDENTITY",
            IsPrimaryKey = true,
            IsDbGenerated = true,
            AutoSync = AutoSync.OnInsert
            )]
        [Category("Document Information")]
        public long LocalID
        {
            get { return GetValue<long>("LocalID"); }
            set { SetValue("LocalID", value); }
        }

        /// <summary>
        /// UpdateCheck.Never keeps this column out of the concurrency check; the Timestamp version
        /// column takes that role.
        /// </summary>
        [Column(
            DbType = "bigint NOT NULL",
            IsPrimaryKey = false,
            UpdateCheck = UpdateCheck.Never
            )]
        [Category("Document Information")]
        public long RemoteID
        {
            get { return GetValue<long>("RemoteID"); }
            set { SetValue("RemoteID", value); }
        }

        /// <summary>
        /// Has no Column attribute, so it adds no column and reads and writes RemoteID directly.
        /// </summary>
        [Category("Document Information")]
        public long RemoteDocumentID
        {
            get { return RemoteID; }
            set { RemoteID = value; }
        }

        /// <summary>
        /// The Encrypted property is the mapped column and holds ciphertext; it is read-only in
        /// property grids, and the plain CreatedByUserName below is the one meant for editing.
        /// </summary>
        [Column(
            Name = "CreatedByUserName",
            DbType = "nvarchar(780) NOT NULL default ''",
            CanBeNull = false,
            UpdateCheck = UpdateCheck.Never)]
        [EncryptedStorage("CreatedByUserName", NAMEMAXLEN)]
        [ReadOnly(true)]
        [Category("Document Information")]
        public string EncryptedCreatedByUserName
        {
            get
            {
                return GetValue<string>("CreatedByUserName", String.Empty);
            }
            set
            {
                // The ciphertext is limited to ENCRYPTEDNAMEMAXLEN, and the property's own name is
                // passed in the array alongside the column name.
                SetStringValue("CreatedByUserName", value, ENCRYPTEDNAMEMAXLEN, new string[] { "EncryptedCreatedByUserName" });
            }
        }
        [Category("Document Information")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string CreatedByUserName
        {
            get
            {
                // Decrypts on every read; nothing in this class caches the plain value.
                return EncryptionManager.Instance.Decrypt(EncryptedCreatedByUserName);
            }
            set
            {
                // The guard runs on the plain text before encryption, so the 255-character limit
                // applies to what the user typed, not to the longer ciphertext.
                Guard.IsStringLengthUnderMaximum(value, NAMEMAXLEN);
                EncryptedCreatedByUserName = EncryptionManager.Instance.Encrypt(value);
            }
        }

        [Column(
            Name = "CreatedByUserRealName",
            DbType = "nvarchar(780) NOT NULL default ''",
            CanBeNull = false,
            UpdateCheck = UpdateCheck.Never)]
        [EncryptedStorage("CreatedByUserRealName", NAMEMAXLEN)]
        [ReadOnly(true)]
        [Category("Document Information")]
        public string EncryptedCreatedByUserRealName
        {
            get
            {
                return GetValue<string>("CreatedByUserRealName", String.Empty);
            }
            set
            {
                SetStringValue("CreatedByUserRealName", value, ENCRYPTEDNAMEMAXLEN, new string[] { "EncryptedCreatedByUserRealName" });
            }
        }
        [Category("Document Information")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string CreatedByUserRealName
        {
            get
            {
                return EncryptionManager.Instance.Decrypt(EncryptedCreatedByUserRealName);
            }
            set
            {
                Guard.IsStringLengthUnderMaximum(value, NAMEMAXLEN);
                EncryptedCreatedByUserRealName = EncryptionManager.Instance.Encrypt(value);
            }
        }

        [Column(
            Name = "Name",
            DbType = "nvarchar(780) NOT NULL",
            CanBeNull = false,
            UpdateCheck = UpdateCheck.Never)]
        [EncryptedStorage("Name", NAMEMAXLEN)]
        [ReadOnly(true)]
        [Category("Document Information")]
        public string EncryptedName
        {
            get
            {
                return GetValue<string>("Name", String.Empty);
            }
            set
            {
                // Unlike the other encrypted setters, this one raises SendPropertyChanging itself
                // before storing the value.
                SendPropertyChanging();
                SetStringValue("Name", value, ENCRYPTEDNAMEMAXLEN, new string[] { "EncryptedName" });
            }
        }
        [Category("Document Information")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public override string Name
        {
            get
            {
                // Name overrides the base member, so code that uses the base type also gets the
                // decrypted value.
                return EncryptionManager.Instance.Decrypt(EncryptedName);
            }
            set
            {
                Guard.IsStringLengthUnderMaximum(value, NAMEMAXLEN);
                EncryptedName = EncryptionManager.Instance.Encrypt(value);
            }
        }

        [Column(
            Name = "CreatedByUserEmailAddress",
            DbType = "nvarchar(780) NOT NULL default ''",
            CanBeNull = false,
            UpdateCheck = UpdateCheck.Never)]
        [EncryptedStorage("CreatedByUserEmailAddress", EMAILADDRESSMAXLEN)]
        [ReadOnly(true)]
        [Category("Document Information")]
        public string EncryptedCreatedByUserEmailAddress
        {
            get
            {
                return GetValue<string>("CreatedByUserEmailAddress", String.Empty);
            }
            set
            {
                // Email fields use the EMAILADDRESSMAXLEN pair of limits rather than the name
                // limits.
                SetStringValue("CreatedByUserEmailAddress", value, ENCRYPTEDEMAILADDRESSMAXLEN, new string[] { "EncryptedCreatedByUserEmailAddress" });
            }
        }
        [Category("Document Information")]
        [RefreshProperties(RefreshProperties.All)]
        public string CreatedByUserEmailAddress
        {
            get
            {
                return EncryptionManager.Instance.Decrypt(EncryptedCreatedByUserEmailAddress);
            }
            set
            {
                Guard.IsStringLengthUnderMaximum(value, EMAILADDRESSMAXLEN);
                EncryptedCreatedByUserEmailAddress = EncryptionManager.Instance.Encrypt(value);
            }
        }

        [Column(
            DbType = "bigint NOT NULL",
            UpdateCheck = UpdateCheck.Never
            )]
        [Category("Document Information")]
        public long VersionNum
        {
            get { return GetValue<long>("VersionNum"); }
            set { SetValue("VersionNum", value); }
        }

        [Column(
            DbType = "datetime NOT NULL",
            UpdateCheck = UpdateCheck.Never
            )]
        [Category("Document Information")]
        public DateTime DocumentDate
        {
            // The backing value is an epoch number: the getter converts it to a DateTime, and the
            // setter converts back with DateTimeToEpoch.
            get { return Meldanix.Public.Utility.EpochToDateTime(GetValue<long>("DocumentDate")); }
            set { SetValue("DocumentDate", Meldanix.Public.Utility.DateTimeToEpoch(value)); }
        }

        [Column(
            DbType = "nvarchar(48) NOT NULL",
            CanBeNull = false,
            UpdateCheck = UpdateCheck.Never
            )]
        [Category("Document Information")]
        public string DisplayType
        {
            // A null stored value reads as an empty string, so callers never see null here.
            get { return GetValue<string>("DisplayType") ?? string.Empty; }
            set
            {
                // The guard enforces DISPLAYTYPEMAXLEN of 25 characters before the value is
                // stored.
                Guard.IsStringLengthUnderMaximum(value, DISPLAYTYPEMAXLEN);
                SetValue("DisplayType", value);
            }
        }

        [Column(
            DbType = "bigint NOT NULL",
            UpdateCheck = UpdateCheck.Never
            )]
        [Category("Document Information")]
        public long DocumentTypeID
        {
            get { return GetValue<long>("DocumentTypeID"); }
            set { SetValue("DocumentTypeID", value); }
        }

        [Column(
            DbType = "bigint NOT NULL",
            UpdateCheck = UpdateCheck.Never
            )]
        [Category("Document Information")]
        public long CurrentRenditionID
        {
            get { return GetValue<long>("CurrentRenditionID"); }
            set { SetValue("CurrentRenditionID", value); }
        }

        [Column(
            DbType = "bigint NOT NULL",
            UpdateCheck = UpdateCheck.Never
            )]
        [Category("Document Information")]
        public long CurrentRevisionID
        {
            get { return GetValue<long>("CurrentRevisionID"); }
            set { SetValue("CurrentRevisionID", value); }
        }

        [Column(
            DbType = "bigint NOT NULL",
            UpdateCheck = UpdateCheck.Never
            )]
        [Category("Document Information")]
        public long CurrentVersionID
        {
            get { return GetValue<long>("CurrentVersionID"); }
            set { SetValue("CurrentVersionID", value); }
        }

        [Column(
            DbType = "bigint NOT NULL",
            UpdateCheck = UpdateCheck.Never
            )]
        [Category("Document Information")]
        public long BatchID
        {
            get { return GetValue<long>("BatchID"); }
            set { SetValue("BatchID", value); }
        }

        [Column(
            DbType = "datetime NOT NULL",
            UpdateCheck = UpdateCheck.Never
            )]
        [Category("Document Information")]
        public DateTime DateStored
        {
            // Uses the base DateTime helpers instead of the epoch conversion that DocumentDate
            // uses.
            get { return GetDateTimeValue("DateStored"); }
            set { SetDateTimeValue("DateStored", value); }
        }

        [Column(
            DbType = "bigint NOT NULL",
            UpdateCheck = UpdateCheck.Never
            )]
        [Category("Document Information")]
        public long Status
        {
            get { return GetValue<long>("Status"); }
            set { SetValue("Status", value); }
        }

        [Column]
        [Category("Document Information")]
        public RemoteType RemoteType
        {
            get { return GetValue<RemoteType>("RemoteType"); }
            set { SetValue("RemoteType", value); }
        }

        /// <summary>
        /// A rowversion marked IsVersion is what LINQ to SQL uses for optimistic concurrency on
        /// update and delete; AutoSync.Always reloads it after every insert and update.
        /// </summary>
        [Column(
            Name = "Timestamp",
            AutoSync = AutoSync.Always,
            UpdateCheck = UpdateCheck.Always,
            DbType = "rowversion NOT NULL",
            CanBeNull = false,
            IsDbGenerated = true,
            IsVersion = true
            )]
        [Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp
        {
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }

        #endregion //Properties

        #region Methods

        #region Pages

        [Category("Document Information")]
        public DocumentPageDataObject GetPage(long pageNumber)
        {
            // The compiled query matches this document, the page number, and the current revision
            // and rendition; SingleOrDefault returns null when no page matches and throws if more
            // than one does.
            return QueryPageSpecified(OnBaseDataContext.Current, this, pageNumber).SingleOrDefault();
        }

        [Category("Document Information")]
        public IEnumerable<DocumentPageDataObject> Pages
        {
            get
            {
                // Only pages of the current revision and rendition are returned, ordered by page
                // number, and they are read from whatever context is current at the time of
                // access.
                return QueryPages(OnBaseDataContext.Current, this);
            }
        }

        #endregion

        #region CrossReferences

        [Category("Document Information")]
        internal IEnumerable<DocumentDataObject> CrossReferences
        {
            get
            {
                // The query expression is deferred until enumerated. It returns the target
                // documents of cross references whose source is this document, so a target named
                // by two cross-reference rows appears twice.
                return from cr in OnBaseDataContext.Current.CrossReferences
                       where cr.SourceDocumentID == LocalID
                       from d in OnBaseDataContext.Current.Documents
                       where cr.TargetDocumentID == d.LocalID
                       select d;
            }
        }

        #endregion

        #region Keywords
        /// <summary>
        /// isSilent suppresses the update event and the name regeneration, and stores the new
        /// keyword rows as unchanged instead of new.
        /// </summary>
        internal void ApplyKeywordRecords(IEnumerable<KeywordRecord> newKeywordRecordList, bool isSilent)
        {
            if (!isSilent)
            {
                // The event is raised before any rows are deleted.
                OnBaseDataContext.Current.DoInsertUpdateEvent(
                    new UpdateEvent(UpdateEventType.AppliedKeywordsOnDocument, LocalID)
                    );
            }

            // Delete old keyword data
            OnBaseDataContext.Current.DeleteAll(QueryKeywords(OnBaseDataContext.Current, LocalID));
            // This first SubmitChanges commits the deletion before any new keyword row is added.
            OnBaseDataContext.Current.SubmitChanges();

            // This counter numbers ManyToMany records that have no positive ID with -1, -2, -3 and
            // so on. For example, the records OneToOne, ManyToMany with ID 0, ManyToMany with ID
            // 7, and ManyToMany with ID 0 get -1, -1, 7 and -2.
            long singleKeywordRecordID = -1;

            // Insert keyword data
            foreach (KeywordRecord newKeyword in newKeywordRecordList)
            {
                long keywordRecordID = 0;
                // This overload switches on the record's own Type; the overload below switches on
                // KeywordRecordType.Type. A storage type not listed keeps 0, the same value as
                // ManyToOne.
                switch (newKeyword.Type)
                {
                    case KeywordStorageType.OneToOne:
                        keywordRecordID = -1;
                        break;
                    case KeywordStorageType.ManyToOne:
                        keywordRecordID = 0;
                        break;
                    case KeywordStorageType.ManyToMany:
                        if (newKeyword.ID > 0)
                            keywordRecordID = newKeyword.ID;
                        else
                            keywordRecordID = singleKeywordRecordID--;
                        break;
                    default:
                        break;
                }//switch
                SaveKeywordRecord(newKeyword, keywordRecordID, isSilent);
            }
            // The second SubmitChanges commits all inserted keyword rows together.
            OnBaseDataContext.Current.SubmitChanges();

            if (!isSilent)
            {
                //Update Name
                var newName = AutoNameUtility.Generate(new Document(this));
                if (newName != null)
                {
                    Name = newName;
                    OnBaseDataContext.Current.Persist(this, RecordStatus.Modified);
                    OnBaseDataContext.Current.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Save the one specified keyword record
        /// </summary>
        /// <param name="record">the KeywordRecord object to save</param>
        /// <param name="recordID">RecordID used to insert the records</param>
        private void SaveKeywordRecord(KeywordRecord record, long recordID, bool isSilent)
        {
            // Numbering restarts at 0 for each record, so its keywords get 0, 1, 2 in enumeration
            // order; QueryKeywordsByRecord sorts by this number.
            int sequenceNum = 0;

            foreach (Keyword keyword in record.Keywords)
            {
                // Unlike the two-argument overload, this one also copies RemoteDocumentID.
                // CurrencyFormatID is 0 when the keyword has no currency format.
                DocumentKeyword docKeyword = new DocumentKeyword
                {
                    SequenceNum = sequenceNum++,
                    KeywordRecordID = recordID,
                    DocumentID = this.LocalID,
                    RemoteDocumentID = this.RemoteDocumentID,
                    KeywordRecordTypeID = record.KeywordRecordType.ID,
                    KeywordTypeID = keyword.KeywordType.ID,
                    CurrencyFormatID = keyword.HasCurrencyFormat ? keyword.CurrencyFormat.ID : 0
                };
                docKeyword.CopyValueFrom(keyword);

                // In silent mode the row is attached as unchanged; otherwise it is persisted with
                // RecordStatus.New.
                if (isSilent)
                {
                    OnBaseDataContext.Current.PersistUnchanged(docKeyword);
                }
                else
                {
                    OnBaseDataContext.Current.Persist(docKeyword, RecordStatus.New);
                }
            }
        }
        /// <summary>
        /// Unlike the isSilent overload, this one always raises the event and always regenerates
        /// the name. It deletes through an inline query instead of QueryKeywords, and it returns
        /// this so that calls can be chained.
        /// </summary>
        internal DocumentDataObject ApplyKeywordRecords(KeywordRecordList newKeywordRecordList)
        {
            OnBaseDataContext.Current.DoInsertUpdateEvent(new UpdateEvent(UpdateEventType.AppliedKeywordsOnDocument, LocalID));

            // Delete old keyword data
            var oldKeywordData = from keyword in OnBaseDataContext.Current.DocumentKeywords
                                 where keyword.DocumentID == LocalID
                                 select keyword;
            OnBaseDataContext.Current.DeleteAll(oldKeywordData);
            OnBaseDataContext.Current.SubmitChanges();

            // The counter starts at 1 and counts up, whatever ID the record carries. For example,
            // ManyToMany, OneToOne, ManyToMany get 1, -1 and 2.
            long singleKeywordRecordID = 1;

            // Insert keyword data
            foreach (KeywordRecord newKeyword in newKeywordRecordList)
            {
                long keywordRecordID = 0;
                switch (newKeyword.KeywordRecordType.Type)
                {
                    case KeywordStorageType.OneToOne:
                        keywordRecordID = -1;
                        break;
                    case KeywordStorageType.ManyToOne:
                        keywordRecordID = 0;
                        break;
                    case KeywordStorageType.ManyToMany:
                        keywordRecordID = singleKeywordRecordID++;
                        break;
                    default:
                        break;
                }//switch
                // The two-argument SaveKeywordRecord always persists the rows as new and leaves
                // RemoteDocumentID unset.
                SaveKeywordRecord(newKeyword, keywordRecordID);
            }
            OnBaseDataContext.Current.SubmitChanges();

            //Update Name
            var newName = AutoNameUtility.Generate(new Document(this));
            if (newName != null)
            {
                Name = newName;
                OnBaseDataContext.Current.Persist(this, RecordStatus.Modified);
                OnBaseDataContext.Current.SubmitChanges();
            }

            // Returns the same instance it was called on.
            return this;
        }
        /// <summary>
        /// Save the one specified keyword record
        /// </summary>
        /// <param name="record">the KeywordRecord object to save</param>
        /// <param name="recordID">RecordID used to insert the records</param>
        private void SaveKeywordRecord(KeywordRecord record, long recordID)
        {
            // Numbers each record's keywords from 0, in the same way as the three-argument
            // overload.
            int sequenceNum = 0;

            foreach (Keyword keyword in record.Keywords)
            {
                DocumentKeyword docKeyword = new DocumentKeyword
                {
                    SequenceNum = sequenceNum++,
                    KeywordRecordID = recordID,
                    DocumentID = this.LocalID,
                    KeywordRecordTypeID = record.KeywordRecordType.ID,
                    KeywordTypeID = keyword.KeywordType.ID,
                    CurrencyFormatID = keyword.HasCurrencyFormat ? keyword.CurrencyFormat.ID : 0
                };
                docKeyword.CopyValueFrom(keyword);
                OnBaseDataContext.Current.Persist(docKeyword, RecordStatus.New);
            }
        }
        #endregion

        protected override UpdateEvent CreateNewEvent()
        {
            // Used by the base class for an inserted document, keyed by LocalID.
            return new UpdateEvent(UpdateEventType.AddedDocument, LocalID);
        }

        protected override UpdateEvent CreateModifiedEvent()
        {
            // For a modified document the event type is ModifiedDocumentPage, keyed by LocalID.
            return new UpdateEvent(UpdateEventType.ModifiedDocumentPage, LocalID);
        }
        #endregion //Methods

        #region Interface Implementation
        /// <summary>
        /// An alias of LocalID, hidden from property grids so that the key is not shown twice.
        /// </summary>
        [Browsable(false)]
        public long DocumentID
        {
            get { return LocalID; }
            set { LocalID = value; }
        }
        /// <summary>
        /// Resolves the DocumentID from the remote DocumentID to the local DocumentID instead of the other way around
        /// </summary>
        public void ResolveLocalID()
        {
            // Does nothing once LocalID is non-zero; otherwise it passes this object to
            // RemoteObjectResolver to look up its local identity.
            if (LocalID == 0)
            {
                RemoteObjectResolver.ResolveLocalObject(this);
            }
        }
        #endregion

        #region Wrapper Support

        /// <summary>
        /// These explicit implementations are reachable only through the interface, and each one
        /// forwards to a public member.
        /// </summary>
        long Meldanix.Common.Core.Data.IDocumentDataObject.DocumentID
        {
            get { return LocalID; }
            set { LocalID = value; }
        }

        long Meldanix.Common.Core.Data.IDocumentDataObject.DocumentTypeID
        {
            get { return this.DocumentTypeID; }
            set { this.DocumentTypeID = value; }
        }

        /// <summary>
        /// Because DocumentName maps onto Name, interface callers also go through encryption and
        /// the 255-character guard.
        /// </summary>
        string Meldanix.Common.Core.Data.IDocumentDataObject.DocumentName
        {
            get { return Name; }
            set { Name = value; }
        }

        DateTime IDocumentDataObject.DocumentDate
        {
            // The epoch conversion in DocumentDate applies here as well.
            get { return this.DocumentDate; }
            set { this.DocumentDate = value; }
        }

        #endregion

        /// <summary>
        /// Each query is compiled once, when the type is initialized, and takes the context as an
        /// argument, so it works with whichever context is current when it is invoked.
        /// </summary>
        static DocumentDataObject()
        {
            QueryKeywords = CompiledQuery.Compile<OnBaseDataContext, long, IEnumerable<DocumentKeyword>>(
                (context, documentLocalID) => context.DocumentKeywords
                    .Where(keyword => keyword.DocumentID == documentLocalID));

            QueryPages = CompiledQuery.Compile<OnBaseDataContext, DocumentDataObject, IEnumerable<DocumentPageDataObject>>(
                (context, document) => context.DocumentPages
                    .Where(page => page.DocumentID == document.LocalID)
                    .Where(page => page.RevisionID == document.CurrentRevisionID)
                    .Where(page => page.RenditionID == document.CurrentRenditionID)
                    .OrderBy(page => page.Page));

            QueryPageSpecified = CompiledQuery.Compile<OnBaseDataContext, DocumentDataObject, long, IEnumerable<DocumentPageDataObject>>(
                (context, document, pageNum) => context.DocumentPages
                    .Where(page => page.DocumentID == document.LocalID)
                    .Where(page => page.Page == pageNum)
                    .Where(page => page.RevisionID == document.CurrentRevisionID)
                    .Where(page => page.RenditionID == document.CurrentRenditionID));

            // The ordering by SequenceNum returns a record's keywords in the order in which
            // SaveKeywordRecord numbered them.
            QueryKeywordsByRecord = CompiledQuery.Compile<OnBaseDataContext, DocumentDataObject, long, long, IEnumerable<DocumentKeyword>>(
                (context, document, keywordRecordID, keywordRecordTypeID) => context.DocumentKeywords
                    .Where(dkw => dkw.DocumentID == document.LocalID)
                    .Where(dkw => dkw.KeywordRecordID == keywordRecordID)
                    .Where(dkw => dkw.KeywordRecordTypeID == keywordRecordTypeID)
                    .OrderBy(dkw => dkw.SequenceNum));

            // RecordType and the storage type are compared after casting both to long, so the two
            // must share numeric values.
            QueryKeywordRecordTypesByStorageType = CompiledQuery.Compile<OnBaseDataContext, DocumentDataObject, KeywordStorageType, IEnumerable<KeywordRecordTypeDataObject>>(
                (context, document, storageType) => context.KeywordRecordTypes
                    .Where(keywordRecordType => keywordRecordType.DocumentTypeID == document.DocumentTypeID)
                    .Where(keywordRecordType => (long)keywordRecordType.RecordType == (long)storageType));
        }
    }
}
