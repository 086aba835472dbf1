
/*
 * Result of adding a review comment: a success flag plus the comment-number link.
 */
namespace Meldanix.Applications.PlanReview.Data
{
    public class AddReviewCommentResultInfo
    {
        public bool InsertSuccessful { get; set; }

        public EPlanIdLink CommentNumberLink { get; set; } = new EPlanIdLink();
    }
}
