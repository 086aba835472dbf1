/*
 * Declares string constants that pair field names with review comment values, all grouped on one
 * struct. Each is a C# const, so its value is copied into any assembly that uses it when that
 * assembly is compiled. Changing a value therefore means rebuilding every consumer, or it keeps
 * using the old text. Most values begin with ReviewComment, while a few later entries are bare
 * words such as Type, Internal or DocumentName. Several imported namespaces are not referenced by
 * anything declared here.
 */
using System;
using System.Diagnostics.Tracing;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Applications.PlanReview.Data
{
    /// <summary>
    /// Const members are static, so the struct has no instance state, and creating one yields an
    /// empty value. The type serves only as a namespace for the keys.
    /// </summary>
    public struct EPlanCommentConstants
    {
        /// <summary>
        /// Comment identity and ownership keys. The constant names and their string values do not
        /// always match word for word, so code that reads data must use the value.
        /// </summary>
        public const string EP_COMMENT_COMMENT_NUM = "ReviewCommentNumber";
		public const string EP_COMMENT_DISPLAY_ID = "ReviewCommentDisplayID";
        public const string EP_COMMENT_PROJECT_NUM = "ReviewProjectNumber";
        public const string EP_COMMENT_USER_NAME = "ReviewCommentUserName";

        public const string EP_COMMENT_PAGE_NUM = "ReviewCommentPageNumber";
        public const string EP_COMMENT_RESOLVED_PAGE_NUM = "ReviewCommentResolvedPageNumber";

        public const string EP_COMMENT_DEPARTMENT_NUM = "ReviewCommentDepartmentNumber";
        public const string EP_COMMENT_DEPARTMENT_NAME = "ReviewCommentDepartmentName";

        public const string EP_COMMENT_TEXT_NUM = "ReviewCommentTextNumber";
        public const string EP_COMMENT_RESOLVED_NUM = "ReviewCommentResolvedNumber";
        public const string EP_COMMENT_RESOLVED_DOC_REV_NUM = "ReviewCommentResolvedRevNumber";
        public const string EP_COMMENT_RESOLVED_USER_NAME = "ReviewCommentResolvedUserName";
        
        /// <summary>
        /// One key holds the flags value as a whole, and no individual flag names are defined
        /// alongside it.
        /// </summary>
        public const string EP_COMMENT_FLAGS = "ReviewCommentFlags";

        public const string EP_COMMENT_TEXT = "ReviewCommentText";
        public const string EP_COMMENT_RESOLVED_TEXT = "ReviewCommentResolvedText";
        public const string EP_COMMENT_RESOLVED_TEXT_DATE = "ReviewCommentResolvedTextDate";
        public const string EP_COMMENT_RESOLVED_DATE_ASTEXT = "ReviewCommentResolvedDateAsText";
        public const string EP_COMMENT_TEXT_TYPE = "ReviewCommentTextType";
        public const string EP_COMMENT_TEXT_DATE = "ReviewCommentTextDate";
        public const string EP_COMMENT_STATUS = "ReviewCommentStatus";
        public const string EP_COMMENT_STATUS_TEXT = "ReviewCommentStatusText";

        public const string EP_COMMENT_DOC_REV_NUM = "ReviewCommentDocRevNumber";
        public const string EP_COMMENT_ITEMNUM = "ReviewCommentDocumentId";
        public const string EP_COMMENT_EPLAN_DOC_NUM = "ReviewCommentEPlanDocumentId";
        
        public const string EP_COMMENT_TEXT_LOCKED = "ReviewCommentTextLocked";
        public const string EP_COMMENT_RESOLVED_TEXT_LOCKED = "ReviewCommentResolvedTextLocked";

        /// <summary>
        /// These values carry no ReviewComment prefix, so they are plain words that could equal
        /// keys used for other data in the same store.
        /// </summary>
        public const string EP_COMMENT_USER_IS_CURRENT = "UserIsCurrent";
        public const string EP_COMMENT_INTERNAL = "Internal";

        public const string EP_COMMENT_DOCUMENT_NAME = "DocumentName";
        public const string EP_COMMENT_TYPE = "Type";
        public const string EP_COMMENT_REVIEW_CYCLE_NUMBER = "ReviewCycleNumber";
        public const string EP_COMMENT_STANDARD_COMMENT_NUM = "ReviewStandardCommentNumer";

        public const string EP_COMMENT_REVIEW_TYPE = "ReviewType";
        public const string COMMENT_STATUS_CHANGE = "ReviewCommentStatusChange";

		/// <summary>
		/// Markup keys are the last group and follow the same pattern of pairing a constant name
		/// with a string key.
		/// </summary>
		public const string EP_COMMENT_MARKUP_FILEID = "MarkupFileID";
		public const string EP_COMMENT_MARKUP_ID = "MarkupID";
		public const string EP_COMMENT_MARKUP_REVISION_ID = "MarkupRevisionID";
	}
}
