namespace Meldanix.Applications.PlanReview.Services
{
    /// <summary>
    /// Everything that went wrong while a plan set was made.
    /// </summary>
    public class PlanSetErrors
    {
        public DocumentMergeErrors MergeErrors { get; } = new DocumentMergeErrors();

        public PlanSetCommentErrors CommentErrors { get; } = new PlanSetCommentErrors();

        /// <summary>
        /// The message of an error nobody expected, which stopped the plan set; null when none.
        /// </summary>
        public string UnExpectedError { get; set; }

        public bool ContainsErrors()
        {
            return MergeErrors.ContainsErrors() || CommentErrors.Count > 0 || !string.IsNullOrEmpty(UnExpectedError);
        }
    }
}
