/*
 * Reports, through one shared instance, that a life cycle has no user groups assigned, under the
 * life cycle configuration category with that category's default severity.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class LifeCycleNoUserGroupAccess : IValidationIssue
    {
        public static readonly LifeCycleNoUserGroupAccess Value = new LifeCycleNoUserGroupAccess();

        private LifeCycleNoUserGroupAccess()
        { }

        public IValidationCategory Category => ValidationCategories.LifeCycleConfigurationIssue;

        public string Description => Strings.GetString("STR_RC_NO_USER_GROUPS_ASSIGNED");
        public ValidationIssueSeverity Severity => ValidationCategories.LifeCycleConfigurationIssue.DefaultSeverity;

        /// <summary>
        /// Same highlight key that the queue and task list no-user-group issues return.
        /// </summary>
        public object DoctorHightlightContext => "NoUserGroupAccess";
    }
}
