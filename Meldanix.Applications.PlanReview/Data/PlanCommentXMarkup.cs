/*
 * Wraps one eplancommentxmarkup record, which ties a review comment (CommentID) to a markup
 * (MarkupID) inside a markup file (MarkupFileID). The three ID properties read and write the
 * wrapped record directly. The delete flag is held only on this object, not in the record, so it
 * travels only through the element serializer and deserializer. Each static helper builds a fresh
 * PlanCommentDataAccess from the given session and hands its arguments straight to the method of
 * the same name.
 */
using System.Web;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Serialization;
using Meldanix.Types.Emit;
using System.Collections.Generic;


namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Summary description for PlanCommentXMarkup
    /// </summary>
    public class PlanCommentXMarkup : CoreDataObjectContainerSessionBased<eplancommentxmarkup>
    {
        #region Properties

        public PlanCommentXMarkup()
            : base()
        {
            // The flag starts false, so a link built in code does not enable deleting the comment
            // unless a caller or the deserializer sets it.
            IsDeleteReviewCommentWithLinkEnabled = false;
        }

        public PlanCommentXMarkup(Session session) : this()
        {
            // this() runs first, so the flag is already false by the time the session is attached.
            Session = session;
        }

        #region Null Cache

        public PlanCommentXMarkup(Session session, eplancommentxmarkup planCommentXMarkup) : this(session)
        {
            // Replaces the wrapped record, so the ID properties then read and write the caller's
            // eplancommentxmarkup object.
            dataObject = planCommentXMarkup;
        }

        #endregion

        #region Serializers

        /// <summary>
        /// Reads the three IDs by name and reads the flag with FromValue("DeleteComment"), the same
        /// name the serializer's RenameTo gives it. If either name changes, the other must change
        /// too, or the flag will not survive a round trip.
        /// </summary>
        private static ElementDeserializer<PlanCommentXMarkup> _planCommentXMarkupDeserializer = ElementSerializerFactory.BuildDeserializer<PlanCommentXMarkup>()
            .SetProperty("CommentID")
            .SetProperty("MarkupFileID")
            .SetProperty("MarkupID")
            .SetProperty("IsDeleteReviewCommentWithLinkEnabled")
            .FromValue("DeleteComment")
            .CreateDeserializer();
        /// <summary>
        /// Reads the field declared below when the property is called. Field declaration order
        /// therefore does not matter here.
        /// </summary>
        public static ElementSerializer<PlanCommentXMarkup> Serializer => _planCommentXMarkupSerializer;
        public static ElementDeserializer<PlanCommentXMarkup> Deserializer => _planCommentXMarkupDeserializer;
        /// <summary>
        /// Writes IsDeleteReviewCommentWithLinkEnabled under the name DeleteComment, next to the
        /// three IDs.
        /// </summary>
        private static ElementSerializer<PlanCommentXMarkup> _planCommentXMarkupSerializer = ElementSerializerFactory.BuildSerializer<PlanCommentXMarkup>()
            .AddProperty("CommentID")
            .AddProperty("MarkupFileID")
            .AddProperty("MarkupID")
             .AddProperty("IsDeleteReviewCommentWithLinkEnabled")
            .RenameTo("DeleteComment")
            .CreateSerializer();

        #endregion

        /// <summary>
        /// Gets or sets the epcommentnum
        /// </summary>
        public long CommentID { get { return this.dataObject.epcommentnum; } set { this.dataObject.epcommentnum = value; } }

        /// <summary>
        /// Gets or sets the markupitemnum
        /// </summary>
        public long MarkupFileID { get { return this.dataObject.markupitemnum; } set { this.dataObject.markupitemnum = value; } }

        /// <summary>
        /// Gets or sets the markupnum
        /// </summary>
        public long MarkupID { get { return this.dataObject.markupnum; } set { this.dataObject.markupnum = value; } }

        /// <summary>
        /// Gets enabling deletion of review comment with commentxmarkup link in some circumstances. Without the enabling, this will result to an orphan comment.
        /// </summary>
        public bool IsDeleteReviewCommentWithLinkEnabled { get; set; }
        #endregion

        #region Public Static

        /// <summary>
        /// A link is identified by the triple of comment, markup file and markup IDs, and the same
        /// triple is passed to DeleteCommentMarkupLink.
        /// </summary>
        public static void LinkCommentToMarkup(Session session, long commentID, long markupFileID, long markupID)
        {
            PlanCommentDataAccess pcda = new PlanCommentDataAccess(session);
            pcda.LinkCommentToMarkup(commentID, markupFileID, markupID);
        }

        public static void DeleteCommentMarkupLink(Session session, long commentID, long markupFileID, long markupID)
        {
            PlanCommentDataAccess pcda = new PlanCommentDataAccess(session);
            pcda.DeleteCommentMarkupLink(commentID, markupFileID, markupID);
        }

        /// <summary>
        /// Looks up a link by markup file and markup only, without a comment ID.
        /// </summary>
        public static PlanCommentXMarkup GetLinkForMarkup(Session session, long markupFileID, long markupID)
        {
            PlanCommentDataAccess pcda = new PlanCommentDataAccess(session);
            return pcda.GetLinkForMarkup(markupFileID, markupID);
        }

        /// <summary>
        /// The batch form of GetLinkForMarkup, for several markup IDs within one markup file.
        /// </summary>
        public static PlanCommentXMarkupList GetLinksForMarkups(Session session, long markupFileID, IEnumerable<long> markupIDs)
        {
            PlanCommentDataAccess pcda = new PlanCommentDataAccess(session);
            return pcda.GetLinksForMarkups(markupFileID, markupIDs);
        }

        public static long GetLinkedMarkupItemRevision(Session session, long commentID)
        {
            PlanCommentDataAccess pcda = new PlanCommentDataAccess(session);
            return pcda.GetLinkedMarkupItemRevision(commentID);
        }
        /// <summary>
        /// Returns every comment link recorded for one markup file.
        /// </summary>
        public static PlanCommentXMarkupList GetCommentLinksForMarkupLayer(Session session, long markupFileID)
        {
            PlanCommentDataAccess pcda = new PlanCommentDataAccess(session);
            return pcda.GetCommentLinksForMarkupLayer(markupFileID);
        }

        #endregion
    }
}
