/*
 * Reports that no user groups are assigned to an API task, filed in the API-task configuration
 * category. The shared Value instance is the only one, since the constructor is private. Severity
 * follows the category default, and the highlight context is a fixed string key.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class WFApiTaskNoUserGroupAccess : IValidationIssue
    {
        public static readonly WFApiTaskNoUserGroupAccess Value = new WFApiTaskNoUserGroupAccess();

        private WFApiTaskNoUserGroupAccess()
        {
        }



        #region IValidationIssue Members

        public IValidationCategory Category
        {
            get { return ValidationCategories.WFApiTaskConfigurationIssue; }
        }

        public string Description
        {
            get { return Localization.Strings.GetString( "STR_RC_NO_USER_GROUPS_ASSIGNED" ); }
        }


        public ValidationIssueSeverity Severity
        {
            get { return Category.DefaultSeverity; }
        }


        public object DoctorHightlightContext
        {
            get
            {
                return "NoUserGroupAccess";
            }
        }

        #endregion
    }
}
