/*
 * Validates the DLL exit call configuration by checking the "DLLName" and "FunctionName" keys in
 * turn. Any problems are collected into one validation result, which is returned as an already
 * completed task.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DLLExitCall;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DLLExitCall
{
    /// <summary>
    /// Both library and function name are required; each missing or whitespace value adds its own
    /// error.
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
          : base(module)
        {
        }

        public override Task<IValidationResult> ValidateAsync(
          ValidationArgs args,
          CancellationToken cancellation)
        {
            // Checks never stop early, so one result can carry both errors.
            IValidationResult instance = this.Create<IValidationResult>();
            // One variable serves both lookups, and the second TryGetValue overwrites it, so no
            // value from the first check is carried over.
            string settingValue;
            // Error severity is used here, and the issue is keyed by "DLLName" so it is attached
            // to that field.
            if (!args.Configuration.TryGetValue("DLLName", out settingValue) || string.IsNullOrWhiteSpace(settingValue))
                instance.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_DLL_NAME_WAS_NOT_SPECIFIED"), ValidationIssueSeverity.Error, "DLLName");
            // This check runs whether or not the first check added an issue, so both names are
            // always checked.
            if (!args.Configuration.TryGetValue("FunctionName", out settingValue) || string.IsNullOrWhiteSpace(settingValue))
                instance.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_FUNCTION_NAME_WAS_NOT_SPECIFIED"), ValidationIssueSeverity.Error, "FunctionName");
            // Nothing is awaited and the cancellation token is never read.
            return Task.FromResult<IValidationResult>(instance);
        }
    }
}
