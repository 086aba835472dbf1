/*
 * Reports, through one shared instance reachable through the IValidationIssue-typed Instance
 * property, that related-document settings are not configured; a task configuration issue with
 * Information severity.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class RelatedDocumentSettingsNotConfiguredIssue : IValidationIssue
    {
        public static IValidationIssue Instance
        {
            get { return _instance; }
        }

        private static IValidationIssue _instance = new RelatedDocumentSettingsNotConfiguredIssue();

        private RelatedDocumentSettingsNotConfiguredIssue()
        {
        }

        public IValidationCategory Category => ValidationCategories.TaskConfigurationIssue;

        public string Description => Strings.GetString("STR_RC_WF_RELDOC_SETTINGS_NOT_CONFIGURED");

        public ValidationIssueSeverity Severity => ValidationIssueSeverity.Information;

        /// <summary>
        /// Unlike most of these issues, returns a string context instead of null.
        /// </summary>
        public object DoctorHightlightContext => "NoRelatedDocumentSettings";
    }
}
