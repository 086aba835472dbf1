/*
 * Reports that an action type's configuration is not supported, filed under task configuration
 * issues with a fixed Error severity and no highlight context.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class ActionTypeNotSupportedIssue : IValidationIssue
    {
        /// <summary>
        /// Unlike its sibling issues this field is not readonly, so any code that can see the class
        /// can replace the shared instance.
        /// </summary>
        public static ActionTypeNotSupportedIssue Value = new ActionTypeNotSupportedIssue();

        private ActionTypeNotSupportedIssue()
        { }

        public IValidationCategory Category => ValidationCategories.TaskConfigurationIssue;

        public string Description => Strings.GetString("STR_RC_WF_ACTION_TYPE_CONFIG_NOT_SUPPORTED");

        public ValidationIssueSeverity Severity => ValidationIssueSeverity.Error;

        public object DoctorHightlightContext => null;
    }
}
