/*
 * Validates a run-Unity-script rule and tells whether its script makes the task suspend. Both
 * methods branch on GetScriptFromProperty. In property mode only the property name is checked and
 * no suspension is reported. In ID mode the stored ID is checked, and the script is loaded to
 * decide on suspension.
 */
#nullable enable

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RunUnityScript
{
    internal class ValidationService
        : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Runs synchronously and returns the result wrapped in a completed task.
        /// </summary>
        public override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            args.Configuration.TryGetValue("GetScriptFromProperty", out bool getScriptFromProperty);
            if (getScriptFromProperty)
            {
                // A missing key, a null name or an empty name all count as not configured.
                if (!args.Configuration.TryGetValue("ScriptPropertyName",
                                                   out string? scriptPropertyName) || StringUtils.IsNullOrEmpty(scriptPropertyName))
                {
                    result.AddIssue(new PropertyNotConfiguredIssue("ScriptPropertyName"));
                }
            }
            else if (!args.Configuration.TryGetValue("ScriptID", out ItemID scriptID) ||
                scriptID == ItemID.None || scriptID.DatabaseID <= 0)
            {
                // In ID mode an absent ID, ItemID.None, or a DatabaseID of 0 or below counts as no
                // script. Only the stored ID is checked here; the repository is not queried.
                result.AddIssue(new NoScriptSelectedIssue("ScriptID"));
            }
            return Task.FromResult<IValidationResult>(result);
        }

        public override async Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            List<SuspendedTaskType> suspendedTaskTypes = new List<SuspendedTaskType>();
            args.Configuration.TryGetValue("GetScriptFromProperty", out bool getScriptFromProperty);
            // Property mode, a missing key and ItemID.None all skip the lookup and return an empty
            // list.
            if (!getScriptFromProperty && args.Configuration.TryGetValue("ScriptID", out ItemID scriptID) && scriptID != ItemID.None)
            {
                // ConfigureAwait(false) lets the rest of the method resume without returning to
                // the caller's context.
                UnityScript? unityScript = await args.Repository.TryGetRepositoryItemAsync<UnityScript>(scriptID, cancellation).ConfigureAwait(false);
                // Only scripts marked as client workflow scripts make the task suspend as a
                // UnityScript task.
                if (unityScript is not null && unityScript.IsClientWorkflowScript)
                {
                    suspendedTaskTypes.Add(SuspendedTaskType.UnityScript);
                }
            }

            return suspendedTaskTypes;
        }
    }
}
