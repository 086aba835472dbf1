/*
 * Exposes physical record operations for one session: lookups of records, requests, checkouts,
 * repositories and delivery methods, plus actions that request, check out, check in and create
 * records. Initialize must run before anything else, because every other member reads the session
 * or globals it stores. Each call builds a fresh DataAccess on the stored session, and the
 * per-document reads first run a document-type VIEW check. Actions add repository privilege
 * checks, save through DataAccess and write an audit entry. Repositories and delivery methods come
 * from the PhysicalRecordsGlobals built from the session's data source name.
 */
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Entity;
using FenteLor;
using Meldanix.Types;
using System;
using System.Globalization;
using Guard = Meldanix.Types.Guard;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.PhysicalRecords
{
    public class Module : Meldanix.Core.Module
    {
        /// <summary>
        /// Both fields stay null from the constructor until Initialize sets them, so Initialize is
        /// a precondition for every other member.
        /// </summary>
        Session _session;
        PhysicalRecordsGlobals _globals;

        #region ctors
        public Module()
        {
            _session = null;
            _globals = null;
        }
        #endregion ctors

        public override void Initialize(Session session)
        {
            // A null session throws here before either field changes, so a failed call leaves the
            // module as it was.
            Guard.VerifyArgumentNotNull(session, "session");
            PhysicalRecordsGlobals globals = new PhysicalRecordsGlobals(session.DataSourceName);
            _globals = globals;
            _session = session;
        }

        public PhysicalRecordsGlobals Globals
        {
            get { return _globals; }
        }

        #region Get Methods
        /// <summary>
        /// The VIEW check on docId runs before the query, so a user without the privilege gets an
        /// exception rather than an empty list.
        /// </summary>
        public CheckOutStatusList GetCheckOutItems(long docId)
        {
            VerifyDocTypeViewPrivs(docId);
            DataAccess dataAccess = new DataAccess(_session);
            return dataAccess.GetCheckOutItemsForItemnum(docId);
        }

        public CheckOutStatus GetCheckOutItem(long docId)
        {
            VerifyDocTypeViewPrivs(docId);
            DataAccess dataAccess = new DataAccess(_session);
            return dataAccess.GetCheckOutItemForItemnum(docId);
        }

        public RecordRequestList GetRecordRequestItems(long docId, RecordType recordType)
        {
            VerifyDocTypeViewPrivs(docId);
            DataAccess dataAccess = new DataAccess(_session);
            return dataAccess.GetRequestItemsForItemnum(docId, recordType);
        }

        public RepositoryList GetRepositories()
        {
            return this.Globals.GetRepositories();
        }

        public Record GetRecordById(long docId)
        {
            VerifyDocTypeViewPrivs(docId);
            DataAccess dataAccess = new DataAccess(_session);
            return dataAccess.GetRecordById(docId);
        }

        /// <summary>
        /// The request is loaded first because the privilege check needs its DocumentId. A missing
        /// request returns null with no check at all.
        /// </summary>
        public RecordRequest GetRequestById(long requestId)
        {
            DataAccess dataAccess = new DataAccess(_session);
            RecordRequest request = dataAccess.GetRequestById(requestId);
            if (request != null)
                VerifyDocTypeViewPrivs(request.DocumentId);
            return request;
        }

        public DeliveryMethodList GetDeliveryMethods()
        {
            return this.Globals.GetDeliveryMethods();
        }
        #endregion Get Methods

        #region Action Methods
        public void RequestRecord(RecordRequest currentRequest)
        {
            Guard.VerifyArgumentNotNull(currentRequest, "RecordRequest");
            
            // GetRecordById runs the VIEW check itself, so an unviewable document throws before
            // the null test below.
            Record record = GetRecordById(currentRequest.DocumentId);
            if (record == null)
                throw new InvalidOperationException("Record does not exist.");

            // Request rules come from the record's repository, not from any repository id the
            // caller put on the request.
            VerifyRequestRecordPrivs(record.RepositoryId);

            User currentUser = _session.User;

            // These three values are always overwritten, so a repository, user or date set by the
            // caller is replaced.
            currentRequest.RepositoryId = record.RepositoryId;
            currentRequest.RequestingUserId = currentUser.ID;
            currentRequest.DateRequested = DateTime.Now;

            //if there are no requests for above document, then we can automatically set the status to ReadyForCheckout
            DataAccess dataAccess = new DataAccess(_session);
            // The list is read before the new request is saved, so it holds only earlier requests.
            // When it is empty, this request is the first and becomes ReadyForCheckout; otherwise
            // its Status stays as the caller set it.
            RecordRequestList requestList = dataAccess.GetRequestItemsForItemnum(currentRequest.DocumentId);
            if (requestList == null || requestList.Count == 0)
                currentRequest.Status = RequestStatus.ReadyForCheckout;

            //log the transaction
            PhysicalRecordsRequested recordsRequested = AuditEntry.NewEntry<PhysicalRecordsRequested>(_session);
            // The audit entry is written before the request row is saved, and its repository id is
            // read from currentRequest.Record.
            recordsRequested.Document = Document.FromID(_session, currentRequest.DocumentId);
            recordsRequested.UniqueID = currentRequest.UniqueId;
            recordsRequested.RepositoryID = currentRequest.Record.RepositoryId.ToString(System.Globalization.CultureInfo.InvariantCulture);
            recordsRequested.Save();

            dataAccess.Save<RecordRequest>(currentRequest);
        }

        public CheckOutStatus CheckOutRecord(Record record, RecordRequest request)
        {
            Guard.VerifyArgumentNotNull(record, "record");
            Guard.VerifyArgumentNotNull(request, "request");

            // The privilege check is judged from the request's RepositoryId and RequestingUserId.
            VerifyCheckoutRecordPrivs(request);

            CheckOutStatus checkOutStatus = new CheckOutStatus();

            checkOutStatus.Record = record;

            DateTime dateTimeNow = DateTime.Now;
            // Possession goes to the user who made the request, while CheckOutUserId records the
            // user performing the checkout.
            checkOutStatus.PossessionUserId = request.RequestingUserId;
            // Both dates come from one DateTime.Now reading; for example, a 7-day request checked
            // out at 09:00 is expected back at 09:00 seven days later.
            checkOutStatus.ExpectedReturnDate = dateTimeNow.AddDays(request.NumberOfDays);
            checkOutStatus.CheckOutDate = dateTimeNow;
            checkOutStatus.CheckOutUserId = _session.User.ID;
            checkOutStatus.Status = CheckOutStatusType.CheckedOut;
            checkOutStatus.Reason = request.Reason;
            // The request's delivery method id is stored as the current location of the record.
            checkOutStatus.CurrentLocationId = request.DeliveryMethodId;
            // The empty-time value marks the checkout as not yet checked in.
            checkOutStatus.CheckInDate = BelviZaEmptyTime.Value;

            DataAccess dataAccess = new DataAccess(_session);

            //save all changes
            dataAccess.Save<CheckOutStatus>(checkOutStatus);

            //delete original record request
            dataAccess.Delete<RecordRequest>(request);

            //log the transaction
            PhysicalRecordsCheckOut physicalRecordsCheckOut = AuditEntry.NewEntry<PhysicalRecordsCheckOut>(_session);
            physicalRecordsCheckOut.Document = Document.FromID(_session, checkOutStatus.DocumentId);
            physicalRecordsCheckOut.UniqueID = checkOutStatus.UniqueId;
            physicalRecordsCheckOut.RepositoryID = checkOutStatus.Record.RepositoryId.ToString(System.Globalization.CultureInfo.InvariantCulture);
            physicalRecordsCheckOut.Save();

            return checkOutStatus;
        }

        public void CheckInRecord(Record record)
        {
            Guard.VerifyArgumentNotNull(record, "record");

            // GetCheckOutItem also applies the VIEW check to the record's id, and its null result
            // is how an item that is not checked out is detected.
            CheckOutStatus checkOutStatus = GetCheckOutItem(record.ID);

            if (checkOutStatus == null)
                throw new ArgumentException("Item is not checked out.");

            // The caller's record is attached so that the audit entry below reads its
            // RepositoryId.
            checkOutStatus.Record = record;
            checkOutStatus.CheckIn();

            //log the transaction
            PhysicalRecordsCheckIn physicalRecordsCheckOut = AuditEntry.NewEntry<PhysicalRecordsCheckIn>(_session);
            physicalRecordsCheckOut.Document = Document.FromID(_session, checkOutStatus.DocumentId);
            physicalRecordsCheckOut.UniqueID = checkOutStatus.UniqueId;
            physicalRecordsCheckOut.RepositoryID = checkOutStatus.Record.RepositoryId.ToString(System.Globalization.CultureInfo.InvariantCulture);
            physicalRecordsCheckOut.Save();
        }
        #endregion Action Methods

        #region Desktop UI Methods
        /// <summary>
        /// These desktop listings run no document-level check; they are scoped only by the current
        /// user's id.
        /// </summary>
        public CheckOutStatusList GetUserCheckedOutItems()
        {
            long userNum = _session.User.ID;
            DataAccess dataAccess = new DataAccess(_session);
            return dataAccess.GetCheckOutItemsForUsernum(userNum);
        }

        /// <summary>
        /// The All variants differ from the per-user ones only in passing the same user id to the
        /// admin queries of DataAccess.
        /// </summary>
        public CheckOutStatusList GetAllCheckedOutItems()
        {
            long userNum = _session.User.ID;
            DataAccess dataAccess = new DataAccess(_session);
            return dataAccess.GetCheckOutItemsForAdminUser(userNum);
        }

        /// <summary>
        /// Each request listing asks for one record type: Original for record requests and Copy for
        /// copy requests.
        /// </summary>
        public RecordRequestList GetUserRecordRequestItems()
        {
            long userNum = _session.User.ID;
            DataAccess dataAccess = new DataAccess(_session);
            return dataAccess.GetRequestItemsForUsernum(userNum, RecordType.Original);
        }

        public RecordRequestList GetAllRecordRequestItems()
        {
            long userNum = _session.User.ID;
            DataAccess dataAccess = new DataAccess(_session);
            return dataAccess.GetRequestItemsForAdminUser(userNum, RecordType.Original);
        }

        public RecordRequestList GetUserCopyRequestItems()
        {
            long userNum = _session.User.ID;
            DataAccess dataAccess = new DataAccess(_session);
            return dataAccess.GetRequestItemsForUsernum(userNum, RecordType.Copy);
        }

        public RecordRequestList GetAllCopyRequestItems()
        {
            long userNum = _session.User.ID;
            DataAccess dataAccess = new DataAccess(_session);
            return dataAccess.GetRequestItemsForAdminUser(userNum, RecordType.Copy);
        }

        public UserPrivilegeList GetUserPrivileges()
        {
            return Utils.GetUserPrivileges(_session);
        }
        #endregion Desktop UI Methods

        #region Custom Item Type Methods 
        /// <summary>
        /// Writes three rows in order, a document row, a page row and a location row, then any
        /// keywords. The document row is saved first because its ID links the other two and is the
        /// returned value. A null keywords list throws, while an empty one is allowed.
        /// </summary>
        public long CreateNewRecord(long docTypeID, long repositoryID, DateTime docDate, ElementList keywords, Element repositoryData)
        {
            Guard.VerifyArgumentNotNull(keywords, "keywords");

            // The check runs before anything is written, so a refused user leaves no partial rows.
            VerifyCreateRecordPrivs(docTypeID, repositoryID);

            TypeRepository typeRepo = TypeRepository.GetRepository(_session.DataSourceName, "");

            EntityType itemDataType = typeRepo.GetType("itemdata");
            EntityItem itemData = typeRepo.CreateItem(_session, itemDataType, true);
            itemData.SetValue("itemtypenum", docTypeID);
            // The group number is taken from the document type so the new row matches it.
            itemData.SetValue("itemtypegroupnum", DocumentType.FromID(_session, docTypeID).DocumentTypeGroupID);
            itemData.SetValue("datestored", DateTime.Now);
            itemData.SetValue("itemdate", docDate);
            itemData.SetValue("usernum", _session.User.ID);
            itemData.Save();

            long docNum = itemData.ID;

            EntityType idpType = typeRepo.GetType("itemdatapage");
            EntityItem idp = typeRepo.CreateItem(_session, idpType, true);
            idp.SetValue("filetypenum", 39L);
            idp.SetValue("itemnum", docNum);
            idp.SetValue("compressfile", 2); //do not compress
            idp.Save();

            EntityType itemLocType = typeRepo.GetType("pritemlocation");
            EntityItem itemLoc = typeRepo.CreateItem(_session, itemLocType, true);
            itemLoc.SetValue("itemnum", docNum);
            itemLoc.SetValue("repositorynum", repositoryID);
            itemLoc.UpdateFromElement(repositoryData);
            itemLoc.Save();

            Document document = Document.FromID(_session, docNum);
            // With no keywords nothing more is stored. Otherwise each element's Name selects the
            // keyword type and its Value gives the text, and all keywords are stored in one call
            // after the loop.
            if (keywords.Count > 0)
            {
                foreach (Element ele in keywords)
                {
                    KeywordType type = KeywordType.GetKeywordTypes(_session.DataSourceName).Find(ele["Name"].ToString());
                    Meldanix.Common.Core.Keywords.Keyword keyword = KeywordType.CreateKeyword(_session, type);
                    keyword.SetNormalizedString(ele["Value"].ToString());
                    keyword.IsNew = true;
                    keyword.IsDirty = true;
                    document.AddKeyword(keyword);
                }
                StorageHandler.StoreKeywordsOnDocument(_session, document, new DocumentStorageProperties());
            }

            // Return the ID of the object that was created
            return docNum;
        }
        #endregion Custom Item Type Methods

        #region Private Methods
        /// <summary>
        /// A missing document and a denied privilege throw the same message, so callers cannot tell
        /// them apart.
        /// </summary>
        private void VerifyDocTypeViewPrivs(long docId)
        {
            Document doc = Document.FromID(_session, docId);
            if (doc == null || !User.GetDocumentTypePrivileges(_session, DocumentPrivilege.View, doc))
            {
                throw new InvalidOperationException("The current user is not authorized to view this document type.");
            }
        }

        private void VerifyCreateRecordPrivs(long docTypeId, long repositoryId)
        {
            bool hasStorePrivs = User.GetDocumentTypePrivileges(_session, DocumentPrivilege.Store, docTypeId);
            bool isAdmin = Utils.HasPrivilege(_session, PrivilegeType.Admin, repositoryId);
            // Both conditions are required; Admin on the repository without Store on the document
            // type is refused, and so is Store without Admin.
            if (!(hasStorePrivs && isAdmin))
            {
                throw new InvalidOperationException("The current user is not authorized to create a record.");
            }
        }

        /// <summary>
        /// Two cases pass. In a Self custody repository the current user must be the requester and
        /// hold any of the four privileges; in any other custody only Manager or Admin passes,
        /// whoever asked. For example, an Agent checking out another user's request in a non-Self
        /// repository is refused.
        /// </summary>
        public void VerifyCheckoutRecordPrivs(RecordRequest recordRequest)
        {
            long repositoryId = recordRequest.RepositoryId;
            // The repository is looked up in the globals list by the request's RepositoryId.
            Repository repository = GetRepositories().Find(repositoryId);

            bool isSelf = repository.Custody == CustodyType.Self;
            bool isRequestor = recordRequest.RequestingUserId == _session.User.ID;
            bool esPrivsForManOrAdmin = Utils.HasPrivilege(_session, PrivilegeType.Manager, repository.ID) || Utils.HasPrivilege(_session, PrivilegeType.Admin, repository.ID);
            bool hasPrivForUserOrAgent = Utils.HasPrivilege(_session, PrivilegeType.User, repository.ID) || Utils.HasPrivilege(_session, PrivilegeType.Agent, repository.ID);

            //two sets of conditions that allow
            bool tSelfESBecomesR = isSelf && isRequestor && (esPrivsForManOrAdmin || hasPrivForUserOrAgent);
            bool tSelfESChecksOut = (!isSelf && esPrivsForManOrAdmin);

            if (!(tSelfESBecomesR || tSelfESChecksOut))
            {
                throw new InvalidOperationException("The current user is not authorized to checkout a record.");
            }
        }
        
        private void VerifyRequestRecordPrivs(long repositoryId)
        {
            Repository repository = GetRepositories().Find(repositoryId);

            // The repository must allow requests. Privileges are checked only in Self custody, so
            // in other custody types any user who reaches this point may request.
            bool tRequestAllowed = repository.AllowRequests;
            bool isSelf = repository.Custody == CustodyType.Self;
            bool hasPriv = Utils.HasPrivilege(_session, PrivilegeType.User, repository.ID) || 
                Utils.HasPrivilege(_session, PrivilegeType.Agent, repository.ID) || 
                Utils.HasPrivilege(_session, PrivilegeType.Manager, repository.ID) || 
                Utils.HasPrivilege(_session, PrivilegeType.Admin, repository.ID);

            //combined conditions
            if(!(tRequestAllowed && (!isSelf || hasPriv)))
            {
                throw new InvalidOperationException("The current user is not authorized to request a record.");
            }
        }
        #endregion Private Methods
    }
}
