/*
 * Wraps one eplancomment record for a session and adds plan-review comment operations on top of
 * it. The field properties pass straight through to the record, while StatusText and several
 * read-only flags are derived from its status, itemnum and flags values. Locking goes through
 * LockManager, with this object acting as the ILockable; the lock is keyed by a comment ID stored
 * in _lockKeyId just before each lock call. The static methods each create a PlanCommentDataAccess
 * or a session-only PlanComment and delegate to it, so callers need only a Session and IDs.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.PlanReview.Data
{
    [ElementClass(ElementSerialization.All)]
    public class PlanComment : CoreDataObjectContainerSessionBased<eplancomment>, ILockable
    {
        // These are Flags constant bit values and MUST correspond
        // to the client values. See the client-side Constants.cs file.
        [Flags()]
        public enum CommentFlags : long
        {
            /// <summary>
            /// This is the bit tested by IsInternalOnly; the stored flags value may carry other
            /// bits, and Flags passes them through unchanged.
            /// </summary>
            InternalOnly = 1
        }

        // These are Status values and MUST correspond
        // to the client values. See the client-side Constants.cs file.
        public enum CommentStatus : int
        {
            /// <summary>
            /// Stored in the long Status field; StatusText maps each of these three values to a
            /// localized string.
            /// </summary>
            Open = 1,
            Closed = 2,
            Deleted = 3
        }

        //set as part of acquire lock
        private long _lockKeyId;

        /// <summary>
        /// Leaves Session unset, and the lock, identifier and delete methods all read Session, so
        /// an instance built this way gives them no session.
        /// </summary>
        [Obsolete()]
        public PlanComment() : base()
        {
        }

        public PlanComment(Session session, eplancomment comment)
            : base()
        {
            this.Session = session;
            this.dataObject = comment;
        }

        /// <summary>
        /// Pulls the eplancomment part out of an aggregate query row, so one joined result can
        /// produce this wrapper.
        /// </summary>
        public PlanComment(Session session, Meldanix.Data.StaticQuery.AggregateDataObject ado)
            : base()
        {
            this.Session = session;
            this.dataObject = ado.GetDataObject<eplancomment>();
        }

        /// <summary>
        /// Session-only instance used by the static lock and delete helpers, which need only
        /// Session and the comment ID passed to the instance method.
        /// </summary>
        public PlanComment(Session session)
            : base()
        {
            this.Session = session;
        }

        [ElementField()]
        public long ID
        {
            get
            {
                return this.dataObject.epcommentnum;
            }
            set
            {
                this.dataObject.epcommentnum = value;
            }
        }


        [ElementField()]
        public long ProjectID
        {
            get
            {
                return this.dataObject.epprojectnum;
            }
            set
            {
                this.dataObject.epprojectnum = value;
            }
        }

        [ElementField()]
        public long ItemNum
        {
            get
            {
                return this.dataObject.itemnum;
            }
            set
            {
                this.dataObject.itemnum = value;
            }
        }


        [ElementField()]
        public long UserID
        {
            get
            {
                return this.dataObject.usernum;
            }
            set
            {
                this.dataObject.usernum = value;
            }
        }

        [ElementField()]
        public long ResolvedUserID
        {
            get
            {
                return this.dataObject.resolvedusernum;
            }
            set
            {
                this.dataObject.resolvedusernum = value;
            }
        }

        [ElementField()]
        public long PlanDocID
        {
            get
            {
                return this.dataObject.eplandocnum;
            }
            set
            {
                this.dataObject.eplandocnum = value;
            }
        }

        [ElementField()]
        public CommentFlags Flags
        {
            get
            {
                // Casts the raw long to the enum, so bits with no named member stay set rather
                // than being dropped.
                return (CommentFlags)this.dataObject.flags;
            }
            set
            {
                this.dataObject.flags = (long)value;
            }
        }

        [ElementField()]
        public long Status
        {
            get
            {
                return this.dataObject.status;
            }
            set
            {
                this.dataObject.status = value;
            }
        }

        /// <summary>
        /// Returns an empty string for any status other than 1, 2 or 3, so callers see a blank
        /// value rather than an error.
        /// </summary>
        [ElementField]
        public string StatusText
        {
            get
            {
                string commentStatus = string.Empty;

                // Status is narrowed to int before the enum cast; for example, 2 maps to Closed
                // and yields the localized string for the STR_RC_CLOSED key.
                switch ((CommentStatus)(int)this.Status)
                {
                    case CommentStatus.Closed:
                        commentStatus = Strings.GetString("STR_RC_CLOSED");
                        break;

                    case CommentStatus.Deleted:
                        commentStatus = Strings.GetString("STR_RC_DELETED");
                        break;

                    case CommentStatus.Open:
                        commentStatus = Strings.GetString("STR_RC_OPEN");
                        break;
                }
                return commentStatus;
            }
        }

        public bool CommentIsOpen
        {
            get
            {
                return this.Status == (long)CommentStatus.Open;
            }
        }

        public bool IsDeleted
        {
            get
            {
                return this.Status == (long)CommentStatus.Deleted;
            }
        }

        /// <summary>
        /// A comment with itemnum 0 belongs to the project itself; IsDocumentComment is its exact
        /// opposite, so each comment is exactly one of the two.
        /// </summary>
        public bool IsProjectComment
        {
            get
            {
                return (this.dataObject.itemnum == 0);
            }
        }

        public bool IsDocumentComment
        {
            get
            {
                return (this.dataObject.itemnum != 0);
            }
        }

        public bool IsInternalOnly
        {
            get
            {
                // Tests only the InternalOnly bit: flags of 3 counts as internal only, and flags
                // of 2 does not.
                return (this.dataObject.flags & (long)CommentFlags.InternalOnly) != 0;
            }
        }

        [ElementField()]
        public long DepartmentID
        {
            get
            {
                return this.dataObject.epdepartmentnum;
            }
            set
            {
                this.dataObject.epdepartmentnum = value;
            }
        }

        [ElementField()]
        public long DisplayIDPart
        {
            get
            {
                return this.dataObject.epdisplayidpart;
            }
            set
            {
                this.dataObject.epdisplayidpart = value;
            }
        }

        /// <summary>
        /// Reports whichever comment ID the last Acquire or Release call stored, not this record's
        /// own ID.
        /// </summary>
        public long LockKeyID
        {
            get { return this._lockKeyId; }
        }
        public LockType LockType
        {
            get { return LockType.PlanReviewComment; }
        }
        /// <summary>
        /// Returns the current time on each read; no lock time is stored on this object.
        /// </summary>
        public DateTime LockTime
        {
            get { return DateTime.Now; }
        }
        //not an EPlanComment property, prolly should not be in this class
        public long StandardCommentNumber { get; set; }
        public long StatusChange { get; set; }

        #region Non exposed methods
        /// <summary>
        /// Locks the comment identified by reviewCommentID, which need not match this object's ID,
        /// and reports the display name tied to the returned lock item.
        /// </summary>
        public bool AcquireLockOnComment(long reviewCommentID, out string lockAcquiredUserName)
        {
            bool acquireLockResult = false;

            // This must be set before the LockableItem is built, because this object is passed in
            // as the ILockable whose LockKeyID names what gets locked.
            _lockKeyId = reviewCommentID;

            LockableItem retLockableItem = null;
            LockManager lockMgr = new LockManager(this.Session);
            acquireLockResult = false;
            // TryLock returning true is not enough; the returned item must also show the current
            // user as owner, or the method reports failure.
            if (lockMgr.TryLock(new LockableItem(this.Session, this), out retLockableItem) && retLockableItem.LockStatus == LockStatus.OwnByCurrentUser)
            {
                acquireLockResult = true;
            }

            string acquiredUserName = string.Empty;
            // With no returned item the name stays empty; otherwise it is looked up in the cached
            // user info by the lock's UserID.
            if (retLockableItem != null)
            {
                acquiredUserName = CachedUserInfoProvider.GetCachedUserInfo(this.Session.DataSourceName).Find(retLockableItem.UserID).DisplayName;
            }
            lockAcquiredUserName = acquiredUserName;

            return acquireLockResult;
        }
        /// <summary>
        /// Unlocking targets the comment ID passed in, stored the same way as for locking; the
        /// result is whatever TryUnlock reports.
        /// </summary>
        public bool ReleaseLockOnComment(long reviewCommentID)
        {
            _lockKeyId = reviewCommentID;
            var lockMgr = new LockManager(this.Session);
            return lockMgr.TryUnlock(new LockableItem(this.Session, this));
        }

        public void DeleteReviewComment(long reviewCommentID)
        {
            var pcDataAccess = new PlanCommentDataAccess(this.Session);
            pcDataAccess.DeleteReviewComment(reviewCommentID);
        }
        /// <summary>
        /// Looks up the comment's department in the cached department list and passes it, together
        /// with this comment, to RenderCommentID, which builds the text.
        /// </summary>
        public string GetCommentIdentifier()
        {
            var pcDataAccess = new PlanCommentDataAccess(this.Session);
            return pcDataAccess.RenderCommentID(this, PlanDepartment.GetDepartmentByIDFromCachedList(this.Session, this.DepartmentID));
        }


        /// <summary>
        /// Adds the review comment.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="reviewComment">The review comment.</param>
        /// <returns>AddReviewCommentResultInfo with details of comment created</returns>
        public static AddReviewCommentResultInfo AddReviewComment(Session session, ProjectCommentWithUserAndResolved reviewComment)
        {
            var pcDataAccess = new PlanCommentDataAccess(session);
            return pcDataAccess.AddReviewComment(reviewComment);
        }


        /// <summary>
        /// Adds each comment in order and returns one result per input, then records
        /// standard-comment links for those whose StandardCommentNumber is above 0.
        /// </summary>
        public static List<AddReviewCommentResultInfo> AddReviewComments(Session session, List<ProjectCommentWithUserAndResolved> comments)
        {
            PlanCommentDataAccess pcDataAccess = new PlanCommentDataAccess(session);
            //to associate std comments with review comments, collect them up and call ecdefcommentxcomment AddMultiple 
            PlanDCxCommentList stdCommentList = new PlanDCxCommentList();
            List<AddReviewCommentResultInfo> resultList = new List<AddReviewCommentResultInfo>();
            foreach (var comment in comments)
            {
                resultList.Add(pcDataAccess.AddReviewComment(comment));
                // Example: with three comments where only the second has StandardCommentNumber 12,
                // the result list has three entries and one link with DefCommentID 12 is queued.
                if (comment.Comment.StandardCommentNumber > 0)
                {
                    var dcxc = new PlanDCxComment();
                    // Read after AddReviewComment has run for this comment, so the link uses the
                    // ID the comment holds after the add.
                    dcxc.CommentID = comment.Comment.ID;
                    dcxc.DefCommentID = comment.Comment.StandardCommentNumber;
                    stdCommentList.Add(dcxc);
                }
            }
            // Skips the batch call when no comment has a standard comment.
            if (stdCommentList.Count > 0)
            {
                PlanDCxComment.AddCommentxStandardComment(session, stdCommentList);
            }
            return resultList;
        }


        /// <summary>
        /// Updates the review comment.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="reviewComment">The review comment.</param>
        /// <param name="releaseCommentLock">if set to <c>true</c> [release comment lock].</param>
        public static void UpdateReviewComment(Session session, ProjectCommentWithUserAndResolved reviewComment, bool releaseCommentLock)
        {
            var pcDataAccess = new PlanCommentDataAccess(session);

            // The update runs before the release, so the lock is still held while the change is
            // written; with releaseCommentLock false, the caller keeps the lock.
            pcDataAccess.UpdateReviewComment(reviewComment);
            if (releaseCommentLock)
            {
                ReleaseLockOnComment(session, reviewComment.Comment.ID);
            }
        }

        public static CommentDetails GetCommentDetails(Session session, long commentID)
        {
            var pcDataAccess = new PlanCommentDataAccess(session);
            return pcDataAccess.GetCommentDetailsForCommentID(commentID);
        }

        /// <summary>
        /// Locks by commentID through a fresh session-only PlanComment and returns its result and
        /// holder name.
        /// </summary>
        public static bool AcquireLockOnComment(Session session, long commentID, out string lockAcquiredUserName)
        {
            var pcDataAccess = new PlanCommentDataAccess(session);
            var tmpComment = pcDataAccess.GetCommentDetailsForCommentID(commentID);
            var comment = new PlanComment(session); //get comment for lock acquire call
            return comment.AcquireLockOnComment(commentID, out lockAcquiredUserName);
        }

        /// <summary>
        /// Unlocks by commentID through a fresh session-only instance; no comment row is read.
        /// </summary>
        public static bool ReleaseLockOnComment(Session session, long commentID)
        {
            var comment = new PlanComment(session); //get comment for lock release call
            return comment.ReleaseLockOnComment(commentID);
        }

        /// <summary>
        /// Delegates to the instance method on a session-only object, which passes the ID on to
        /// PlanCommentDataAccess.
        /// </summary>
        public static void DeleteReviewComment(Session session, long commentID)
        {
            var comment = new PlanComment(session);
            comment.DeleteReviewComment(commentID);
        }

        /// <summary>
        /// Return a comment object's content as a plain text string that can be emailed
        /// </summary>
        public static string GetCommentAsTextString(PlanComment comment, PlanUserComment userComment, PlanResolvedComment resolvedComment)
        {
            // Falls back to the two-argument template when there is no resolved comment or its
            // text is null or empty; for example, a resolution with text "Fixed" switches to the
            // RESOLVED template and fills its third placeholder with "Fixed".
            string commentString = null;
            if (resolvedComment == null || string.IsNullOrEmpty(resolvedComment.Text))
            {
                // Both templates take the rendered identifier first and the user comment text
                // second, so comment and userComment must be non-null here.
                commentString = string.Format(Strings.GetString("STR_RC_PLANREVIEWDOC_PLANSETCOMMENT", Strings.StringEscapeType.None),
                                                                       comment.GetCommentIdentifier(),
                                                                       userComment.Text);
            }
            else
            {
                commentString = string.Format(Strings.GetString("STR_RC_PLANREVIEWDOC_PLANSETCOMMENT_RESOLVED", Strings.StringEscapeType.None),
                                                                        comment.GetCommentIdentifier(),
                                                                        userComment.Text,
                                                                        resolvedComment.Text);
            }

            return (commentString);

        }

        #endregion
    }

    /// <summary>
    /// Element-serializable list of PlanComment wrappers with no behavior beyond its base list.
    /// </summary>
    [ElementClass(ElementSerialization.All)]
    public class EPlanCommentList : Meldanix.Data.Legacy.DataObjectList<PlanComment>
    {
        public EPlanCommentList() : base()
        {
        }
    }

}
