/*
 * Reports that an action's type is obsolete, through one shared instance with a private
 * constructor; it sits in the task-obsoleted category but fixes its severity at Warning instead of
 * using that category's default.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class ActionTypeIsObsoleteIssue : IValidationIssue
    {
        public static readonly ActionTypeIsObsoleteIssue Value = new ActionTypeIsObsoleteIssue();

        private ActionTypeIsObsoleteIssue()
        { }

        public IValidationCategory Category => ValidationCategories.TaskObsoleted;

        public string Description => Strings.GetString("STR_RC_ACTION_TYPE_IS_OBSOLETE");

        public ValidationIssueSeverity Severity => ValidationIssueSeverity.Warning;

        public object DoctorHightlightContext => null;

    }
}
