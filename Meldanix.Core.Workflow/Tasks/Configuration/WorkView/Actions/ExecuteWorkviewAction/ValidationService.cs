/*
 * Validates an Execute Workview Action configuration by adding an error issue, keyed to ActionID,
 * when that key is missing.
 */
using System.Text;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;
using System.Threading;
using Meldanix.Localization;
using Meldanix.Configuration;

using ValidationCategories = Meldanix.Configuration.Repository.ValidationCategories;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ExecuteWorkviewAction
{
    class ValidationService : WVValidationServiceBase
    {
        public ValidationService(ConfigurationModule module) : base(module) { }

        /// <summary>
        /// The check is synchronous and ignores the cancellation token, so the task returned is
        /// already complete.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var result = this.Create<IValidationResult>();
            ItemID actionID = null;
            // Only the presence of ActionID is checked, not its value, so a stored 0 passes;
            // application and class are not validated here.
            if ( !args.Configuration.TryGetValue("ActionID", out actionID))
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_ACTIONID_IS_REQUIRED"), ValidationIssueSeverity.Error, "ActionID");

            // When ActionID is present, the result carries no issues.
            return Task.FromResult<IValidationResult>(result);
        }
    }
}
