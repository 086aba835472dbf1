/*
 * Reports, as a warning in the task-configuration category, that a task has no related settings
 * configured. One instance, created during type initialization, is exposed through Instance, and
 * no other can be made because the constructor is private. Its highlight context is a fixed
 * string, and its description is fetched from localized strings at each read.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    public class TaskRelatedSettingsNotConfiguredIssue : IValidationIssue
    {
        static TaskRelatedSettingsNotConfiguredIssue _instance = new TaskRelatedSettingsNotConfiguredIssue();
        TaskRelatedSettingsNotConfiguredIssue()
        {
        }

        #region IValidationIssue Members

        public static IValidationIssue Instance
        {
            get { return _instance; }
        }

        public IValidationCategory Category
        {
            get { return ValidationCategories.TaskConfigurationIssue; }
        }

        public string Description
        {
            get { return Localization.Strings.GetString( "STR_RC_RELATED_SETTINGS_NOT_CONFIGURED" ); }
        }


        public ValidationIssueSeverity Severity
        {
            get { return ValidationIssueSeverity.Warning; }
        }

        public object DoctorHightlightContext
        {
            get
            {
                return "NoRelatedSettings";
            }
        }

        #endregion
    }
}
