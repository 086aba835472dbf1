using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;

using Meldanix.Core.Collaboration;
using Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications;
using Meldanix.Core.TestsAndSurveys;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    /// <summary>
    /// These virtual columns fill the internal fields below when the row is loaded, and the
    /// auto-name symbols read those fields rather than the rgdocument row.
    /// </summary>
    [VirtualColumn("itemname", DataType.String, 250, Property = "_documentName")]
    [VirtualColumn("itemtypenum", DataType.Numeric, Property = "_documentTypeID")]
    [VirtualColumn("itemdate", DataType.DateTime, Property = "_documentDate")]
    [VirtualColumn("datestored", DataType.DateTime, Property = "_dateStored")]
    [VirtualColumn("usernum", DataType.Numeric, Property = "_userID")]
    public class Document : CoreDataObjectContainerSessionBased<FenteLor.rgdocument>, IDataIndexed, IDataIndexedById, IDataIndexedByName, IAutoNameable
    {
        private List<Int64> _allReadingGroupsContainingDoc;
        internal DocumentUserAssociation _docXUser;
        bool _isNameUndecorated;

        internal string _documentName;
        internal Int64 _documentTypeID;
        internal DateTime _documentDate;
        internal DateTime _dateStored;
        internal Int64 _userID;

        /// <summary>
        /// Upper bounds for the generated localized name: 255 when the long item name system
        /// property is set, 101 otherwise.
        /// </summary>
        private const long LONG_ITEMNAME_LENGTH = 255;
        private const long SHORT_ITEMNAME_LENGTH = 101;

        /// <summary>
        /// The regexes are shared statically so they are built once for all Document instances.
        /// </summary>
        private static Regex _realTimeDateRegEx = AutoNameUtility.RegEx.DocRealTimeSymbols;
        private static Regex _decorationRegEx = AutoNameUtility.RegEx.Decorations;

        #region Enumerations

        /// <summary>
        /// READING REQUIREMENT STATUS
        /// Reading Requirement STATUS - Indicates the Reading Requirement's active or inactive status.
        /// </summary>
        public enum DocumentStatusType
        {
            Active,
            Inactive,
            Normal,
        }

        /// <summary>
        /// SUBMIT STATUS
        /// Indicates the document submission status of the Reading Requirement
        /// </summary>
        [Flags]
        private enum SubmitStatusFlags : int
        {
            /// <summary>
            /// These bits are packed into the SubmitStatus column, and the AutoSubmit, Reference
            /// and HighPriority properties each toggle only their own bit. For example, a value of
            /// 5 means auto-submit and urgent, but not reference.
            /// </summary>
            SubmitType = 0x0001, // SubmitType - 0: Manual-submit, 1: Auto-submit
            Reference = 0x0002, // Reference - 0: Non-reference, 1: Reference
            HighPriority = 0x0004, // Urgent - 0: Not urgent, 1: Urgent
        }

        /// <summary>
        /// DECISION STATUS
        /// Indicates the approval status decision for a document.
        /// </summary>
        public enum DecisionStatusType
        {
            [GuiVariable("UL0165", "No Requirement")]
            ApprovalNotRequired,

            [GuiVariable("UL0166", "Pending")]
            ApprovalPending,

            [GuiVariable("UL0167", "Approved")]
            Approved,

            [GuiVariable("UL0168", "Rejected")]
            Rejected,

            ApprovingInProgress
        }

        /// <summary>
        /// DOCUMENT VIEW STATUS ENUM
        /// </summary>
        /// <remarks>The order is very important as it determines which status displays if a Document has multiple statuses.</remarks>
        public enum DocumentViewedStatus
        {
            [GuiVariable("KL0206", "Viewed")]
            Viewed,

            [GuiVariable("KL0207", "Partially Viewed")]
            PartiallyViewed,

            [GuiVariable("KL0208", "Not Viewed")]
            NotViewed,

            [GuiVariable("KL0209", "Overdue")]
            Overdue,

            [GuiVariable("KL0012", "Rejected")]
            Rejected
        }

        #endregion Enumberations


        #region Constructors

        public Document()
        {
            Session = null;
            _docXUser = null;
            _documentName = string.Empty;
            _allReadingGroupsContainingDoc = null;
        }

        #endregion


        #region Public Properties

        public Int64 ID
        {
            get { return dataObject.rgdocumentnum; }
            set { dataObject.rgdocumentnum = value; }
        }

        // Get rid of any decoration and expand fields
        private string UndecorateExpandName(string name)
        {
            // Decorations are removed before real-time date symbols are stripped. Each regex runs
            // on the output of the one before it.
            return _realTimeDateRegEx.Replace(_decorationRegEx.Replace(name, string.Empty), string.Empty);
        }

        public Int64 TestID
        {
            get { return dataObject.tstestnum; }
            set { dataObject.tstestnum = value; }
        }

        /// <summary>
        /// Every access reloads the type list for the data source and looks up the type again.
        /// Callers that use it several times repeat that lookup each time.
        /// </summary>
        Core.DocumentType DocumentType
        {
            get
            {
                Core.DocumentTypeList documentTypes = Core.DocumentType.GetDocumentTypes(this.Session.DataSourceName);

                return documentTypes.Find(_documentTypeID);
            }
        }

        public string Name
        {
            get
            {
                if (string.IsNullOrEmpty(_documentName))
                {
                    // The name is only fetched when empty, and the fetched name is marked as still
                    // needing undecoration.
                    Core.Document onbaseDocument = Core.Document.FromID(this.Session, this.OnbaseDocumentID);

                    if (onbaseDocument != null)
                    {
                        _documentName = onbaseDocument.Name;
                        _isNameUndecorated = false;
                    }
                }

                // Undecoration runs at most once per fetched name, so a name is never stripped a
                // second time.
                if (!_isNameUndecorated)
                {
                    _documentName = UndecorateExpandName(_documentName);
                    _isNameUndecorated = true;
                }

                return _documentName;
            }
        }

        public string NameLocalized
        {
            get
            {
                if (this.DocumentType != null)
                {
                    if (this.DocumentType.AutoNameStringLocalized != null)
                    {
                        string retVal = AutoNameUtility.Generate(this, AutoNameUtility.RealTimeSymbolOption.KeepOnSave, false, true, true);

                        long maxLength = SystemProperties.GetSystemProperties(this.Session.DataSourceName).LongItemName
                                                                                    ? LONG_ITEMNAME_LENGTH
                                                                                    : SHORT_ITEMNAME_LENGTH;

                        // Truncation may leave trailing spaces at the cut point, and these are
                        // trimmed. For example, 300 characters are cut to 255, and then a trailing
                        // space is removed.
                        if (retVal.Length > maxLength)
                        {
                            retVal = retVal.Substring(0, (int)maxLength);
                            retVal = retVal.TrimEnd();
                        }

                        return retVal;
                    }

                    return Name;
                }

                // Fall back on the persisted name if we can't instantiate the document type
                Core.Document onbaseDocument = Core.Document.FromID(this.Session, this.OnbaseDocumentID);

                if (onbaseDocument == null)
                {
                    return String.Empty;
                }

                return onbaseDocument.NameLocalized;
            }
        }

        /// <summary>
        /// Each case returns the text for one auto-name token. Unknown tokens fall through and
        /// return null.
        /// </summary>
        string IAutoNameable.GetAutoNameSymbolMember(AutoNameUtility.AutoNameSymbolExpansionOptions options)
        {
            switch (options.Match.Groups["token"].Value)
            {
                case "#":
                    return this.ID.ToString();

                case "C":
                    UserInfo info = CachedUserInfoProvider.GetCachedUserInfo(this.Session.DataSourceName).Find(this._userID);

                    if (info != null)
                    {
                        return info.DisplayName;
                    }
                    else
                    {
                        return null; // this would have led to an error anyway (because we were getting it directly from the current session)
                    }

                case "D1":
                    return DateTimeFormatUtility.ToString(CultureInfo.CurrentCulture, this._dateStored, DateTimeFormat.ShortDate);

                case "I1":
                    return DateTimeFormatUtility.ToString(CultureInfo.CurrentCulture, this._dateStored, DateTimeFormat.DateSortable);

                // The "<" variants hand the date to real-time handling instead of formatting it
                // now, so the result depends on the caller's RealTimeOption.
                case "<D1":
                    return AutoNameUtility.HandleRealTimeDates(options.RealTimeOption, this._dateStored);

                case "D2":
                    return DateTimeFormatUtility.ToString(CultureInfo.CurrentCulture, this._documentDate, DateTimeFormat.ShortDate);

                case "<D2":
                    return AutoNameUtility.HandleRealTimeDates(options.RealTimeOption, this._documentDate);

                case "N":

                    if (options.Localize == false)
                    {
                        // DocumentType is not null-checked here, so this token needs a resolvable
                        // document type.
                        return this.DocumentType.Name;
                    }
                    else
                    {
                        return this.DocumentType.NameLocalized;
                    }

                case "R":
                    // rgdocument table has no column for submitting user's name, use currently logged in user instead
                    if (!string.IsNullOrEmpty(this.Session.User.RealName))
                    {
                        return this.Session.User.RealName;
                    }
                    return this.Session.User.Name;

                case "U":
                    // rgdocument table has no column for submitting user's login ID, use logged in user instead
                    return this.Session.User.Name;

                case "%":
                    return "%";
            }

            return null;
        }

        string IAutoNameable.AutoNameString => this.DocumentType.AutoNameString;

        string IAutoNameable.AutoNameStringLocalized => this.DocumentType.AutoNameStringLocalized;
        
        Regex IAutoNameable.AutoNameRegex => AutoNameUtility.RegEx.DocumentAutoName;

        public Int64 ReadingGroupID
        {
            get { return dataObject.readinggroupnum; }
            set { dataObject.readinggroupnum = value; }
        }

        public Int64 OnbaseDocumentID
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }

        public Int64 DocumentRevision
        {
            get { return dataObject.docrevnum; }
            set { dataObject.docrevnum = value; }
        }

        public DocumentStatusType DocumentStatus
        {
            get { return (DocumentStatusType)dataObject.documentstatus; }
            set { dataObject.documentstatus = Convert.ToInt64(value); }
        }

        public DecisionStatusType DecisionStatus
        {
            get { return (DecisionStatusType)dataObject.decisionstatus; }
            set { dataObject.decisionstatus = Convert.ToInt64(value); }
        }

        public DateTime DecisionDate
        {
            get { return dataObject.decisiondate; }
            set { dataObject.decisiondate = value; }
        }

        public DateTime DateActivated
        {
            get { return dataObject.dateactivated; }
            set { dataObject.dateactivated = value; }
        }

        public DateTime DateDeactivated
        {
            get { return dataObject.datedeactivated; }
            set { dataObject.datedeactivated = value; }
        }

        public Int64 SubmitUserID
        {
            get { return dataObject.submitusernum; }
            set { dataObject.submitusernum = value; }
        }

        private Int64 SubmitStatus
        {
            get { return dataObject.submitstatus; }
            set { dataObject.submitstatus = value; }
        }

        public bool AutoSubmit
        {
            // The other flag bits are kept untouched. Only the SubmitType bit is tested or
            // changed.
            get { return (SubmitStatus & Convert.ToInt64((Int64)SubmitStatusFlags.SubmitType)) != 0; }
            set
            {
                if (value)
                {
                    SubmitStatus |= Convert.ToInt64((Int64)SubmitStatusFlags.SubmitType);
                }
                else
                {
                    SubmitStatus &= ~Convert.ToInt64((Int64)SubmitStatusFlags.SubmitType);
                }
            }
        }

        public bool Reference
        {
            get { return (SubmitStatus & Convert.ToInt64((Int64)SubmitStatusFlags.Reference)) != 0; }
            set
            {
                if (value)
                {
                    SubmitStatus |= Convert.ToInt64((Int64)SubmitStatusFlags.Reference);
                }
                else
                {
                    SubmitStatus &= ~Convert.ToInt64((Int64)SubmitStatusFlags.Reference);
                }
            }
        }

        public bool HighPriority
        {
            get { return (SubmitStatus & Convert.ToInt64((Int64)SubmitStatusFlags.HighPriority)) != 0; }
            set
            {
                if (value)
                {
                    SubmitStatus |= Convert.ToInt64((Int64)SubmitStatusFlags.HighPriority);
                }
                else
                {
                    SubmitStatus &= ~Convert.ToInt64((Int64)SubmitStatusFlags.HighPriority);
                }
            }
        }

        private Boolean _deadlineAdjusted;
        public Boolean DeadlineAdjusted
        {
            get { return _deadlineAdjusted; }
            // This setter ignores the value it is given. Any assignment sets the flag to true, and
            // assigning false never clears it.
            set { _deadlineAdjusted = true; }
        }

        public DateTime DeadlineDate
        {
            get { return dataObject.deadlinedate; }
            set { dataObject.deadlinedate = value; }
        }

        public DateTime AvailableDate
        {
            get { return dataObject.availabledate; }
            set { dataObject.availabledate = value; }
        }

        public string AdminComment
        {
            get { return dataObject.admincomment; }
            set { dataObject.admincomment = value; }
        }

        #endregion 

        #region Public Members

        public DocumentApprovalList GetApprovals()
        {
            DataAccess da = new DataAccess(this.Session);

            DocumentApprovalList docApprovalList = da.GetDocumentApprovalsForDocument(this.ID);

            // Approvals whose approval group user cannot be resolved are gathered first and
            // removed afterwards, because removing them while enumerating the same list would
            // throw.
            DocumentApprovalList docsNotMapedToGroup = new DocumentApprovalList();

            foreach (DocumentApproval docApproval in docApprovalList)
            {
                if (docApproval.GetApprovalGroupUser() == null)
                {
                    docsNotMapedToGroup.Add(docApproval);
                }
            }

            foreach (DocumentApproval docApproval in docsNotMapedToGroup)
            {
                docApprovalList.Remove(docApproval);
            }

            return docApprovalList;
        }

        public ApprovalGroupList GetApprovalGroups()
        {
            DataAccess da = new DataAccess(this.Session);

            DocumentApprovalList docApprovalList = da.GetDocumentApprovalsForDocument(this.ID);

            ApprovalGroupList approvalGroupList = da.GetApprovalGroups(this.ReadingGroupID);
            ApprovalGroupList docApprovalGroupList = new ApprovalGroupList();

            for (int i = 0; i < docApprovalList.Count; i++)
            {
                DocumentApproval d = docApprovalList[i];
                // Find may add a null when an approval's group is not among this reading group's
                // approval groups.
                docApprovalGroupList.Add(approvalGroupList.Find(d.ApprovalGroupID));
            }

            return docApprovalGroupList;
        }

        public ReadingGroup GetReadingGroup()
        {
            ReadingGroupList allReadingGroups = CollaborationGlobals.GetReadingGroups(this.Session.DataSourceName);

            return allReadingGroups.Find(this.ReadingGroupID);
        }

        public AdminUser GetSubmitUser()
        {
            AdminUserList allAdminUsers = CollaborationGlobals.GetAdminUsers(this.Session.DataSourceName);

            return allAdminUsers.Find(this.SubmitUserID, this.ReadingGroupID);
        }

        public DocumentUserAssociationList GetUserAssociations()
        {
            DataAccess da = new DataAccess(this.Session);

            return da.GetAssociationsFromDocument(this);
        }

        /// <summary>
        /// IsNew decides between insert and update, so a loaded row must not have IsNew set or it
        /// would be inserted a second time.
        /// </summary>
        public void Save()
        {
            DataAccess da = new DataAccess( this.Session );
            
            // If we have an ID we have been loaded from the database
            if ( this.IsNew == false )
            {
                // Do an update
                da.Update<Document>( this );
            }
            else
            {
                // This is a new Document, do an insert
                da.Insert<Document>( this );
            }
        }

        public void RemoveReadingRequirementForUser(Int64 obUserID)
        {
            DataAccess da = new DataAccess( this.Session );
            DocumentUserAssociation docXUser = da.GetAssociationForDocAndUser(this, obUserID);

            // Hold this value for any error messages that need to be thrown.
            _docXUser = docXUser;

            if (docXUser == null)
            {
                throw new KTUnknownException(GetMissingAssociationErrorMsg(obUserID));
            }

            // The history record is saved before the association is deleted, so the removal stays
            // traceable even if the delete fails.
            DocumentUserHistory docHist = KnowledgeTransfer.CreateDocumentUserHistory(docXUser);

            docHist.ReadingRequirementRemoved = true;

            docHist.Save(this);

            docXUser.Delete(this);
        }

        public void ReAdd(Int64 obUserID)
        {
            DataAccess da = new DataAccess( this.Session );
            DocumentUserAssociation docXUser = da.GetAssociationForDocAndUser(this, obUserID);

            // Hold this value for any error messages that need to be thrown.
            _docXUser = docXUser;

            if (docXUser == null)
            {
                throw new KTUnknownException(GetMissingAssociationErrorMsg(obUserID));
            }

            // The ReAdded history is written before the view flags are reset, so it captures the
            // user's previous state.
            DocumentUserHistory docHist = KnowledgeTransfer.CreateDocumentUserHistory( docXUser );
            docHist.ReAdded = true;
            docHist.Save(this);

            docXUser.PartiallyViewed = false;
            docXUser.Viewed = false;
            docXUser.Rejected = false;
            docXUser.DateViewed = BelviZaEmptyTime.Value;
            // Resetting DateAdded to the current data source time also moves the adjusted deadline
            // in IsOverdueForUser for this user.
            docXUser.DateAdded = DataSource.GetDataSourceTime(this.Session.DataSourceName);

            docXUser.Save();

            // Update the timestamp of the test
            Test.ResetTestScores(this.Session, this.TestID, obUserID);

            DocumentAddedToReadingGroupNotification notify = new DocumentAddedToReadingGroupNotification(this);

            notify.singleUserID = obUserID;
            notify.Send();
        }

        public void MarkAsPartiallyViewed(Int64 obUserID)
        {
            DataAccess da = new DataAccess( this.Session );
            DocumentUserAssociation docXUser = da.GetAssociationForDocAndUser(this, obUserID);

            // Hold this value for any error messages that need to be thrown.
            _docXUser = docXUser;

            if (docXUser == null)
            {
                throw new KTUnknownException(GetMissingAssociationErrorMsg(obUserID));
            }

            docXUser.PartiallyViewed = true;
            docXUser.Save();
        }

        public void MarkAsViewed(Int64 obUserID)
        {
            DataAccess da = new DataAccess( this.Session );
            DocumentUserAssociation docXUser = da.GetAssociationForDocAndUser(this, obUserID);

            // Hold this value for any error messages that need to be thrown.
            _docXUser = docXUser;

            if (docXUser == null)
            {
                throw new KTUnknownException(GetMissingAssociationErrorMsg(obUserID));
            }

            docXUser.Viewed = true;
            docXUser.Save();
        }

        public void MarkAsImportant(Int64 obUserID, Boolean isImportant)
        {
            DataAccess da = new DataAccess(this.Session);
            DocumentUserAssociation docXUser = da.GetAssociationForDocAndUser(this, obUserID);

            // Hold this value for any error messages that need to be thrown.
            _docXUser = docXUser;

            if (docXUser == null)
            {
                throw new KTUnknownException(GetMissingAssociationErrorMsg(obUserID));
            }

            docXUser.Important = isImportant;
            docXUser.Save();
        }

        public bool IsRejectableByUser(Int64 userID)
        {
            bool rejectable = false;
            
            DataAccess da = new DataAccess(this.Session);

            DocumentUserAssociation docXUser = da.GetAssociationForDocAndUser(this, userID);

            if (docXUser != null)
            {
                rejectable = docXUser.AllowRejection;
            }

            return rejectable;
        }

        public void MarkAsRejected(Int64 obUserID, string rejectReason)
        {
            DataAccess da = new DataAccess(this.Session);
            DocumentUserAssociation docXUser = da.GetAssociationForDocAndUser(this, obUserID);

            // Hold this value for any error messages that need to be thrown.
            _docXUser = docXUser;

            if (docXUser == null)
            {
                throw new KTUnknownException(GetMissingAssociationErrorMsg(obUserID));
            }

            // An association that is not rejectable lands in the same exception as one that is
            // already rejected, so that message also covers that case.
            if (!docXUser.Rejected && this.IsRejectableByUser(obUserID))
            {
                if (this.GetReadingGroup().RejectionReasonRequired)
                {
                    // Only null is refused here. An empty string counts as a reason and is saved.
                    if (rejectReason != null)
                    {
                        ReadingDocumentRejection newRejection = new ReadingDocumentRejection();
                        newRejection.OnbaseDocumentID = this.OnbaseDocumentID;
                        newRejection.DocumentRevision = this.DocumentRevision;
                        newRejection.RejectReason = rejectReason;
                        newRejection.SessionObject = this.Session;
                        newRejection.UserID = obUserID;
                        newRejection.IsNew = true;

                        newRejection.Save();
                    }
                    else
                    {
                        throw new KTInvalidOperationException(
                            string.Format("OnBase User #{0} did not input a valid rejection reason for document #{1} (RG DocID {2})",
                                obUserID,
                                this.OnbaseDocumentID,
                                this.ID)
                        );
                    }
                }

                // When the reading group does not require a reason, the rejection is still
                // recorded, with no rejection row.
                docXUser.Rejected = true;
                docXUser.Save();

                var cNotify = new DocumentRejectedByReadingGroupUserNotification(obUserID, this, rejectReason);
                cNotify.Send();
            }
            else
            {
                throw new KTUnknownException(
                    string.Format("OnBase User #{0} has already rejected document #{1} (RG DocID {2})",
                        obUserID,
                        this.OnbaseDocumentID,
                        this.ID)
                );
            }
        }

        public bool IsImportantForUser(Int64 obUserID)
        {
            // getDocXUser reuses the cached association when it belongs to the same user, so the
            // returned flags may be older than the database after a change elsewhere.
            DocumentUserAssociation docXUser = this.getDocXUser(obUserID);

            if (docXUser == null)
            {
                throw new KTUnknownException(GetMissingAssociationErrorMsg(obUserID));
            }

            return docXUser.Important;
        }

        public bool IsViewedByUser(Int64 obUserID)
        {
            DocumentUserAssociation docXUser = this.getDocXUser(obUserID);

            if (docXUser == null)
            {
                throw new KTUnknownException(GetMissingAssociationErrorMsg(obUserID));
            }

            return docXUser.Viewed;
        }

        public bool IsRejectedByUser(Int64 obUserID)
        {
            DocumentUserAssociation docXUser = this.getDocXUser(obUserID);

            if (docXUser == null)
            {
                throw new KTUnknownException(GetMissingAssociationErrorMsg(obUserID));
            }

            return docXUser.Rejected;
        }

        public string RejectionReasonforUser(Int64 obUserID)
        {
            string rejectReason = String.Empty;

            DataAccess da = new DataAccess(this.Session);

            ReadingDocumentRejection rejection = da.GetRejectionReasonforDocAndUser(this, obUserID);

            if (rejection != null)
            {
                rejectReason = rejection.RejectReason;
            }

            return rejectReason;
        }

        public DateTime DateViewedByUser(Int64 obUserID)
        {
            DocumentUserAssociation docXUser = this.getDocXUser(obUserID);

            if (docXUser == null)
            {
                throw new KTUnknownException(GetMissingAssociationErrorMsg(obUserID));
            }

            return docXUser.DateViewed;
        }

        public DateTime DateAddedForUser(Int64 obUserID)
        {
            DocumentUserAssociation docXUser = this.getDocXUser(obUserID);

            if (docXUser == null)
            {
                throw new KTUnknownException(GetMissingAssociationErrorMsg(obUserID));
            }

            return docXUser.DateAdded;
        }

        public bool IsPartiallyViewedByUser(Int64 obUserID)
        {
            DocumentUserAssociation docXUser = this.getDocXUser(obUserID);

            if (docXUser == null)
            {
                throw new KTUnknownException(GetMissingAssociationErrorMsg(obUserID));
            }

            return docXUser.PartiallyViewed;
        }

        public TimeSpan TimeRemainingForUser(Int64 obUserID)
        {
            // One year stands in for "no time limit" when there is no deadline or the user has
            // already viewed it. Otherwise the result is negative once the deadline has passed.
            if (BelviZaEmptyTime.IsBelviZaNull(this.DeadlineDate) || this.IsViewedByUser(obUserID))
            {
                return new TimeSpan(365, 0, 0, 0);
            }

            return this.DeadlineDate - DataSource.GetDataSourceTime(this.Session.DataSourceName);
        }

        /// <summary>
        /// Returns whether not this Document meets the following overdue criteria:
        /// Deadline != OnBase Null and Today's Date > Deadline.
        /// DocumentUserAssociation Viewed== false AND Rejected == false.  It doesn't matter
        /// if it's Partially Viewed.
        /// </summary>
        /// <param name="obUserID">OnBase User ID</param>
        /// <returns>TRUE if the document is overdue AND hasn't been viewed OR rejected.
        /// FALSE otherwise.
        /// </returns>
        public bool IsOverdueForUser(Int64 obUserID)
        {
            DocumentUserAssociation docXUser = this.getDocXUser(obUserID);

            if (docXUser == null)
            {
                throw new KTUnknownException(GetMissingAssociationErrorMsg(obUserID));
            }

            return this.IsOverdueForUser(docXUser);
        }

        /// <summary>
        /// Returns whether not this Document meets the following overdue criteria:
        /// Deadline != OnBase Null and Today's Date > Deadline.
        /// DocumentUserAssociation Viewed== false AND Rejected == false.  It doesn't matter
        /// if it's Partially Viewed.
        /// </summary>
        /// <param name="docAssociation">Association between this document and the user</param>
        /// <returns>TRUE if the document is overdue AND hasn't been viewed OR rejected.
        /// FALSE otherwise.
        /// </returns>
        public bool IsOverdueForUser(DocumentUserAssociation docAssociation)
        {
            bool isOverdue = false;

            if (!BelviZaEmptyTime.IsBelviZaNull(this.DeadlineDate) 
                && !docAssociation.Viewed 
                && !docAssociation.Rejected)
            {
                DateTime deadlineDate = this.DeadlineDate;

                // The Base Deadline Date is calculated when the Document
                // is first created. However, due to Expanding dates, 
                // it's possible that, when a user is Readded, the 
                // Document Activated Date is now OLDER than the User's
                // Date Added Date. 
                // If this condition is met, the Document is NOT considered
                // overdue for the new user. With Expanding dates, the Document's
                // date activated date seemingly stays consistent
                // while the End Date is updated each time. However, in reality the
                // old row is DEactivated and a new row, with the updated End Date,
                // is Activated. This causes the Document's Date Activated 
                // to not be consistent if we're looking at a Readded user

                DateTime documentStartDate = BelviZaEmptyTime.IsBelviZaNull(this.AvailableDate.Date)
                                                ? DateActivated
                                                : AvailableDate;

                // Adjust the Deadline Date property of this document
                // ONLY if this method hasn't been called since the instance
                // of the Document object this method was called from
                // was instantiated. In the event that this method hasn't
                // been called, the Deadline Updated flag will be false.
                // I.e. first time the method is being called = one-off'ed
                // document, so go ahead and adjust the delinquency if needed.

                if (!DeadlineAdjusted)
                {
                    // Is the document start date in the future based on the user's DateAdded (i.e.
                    // is this an expanding, readded document)? If so, calculate how much time passed
                    // since the document has been activated. Then, find the Date Activated associated with
                    // the user and update the Deadline Date using that value. 
                    if (documentStartDate < docAssociation.DateAdded)
                    {
                        // For example, with a start of the 1st, DateAdded on the 11th and a
                        // deadline on the 20th, the user's deadline moves to the 30th.
                        TimeSpan spanSinceActivation = docAssociation.DateAdded
                                                       - documentStartDate;

                        deadlineDate += spanSinceActivation;
                    }
                }

                // Only whole dates are compared, so a document becomes overdue on the day after
                // the deadline, not at its exact time.
                if (DataSource.GetDataSourceTime(this.Session.DataSourceName).Date > deadlineDate.Date)
                {
                    isOverdue = true;
                }
            }

            return isOverdue;
        }

        public DocumentViewedStatus ViewedStatus
        {
            get
            {
                long userId = this.Session.User.ID;
                DocumentUserAssociation docXUser = this.getDocXUser(userId);

                if (docXUser == null)
                {
                    throw new KTUnknownException(GetMissingAssociationErrorMsg(userId));
                }

                //the order of these tests is EXTREMELY important - it determines which status is shown,
                //if a Document has multiple.  Rather than try to write inline commands for this, just do
                //a simple switch statement so people can understand and appreciate the thought that went
                //into this code :)  If a document is Viewed, that's the most important status - then
                //Overdue, then Partially Viewed, then Rejected.

                DocumentViewedStatus returnValue = DocumentViewedStatus.NotViewed;

                // Overdue is checked before PartiallyViewed and Rejected, but IsOverdueForUser
                // already excludes rejected associations, so an overdue result never hides a
                // rejection.
                if (docXUser.Viewed)
                {
                    returnValue = DocumentViewedStatus.Viewed;
                }
                else if (this.IsOverdueForUser(userId))
                {
                    returnValue = DocumentViewedStatus.Overdue;
                }
                else if (docXUser.PartiallyViewed)
                {
                    returnValue = DocumentViewedStatus.PartiallyViewed;
                }
                else if (docXUser.Rejected)
                {
                    returnValue = DocumentViewedStatus.Rejected;
                }

                return returnValue;
            }
        }

        public TestStatusIcon GetTestStatus()
        {
            return Test.GetStatusIcon(this.Session, this.TestID, this.ID);
        }

        public void ApproveDocument(Int64 obUserID)
        {
            // Pending and in-progress documents pass these checks. Only the listed final states
            // are refused.
            if (DecisionStatus == DecisionStatusType.Approved)
            {
                throw new KTApprovalException("Cannot approve document. The document is already approved.");
            }

            if (DecisionStatus == DecisionStatusType.ApprovalNotRequired)
            {
                throw new KTApprovalException("Cannot approve document. The document does not require approval.");
            }

            if (DecisionStatus == DecisionStatusType.Rejected)
            {
                throw new KTApprovalException("Cannot approve document. The document has already been rejected.");
            }

            DataAccess da = new DataAccess(this.Session);
            // GetApprovals leaves out approvals with no resolvable group user, so those never
            // block or count toward approval.
            DocumentApprovalList allDocApprovals = GetApprovals();

            for (int i = 0; i < allDocApprovals.Count; i++)
            {
                DocumentApproval d = allDocApprovals[i];

                if (d.UserID == obUserID)
                {
                    // A user's approval that is already decided, including group-approved, is left
                    // unchanged, and the document is not saved for it.
                    if (d.Status == DocumentApproval.DecisionStatusType.Pending || d.Status == DocumentApproval.DecisionStatusType.InProgress)
                    {
                        d.Status = DocumentApproval.DecisionStatusType.Approved;
                        d.DecisionDate = DataSource.GetDataSourceTime(Session.DataSourceName);
                        d.Save(this);

                        ApprovalGroup approvalGroup = d.GetApprovalGroup();

                        if (d.AllowOne)
                        {
                            // One approval in approval group is needed - if the user is the first approver,
                            // set the remaining users in the approval group to Group Approved.
                            groupUpdateDocumentStatus(approvalGroup, allDocApprovals, obUserID, DocumentApproval.DecisionStatusType.GroupApproved);
                        }

                        // The group-approved statuses above are written to the same list objects
                        // checkDocumentApproved reads, so they count straight away.
                        ApprovalGroupUserList allAGUsers = da.GetApprovalGroupUsers();

                        // check that this doc has been approved
                        if (checkDocumentApproved(allDocApprovals, allAGUsers))
                        {
                            this.DecisionStatus = DecisionStatusType.Approved;
                            this.DecisionDate = DataSource.GetDataSourceTime(Session.DataSourceName);
                            // Reading requirements and notifications are only created once the
                            // whole document is approved, never after a partial approval.
                            KnowledgeTransfer.CreateDocumentUserAssociations(this.Session, this, this.GetReadingGroup());
    
                            DocumentApprovedByApprovalGroupNotification notify = new DocumentApprovedByApprovalGroupNotification(this);
                            notify.Send();

                            DocumentAddedToReadingGroupNotification notifyUser = new DocumentAddedToReadingGroupNotification(this);
                            notifyUser.Send();
                        }
                        else
                        {
                            this.DecisionStatus = DecisionStatusType.ApprovingInProgress;
                        }

                        this.Save();
                    }
                }
            }
        }

        public void RejectDocument(Int64 obUserID)
        {
            if (this.DecisionStatus == DecisionStatusType.Approved)
            {
                throw new KTApprovalException("Cannot reject document. The document has already been approved.");
            }

            if (this.DecisionStatus == DecisionStatusType.ApprovalNotRequired)
            {
                throw new KTApprovalException("Cannot reject document. The document does not require approval.");
            }

            if (this.DecisionStatus == DecisionStatusType.Rejected)
            {
                throw new KTApprovalException("Cannot reject document. The document is already rejected.");
            }

            DataAccess da = new DataAccess(this.Session);
            // Unlike approval, this reads every approval row, including rows with no resolvable
            // group user.
            DocumentApprovalList allDocApprovals = da.GetDocumentApprovalsForDocument(this.ID);

            for (int i = 0; i < allDocApprovals.Count; i++)
            {
                DocumentApproval d = allDocApprovals[i];

                if (d.UserID == obUserID)
                {
                    d.Status = DocumentApproval.DecisionStatusType.Rejected;
                    d.DecisionDate = DataSource.GetDataSourceTime(Session.DataSourceName);
                    d.Save( this );

                    ApprovalGroup approvalGroup = d.GetApprovalGroup();

                    // The propagation is the reverse of approval: one rejection marks the rest of
                    // the group only when every member must approve.
                    if (!d.AllowOne)
                    {
                        // All users in approval group need to approve - if the user is the first approver,
                        // set the remaining users in the approval group to Group Rejected.
                        groupUpdateDocumentStatus(approvalGroup, allDocApprovals, obUserID, DocumentApproval.DecisionStatusType.GroupRejected);
                    }

                    DocumentRejectedByApprovalGroupNotification notify = new DocumentRejectedByApprovalGroupNotification(this);
                    notify.Send();

                    // A single rejection rejects the whole document, whatever the other groups
                    // decided.
                    this.DecisionStatus = DecisionStatusType.Rejected;
                    this.DecisionDate = DataSource.GetDataSourceTime(Session.DataSourceName);
                    this.Save();
                }
            }
        }

        /// <summary>
        /// Used by the Knowledge Transfer scheduled job.  We've already upgraded the replacement document(s) to the inserted doc,
        /// now it's time to merge Reading Groups and Deadline date
        /// </summary>
        /// <param name="newDoc">Document from incoming stream that replaces an existing one</param>
        public bool MergeDocument(Document newDoc)
        {
            bool success = true;
            // Only the same document and revision can be merged. On a mismatch, nothing changes
            // and false is returned.
            if ((this.OnbaseDocumentID != newDoc.OnbaseDocumentID) || (this.DocumentRevision != newDoc.DocumentRevision))
            {
                success = false;
            }
            else
            {
                // The && operators bind more tightly than ||, so a missing current deadline is
                // always replaced, even by an empty or disabled new deadline. A present deadline
                // is only replaced by an earlier, non-empty one from a group whose MustReadByDays
                // is not -1.
                if ( BelviZaEmptyTime.IsBelviZaNull(this.DeadlineDate) || (this.DeadlineDate > newDoc.DeadlineDate ) && (newDoc.GetReadingGroup().MustReadByDays != -1) && !BelviZaEmptyTime.IsBelviZaNull(newDoc.DeadlineDate))
                {
                    // We are keeping the earliest deadline when we do KT doc replacement upgrades!
                    this.DeadlineDate = newDoc.DeadlineDate;
                }

                // After we know we have successfully merged documents, we should update the readingGroups list - we
                // keep track of readingGroups this document is in (for admin users only) after replacements.
                if (this._allReadingGroupsContainingDoc == null)
                {
                    // The list is seeded with this document's own group, so the first merge
                    // records both groups.
                    this._allReadingGroupsContainingDoc = new List<Int64>();
                    this._allReadingGroupsContainingDoc.Add(ReadingGroupID);
                }

                // Duplicates are not filtered, so the same group merged twice appears twice in the
                // joined names.
                this._allReadingGroupsContainingDoc.Add(newDoc.ReadingGroupID);

            }
            return success;
        }

        public string GetAllReadingGroupsforDocument()
        {
            // if the list is null or empty, just return the current RG.
            if (_allReadingGroupsContainingDoc == null || _allReadingGroupsContainingDoc.Count == 0)
            {
                return this.GetReadingGroup().NameLocalized;
            }

            StringBuilder sb = new StringBuilder(_allReadingGroupsContainingDoc.Count * 50); // Assume names around 50 chars per RG ID
            ReadingGroupList rgList = CollaborationGlobals.GetReadingGroups(this.Session.DataSourceName);
            
            foreach (Int64 rgID in _allReadingGroupsContainingDoc)
            {
                ReadingGroup readingGroup = rgList.Find(rgID);
                if (readingGroup != null)
                {
                    sb.AppendFormat("{0},", readingGroup.NameLocalized);
                }
            }
            if (sb.Length == 0)
            {
                return string.Empty;
            }
            else
            {
                // The trailing comma added after the last name is dropped.
                return sb.ToString(0, sb.Length - 1);
            }
        }

        /// <summary>
        /// The approving user is skipped, so only the other members' rows in this approval group
        /// are overwritten with the given group status.
        /// </summary>
        private void groupUpdateDocumentStatus(ApprovalGroup approvalGroup, DocumentApprovalList allDocApprovals, Int64 approvingUserOnBaseID, DocumentApproval.DecisionStatusType status)
        {
            ApprovalGroupUserList thisAGUsers = approvalGroup.GetGroupUsers();

            for (int m = 0; m < thisAGUsers.Count; m++)
            {
                ApprovalGroupUser thisAGUser = thisAGUsers[m];

                if (thisAGUser.UserID != approvingUserOnBaseID)
                {
                    for (int n = 0; n < allDocApprovals.Count; n++)
                    {
                        DocumentApproval docApproval = allDocApprovals[n];

                        if (docApproval.UserID == thisAGUser.UserID
                            && docApproval.ApprovalGroupID == approvalGroup.ID)
                        {
                            docApproval.Status = status;
                            docApproval.Save(this);
                        }
                    }
                }
            }
        }

        internal Boolean checkDocumentApproved(DocumentApprovalList allDocApprovals, ApprovalGroupUserList allAGUsers)
        {
            Boolean allApproved = true;

            // Any approval that is neither decided nor rejected is judged by its approval group
            // user's status. Find must succeed for it, because a missing user would throw here.
            for (int m = 0; m < allDocApprovals.Count; m++)
            {
                DocumentApproval docApproval = allDocApprovals[m];

                // group approval to allow One will only supply one record with a Approved status
                if (docApproval.Status == DocumentApproval.DecisionStatusType.Approved 
                    || docApproval.Status == DocumentApproval.DecisionStatusType.GroupApproved)
                {
                    continue;
                }
                else if (docApproval.Status == DocumentApproval.DecisionStatusType.Rejected 
                    || docApproval.Status == DocumentApproval.DecisionStatusType.GroupRejected)
                {
                    // this shouldn't happen
                    allApproved = false;
                    break;
                }

                // query for approval group user ID match
                ApprovalGroupUser aGU = allAGUsers.Find(docApproval.UserID, docApproval.ApprovalGroupID);

                // test for not approved
                if (aGU.Status == ApprovalGroupUser.UserStatusType.Active)
                {
                    allApproved = false;
                    break;
                }
            }

            return allApproved;
        }

        public DocumentUserAssociation getDocXUser(Int64 obUserID)
        {
            // A single association is cached per instance and replaced whenever a different user
            // is asked for, so lookups that alternate between users reload each time.
            if (_docXUser == null
                || obUserID != _docXUser.UserID)
            {
                DataAccess da = new DataAccess(this.Session);

                _docXUser = da.GetAssociationForDocAndUser(this, obUserID);
            }

            return _docXUser;
        }

        #endregion Public Members
        
        #region Private Members

        private string GetMissingAssociationErrorMsg( Int64 obUserID )
        {
            StringBuilder sb = new StringBuilder();

            sb.Append( "OnBase User #" );
            sb.Append( obUserID );
            sb.Append( " does not have access to document #" );
            sb.Append( this.OnbaseDocumentID );
            sb.Append( " (RG DocID " );
            sb.Append( ID );
            sb.Append( ")" );

            return sb.ToString();
        }
        #endregion
    }
}
