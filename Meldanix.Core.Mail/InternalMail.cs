/*
 * Models user-to-user internal mail. InternalMailMessage is both the writer, through
 * ISendInternalMailMessage, and the reader, through IReadInternalMailMessage, of one stored
 * message made of a usermail row and a mailtable row. A new message gathers recipients and
 * documents in memory. Send then expands user groups, checks users, stores one copy per recipient
 * through InternalMailDataAccess and records a mailed audit entry for each recipient and document.
 * A loaded message lists its attachments lazily and, on Close, sends any pending read receipt
 * before it deletes itself or marks itself read; Send and Close both end by releasing the session
 * and working state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Globalization;

using Meldanix.Localization;
using Meldanix.Common.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Mail
{
    /// <summary>
    /// Represents a collection of immutable InternalMailAttachment objects.
    /// </summary>
    public class InternalMailAttachmentCollection : ReadOnlyCollection<InternalMailAttachment>
    {
        internal InternalMailAttachmentCollection(List<InternalMailAttachment> attachments) : base(attachments)
        {
        }

        /// <summary>
        /// Retrieves the InternalMailAttachment with id equal to key.
        /// </summary>
        /// <param name="key">The ID of the InternalMailAttachment to retrieve.</param>
        /// <returns>The InternalMailAttachment with ID equal to key.</returns>
        public InternalMailAttachment Item(Int64 key)
        {
            // IndexOf compares through InternalMailAttachment.Equals, which looks only at ID, so a
            // probe with an empty name finds the stored attachment. An ID that is not in the
            // collection gives index -1, and the indexer then throws ArgumentOutOfRangeException.
            return this.Items[this.Items.IndexOf(new InternalMailAttachment(key, String.Empty))];
        }
    }

    /// <summary>
    /// Represents a single InternalMailAttachment.
    /// </summary>
    public class InternalMailAttachment : IEquatable<InternalMailAttachment>
    {

        private Int64 _ID;
        private String _Name;

        internal InternalMailAttachment(Int64 id, String name)
        {
            _ID = id;
            _Name = name;
        }

        /// <summary>
        /// Retrieves or sets the ID of this attachment.
        /// </summary>
        public Int64 ID
        {
            get { return _ID; }
            internal set { _ID = value; }
        }

        /// <summary>
        /// Retrieves or sets the name of the doc attachment.
        /// </summary>
        public String Name
        {
            get { return _Name; }
            internal set { _Name = value; }
        }

        /// <summary>
        /// Gets the name of the attachment.
        /// </summary>
        /// <returns>The name of the attachment.</returns>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Two attachments are equal when their IDs match, whatever their names; Item(key) relies
        /// on this for its lookup. Passing null throws, because other is dereferenced.
        /// </summary>
        public bool Equals(InternalMailAttachment other)
        {
            return this.ID == other.ID;
        }
    }

    /// <summary>
    /// Represents an internal mail message.
    /// </summary>
    public class InternalMailMessage : CoreDataObjectContainerSessionBased<usermail>, IDataIndexedById, ICoreObjectIndexedById, ISendInternalMailMessage, IReadInternalMailMessage
    {
        /// <summary>
        /// Holds the attached document IDs, which are used for insertion and for duplicate checks;
        /// _documents holds the same documents as objects for the audit entries.
        /// </summary>
        private List<Int64> _docs;
        private DocumentList _documents;
        /// <summary>
        /// Recipient IDs keyed by RecipientType converted to Int64, so users and user groups are
        /// kept in separate lists.
        /// </summary>
        private Dictionary<Int64, List<Int64>> _recipients;
        /// <summary>
        /// The shared mailtable row carrying subject, body, entry date and first attachment. Send
        /// reuses this one object for every recipient.
        /// </summary>
        private mailtable _mt;
        private Boolean _isDeleted;
        /// <summary>
        /// Filled by GetAttachments on its first call.
        /// </summary>
        private InternalMailAttachmentCollection _attachments;
        private Boolean _isReadReceipt;

        /// <summary>
        /// Maximum lengths kept by the Subject and Body setters; longer input is cut, not rejected.
        /// </summary>
        private const Int32 SUBJECT_LENGTH = 100;
        private const Int32 BODY_LENGTH = 250;

        /// <summary>
        /// Builds an unsaved message with empty recipient and attachment state. The send-side
        /// guards accept it only while mailnum is 0.
        /// </summary>
        internal InternalMailMessage(Session session)
            : base()
        {
            this.Session = session;
            _docs = new List<long>();
            _documents = new DocumentList();
            _recipients = new Dictionary<long, List<long>>();
            _mt = new mailtable();
            _isDeleted = false;
            _isReadReceipt = false;
        }

        /// <summary>
        /// Wraps a message row set loaded from the database. Only the read-side data is filled; the
        /// recipient and document lists stay null.
        /// </summary>
        internal InternalMailMessage(Session session, Meldanix.Data.StaticQuery.AggregateDataObject ado)
        {
            this.Session = session;
            _mt = ado.GetDataObject<mailtable>();
            this.dataObject = ado.GetDataObject<usermail>();
        }

        /// <summary>
        /// Gets an existing message by ID.
        /// </summary>
        /// <param name="session">Session to use for data access permissions.</param>
        /// <param name="ID">ID of message to retrieve.</param>
        public static IReadInternalMailMessage GetMessage(Session session, Int64 ID)
        {
            if (ID <= 0) throw new ArgumentOutOfRangeException("ID", "Internal mail message ID is a positive number");

            if (session == null) throw new ArgumentNullException("Session");

            InternalMailDataAccess da = new InternalMailDataAccess(session);
            return da.GetMessage(ID);
        }

        /// <summary>
        /// Gets a collection of internal mail messages in a given state.
        /// </summary>
        /// <param name="session">Session to use for data access permissions.</param>
        /// <param name="status">Message state to query for.</param>
        /// <returns>A mail collection object.</returns>
        public static ReadInternalMailMessageCollection GetMessages(Session session, Status status)
        {
            if (session == null) throw new ArgumentNullException("Session");

            InternalMailDataAccess da = new InternalMailDataAccess(session);
            return da.GetMessages(status);
        }

        /// <summary>
        /// Creates a new internal mail message.
        /// </summary>
        /// <param name="session">Session to use for data access permissions.</param>
        /// <returns>A new send internal mail message object.</returns>
        public static ISendInternalMailMessage NewMessage(Session session)
        {
            if (session == null) throw new ArgumentNullException("Session");

            return new InternalMailMessage(session);
        }

        #region ISendInternalMailMessage Members

        String ISendInternalMailMessage.Subject
        {
            set
            {
                // Example: a 130-character subject is stored as its first 100 characters.
                if (value.Length > SUBJECT_LENGTH)
                    value = value.Substring(0, SUBJECT_LENGTH);
                _mt.subject = value;
            }
        }
        String ISendInternalMailMessage.Body
        {
            set
            {
                if (value.Length > BODY_LENGTH)
                    value = value.Substring(0, BODY_LENGTH);
                _mt.mailtext = value;
            }
        }
        Boolean ISendInternalMailMessage.RequiresReadReceipt
        {
            set
            {
                // Stores 1 for true and 0 for false in the ack column; the read-side
                // RequiresReadReceipt turns that value back into a Boolean.
                base.dataObject.ack = Convert.ToInt64(value);
            }
        }
        void ISendInternalMailMessage.AddRecipient(RecipientType type, Int64 ID)
        {
            if (ID <= 0)
                throw new ArgumentOutOfRangeException("ID", "User ID or User Group ID is a positive number");
            // Recipients can be added only before the message is stored, that is while mailnum is
            // 0, and only while it has not been deleted.
            if (base.dataObject.mailnum != 0 || _isDeleted)
                throw new InvalidOperationException("Operation failed. Message exists or used to exist in the database.");

            List<Int64> recs;
            // The first recipient of a type creates that type's list. Repeated IDs are kept here,
            // and Send's merge drops them.
            if (!_recipients.TryGetValue(Convert.ToInt64(type), out recs))
            {
                recs = new List<Int64>();
                _recipients.Add(Convert.ToInt64(type), recs);
            }
            recs.Add(ID);
        }
        void ISendInternalMailMessage.AttachDocument(Int64 docID)
        {
            // Only FailureOptions.ThrowException is passed, so a non-positive ID or an unknown
            // document ends in an exception before the overload runs.
            if (docID <= 0)
                CommonCoreGuard.ThrowOptionalArgumentOutOfRangeException("Document ID", docID, "Document ID's may only be positive numbers", FailureOptions.ThrowException);

            Document doc = Document.FromID(this.Session, docID);
            if (doc == null)
                CommonCoreGuard.ThrowOptionalArgumentException(String.Format("Invalid Document with ID {0} specified.", docID), FailureOptions.ThrowException);

            ((ISendInternalMailMessage)this).AttachDocument(doc);
        }
        void ISendInternalMailMessage.AttachDocument(Document doc)
        {
            // Attaching the same document twice is refused by ID rather than silently ignored.
            if (_docs.Contains(doc.ID))
                throw new InvalidOperationException($"Operation failed. Document with ID#{doc.ID} has already been attached to this message.");
            if (base.dataObject.mailnum != 0 || _isDeleted)
                throw new InvalidOperationException("Operation failed. Message exists or used to exist in the database.");

            _docs.Add(doc.ID);
            _documents.Add(doc);
            // Only the first attached document's ID goes into itemnum. HasAttachments treats any
            // value above 0 as having attachments.
            if (_mt.itemnum == 0)
                _mt.itemnum = doc.ID;
        }
        void ISendInternalMailMessage.Send()
        {
            if (base.dataObject.mailnum != 0 || _isDeleted)
                throw new InvalidOperationException("Operation failed. Message exists or used to exist in the database.");

            List<Int64> recipients;
            // The first call reports whether group recipients were given and returns their
            // expanded members. The second reports whether user recipients were given and throws
            // for any user that is not active.
            Boolean usersExist = tryExpandUserGroups(out recipients);
            Boolean groupsExist = tryValidateUsers();

            if (!usersExist && !groupsExist)
                throw new InvalidOperationException("Failed to send message. No recipients specified.");

            // Direct user IDs are merged into the expanded list without duplicates. Example:
            // groups expand to 5 and 7 and the users are 7 and 9, so the mail goes to 5, 7 and 9.
            if (groupsExist)
            {
                foreach (Int64 userID in _recipients[Convert.ToInt64(RecipientType.User)])
                    if (!recipients.Contains(userID)) recipients.Add(userID);
            }

            InternalMailDataAccess da = new InternalMailDataAccess(Session);

            // The entry date comes from the data source clock, not the local machine, and the
            // sender is the session's user.
            _mt.entrydate = DataSource.GetDataSourceTime(Session.DataSourceName);
            base.dataObject.userfromnum = this.Session.User.ID;

            TransactionLogAuditEntryList auditEntries = new TransactionLogAuditEntryList();
            // Each pass overwrites usertonum and usernum on the same row objects and then inserts,
            // so every recipient gets a separately stored copy.
            foreach (Int64 recipient in recipients)
            {
                _mt.usernum = _isReadReceipt ? 0 : recipient;
                base.dataObject.usertonum = recipient;
                da.InsertMailMessage(this.dataObject, _mt, _docs);

                // Adds one audit entry per recipient and document: 3 recipients and 2 documents
                // give 6 entries, all saved together after every insert has run.
                foreach (Document doc in _documents)
                {
                    LogTransactionItem.DocModMailed entry = AuditEntry.NewEntry<LogTransactionItem.DocModMailed>(Session);
                    entry.Document = doc;
                    entry.RecipientID = recipient;
                    auditEntries.Add(entry);
                }
            }
            auditEntries.Save(Session.DataSourceName);

            clear();
        }

        #endregion

        #region IReadInternalMailMessage Members

        UserInfo IReadInternalMailMessage.SenderInfo
        {
            // Resolves the sender by the stored sender ID from the data source's cached user info.
            get { return CachedUserInfoProvider.GetCachedUserInfo(this.Session.DataSourceName).Find(this.dataObject.userfromnum); }
        }
        [Obsolete]
        User IReadInternalMailMessage.Sender
        {
            // Always returns null; sender details are available through SenderInfo.
            get { return null; }
        }
        String IReadInternalMailMessage.Subject
        {
            get { return _mt.subject; }
        }
        String IReadInternalMailMessage.Body
        {
            get { return _mt.mailtext; }
        }
        Boolean IReadInternalMailMessage.IsRead
        {
            get { return Convert.ToBoolean(this.dataObject.mailread); }
        }
        Boolean IReadInternalMailMessage.HasAttachments
        {
            get { return Convert.ToBoolean(_mt.itemnum > 0); }
        }
        Boolean IReadInternalMailMessage.RequiresReadReceipt
        {
            get { return Convert.ToBoolean(this.dataObject.ack); }
        }
        DateTime IReadInternalMailMessage.CreationDate
        {
            get { return _mt.entrydate; }
        }
        Int64 IReadInternalMailMessage.ID
        {
            get { return this.dataObject.mailnum; }
        }
        InternalMailAttachmentCollection IReadInternalMailMessage.GetAttachments()
        {
            // Attachments are available only for a stored message that has not been deleted.
            if (_isDeleted || this.dataObject.mailnum == 0)
                throw new InvalidOperationException("Operation failed. Message does not exist in the database.");

            // The list is loaded once and reused on later calls.
            if (_attachments == null)
            {
                InternalMailDataAccess da = new InternalMailDataAccess(this.Session);

                using (DocumentResults dr = da.GetAttachedDocuments(this.dataObject.mailnum))
                {
                    // The OverrideAttachmentSecurity system property decides whether this result
                    // set's Secure setting is lifted for the listing.
                    if (SystemProperties.GetSystemProperties(this.Session.DataSourceName).OverrideAttachmentSecurity)
                        dr.Secure = false;

                    List<InternalMailAttachment> attachments = new List<InternalMailAttachment>();
                    while (dr.MoveNext())
                    {
                        // Attachment names are taken in their localized form.
                        attachments.Add(new InternalMailAttachment(dr.Current.ID, dr.Current.NameLocalized));
                    }
                    _attachments = new InternalMailAttachmentCollection(attachments);
                }
            }

            return _attachments;
        }
        void IReadInternalMailMessage.Close(Boolean delete)
        {
            if (_isDeleted || this.dataObject.mailnum == 0)
                throw new InvalidOperationException("Operation failed. Message does not exist in Database.");

            // Casts to the read interface so that the explicitly implemented members can be
            // called.
            IReadInternalMailMessage thisn = this;

            // A receipt goes out only when the message asks for one and is still unread. It is
            // built before the delete or update and before clear, while the subject, dates and
            // sender are still available.
            if (thisn.RequiresReadReceipt && !thisn.IsRead)
            {
                ISendInternalMailMessage message = NewMessage(this.Session);
                message.AddRecipient(RecipientType.User, thisn.SenderInfo.ID);
                message.Subject = Strings.GetString("STR_RC_READSUBJECT", thisn.Subject);
                // The receipt itself asks for no receipt, so closing it does not trigger another
                // one.
                message.RequiresReadReceipt = false;

                // Dates use the current culture's short date and long time patterns. The open time
                // is the message's creation date, and the close time is the data source's current
                // time.
                String date = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                String time = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;

                String openDate = thisn.CreationDate.ToString(date);
                String openTime = thisn.CreationDate.ToString(time);
                DateTime now = DataSource.GetDataSourceTime(this.Session.DataSourceName);
                String closeDate = now.ToString(date);
                String closeTime = now.ToString(time);

                message.Body = Strings.GetString("STR_RC_READRECEIPTMSG", this.Session.User.Name, thisn.Subject, openDate, openTime, closeDate, closeTime);
                message.Send();
            }

            InternalMailDataAccess da = new InternalMailDataAccess(this.Session);
            // Deleting takes priority over marking as read. An already-read message closed without
            // delete is not written again.
            if (delete)
            {
                da.DeleteMailMessage(this.dataObject, _mt);
                _isDeleted = true;
            }
            else if (!thisn.IsRead)
            {
                this.dataObject.mailread = 1;
                da.UpdateMailMessage(this.dataObject);
            }

            clear();
        }

        #endregion

        /// <summary>
        /// Drops the references to the session, lists and rows. _documents is checked for null
        /// because messages loaded from the database never create it.
        /// </summary>
        private void clear()
        {
            _docs = null;
            if (_documents != null) _documents.Clear();
            _recipients = null;
            this.Session = null;
            _mt = null;
            _attachments = null;
        }

        /// <summary>
        /// Returns false with an empty list when no group recipients were given. Each group's
        /// members are gathered using the institution level setting and whether the current user is
        /// a super user, skipping IDs already collected. An unknown group ID throws.
        /// </summary>
        private Boolean tryExpandUserGroups(out List<Int64> userIDs)
        {
            userIDs = new List<Int64>();

            List<Int64> groupIDs;
            if (!_recipients.TryGetValue(Convert.ToInt64(RecipientType.UserGroup), out groupIDs))
                return false;

            CachedUserGroupInfoProvider ugp = CachedUserGroupInfoProvider.GetCachedUserInfoGroups(this.Session.DataSourceName);

            foreach (Int64 groupID in groupIDs)
            {
                var group = ugp.Find(groupID);
                if (group != null)
                {
                    var groupMembers = group.GetMemberUserInfo(SystemProperties.GetSystemProperties(this.Session.DataSourceName).InstitutionLevel, this.Session.User.IsSuperUser);
                    foreach (UserInfo member in groupMembers)
                        if (!userIDs.Contains(member.ID)) userIDs.Add(member.ID);
                }
                else
                {
                    throw new InvalidOperationException("Invalid user group ID specified in recipient list");
                }
            }
            return true;
        }
        /// <summary>
        /// Returns false when no user recipients were given. Otherwise every user ID must be among
        /// the data source's active users, or Send fails with an exception before anything is
        /// inserted.
        /// </summary>
        private Boolean tryValidateUsers()
        {
            List<Int64> userIDs;
            if (!_recipients.TryGetValue(Convert.ToInt64(RecipientType.User), out userIDs))
                return false;

            UserInfoList activeUsers = CachedUserInfoProvider.GetCachedUserInfo(this.Session.DataSourceName).ActiveUsers;

            foreach (Int64 userID in userIDs)
            {
                if (activeUsers.Find(userID) == null)
                {
                    throw new InvalidOperationException("Invalid user ID specified in recipient list");
                }
            }
            return true;
        }
        /// <summary>
        /// Same value as IReadInternalMailMessage.ID, which is 0 until the message is stored.
        /// </summary>
        public Int64 ID => dataObject.mailnum;
    }

    /// <summary>
    /// Represents a collection of IReadInternalMailMessage objects.
    /// </summary>
    public class ReadInternalMailMessageCollection : KeyedCollection<Int64, IReadInternalMailMessage>
    {
        /// <summary>
        /// Set by MarkAsReadOnly and never cleared. Once it is set, every mutation override below
        /// throws.
        /// </summary>
        private Boolean _isReadOnly;

        internal ReadInternalMailMessageCollection()
        {
        }

        internal void MarkAsReadOnly()
        {
            _isReadOnly = true;
        }

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to retrieve.</param>
        /// <returns>
        /// The IReadInternalMailMessage object.
        /// </returns>
        public IReadInternalMailMessage Item(Int32 index)
        {
            return this.Items[index];
        }

        #region KeyedCollection Members

        /// <summary>
        /// Keys items by message ID, so adding two messages with the same ID makes KeyedCollection
        /// throw.
        /// </summary>
        protected override Int64 GetKeyForItem(IReadInternalMailMessage item)
        {
            return item.ID;
        }

        #endregion

        #region Read Only Members

        protected override void InsertItem(Int32 index, IReadInternalMailMessage item)
        {
            verifyReadOnly();
            base.InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            verifyReadOnly();
            base.ClearItems();
        }

        protected override void RemoveItem(Int32 index)
        {
            verifyReadOnly();
            base.RemoveItem(index);
        }

        protected override void SetItem(Int32 index, IReadInternalMailMessage item)
        {
            verifyReadOnly();
            base.SetItem(index, item);
        }

        private void verifyReadOnly()
        {
            if (_isReadOnly) throw new InvalidOperationException("Can not modify. This is a read only collection.");
        }

        #endregion
    }
}
