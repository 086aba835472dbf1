/*
 * Reports, through one shared instance exposed by an interface-typed property, that a
 * related-document setup lacks common keywords; it is a task configuration issue with a fixed
 * Warning severity.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class RelatedDocumentNoCommonKeywordsConfiguredIssue : IValidationIssue
    {
        public static IValidationIssue Instance
        {
            get { return _instance; }
        }

        private static IValidationIssue _instance = new RelatedDocumentNoCommonKeywordsConfiguredIssue();

        private RelatedDocumentNoCommonKeywordsConfiguredIssue()
        {
        }

        public IValidationCategory Category => ValidationCategories.TaskConfigurationIssue;

        public string Description => Strings.GetString("STR_RC_WF_RELDOC_NO_COMMONKEYS_CONFIGURED");

        public ValidationIssueSeverity Severity => ValidationIssueSeverity.Warning;

        /// <summary>
        /// Unlike most of these issues, a non-null highlight context string is returned.
        /// </summary>
        public object DoctorHightlightContext => "NoRelatedCommonKeywords";
    }
}
