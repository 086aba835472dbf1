/*
 * Validates a Run Script task configuration and reports which suspended task types it requires.
 * Both methods read ScriptID and load the script with VBScript.FromIDAsync, casting
 * args.Repository to the concrete repository class. Validation reports an unset, empty or
 * unresolvable script as a no-script issue, and a legacy core script as a warning. When the loaded
 * script is not set to run in core, the suspended task types include EvaluateTask.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RunScript
{
    // The repository's script item, not Meldanix.Core.VBScript, which this namespace would find first.
    using VBScript = Meldanix.Configuration.Repository.Items.VBScript;

    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public async override Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var validationResult = Create<IValidationResult>();

            // Three cases count as "no script": a missing key, ItemID.None, or a DatabaseID of 0.
            // Because of short-circuiting, scriptID is compared only when the key was found.
            if (!args.Configuration.TryGetValue("ScriptID", out ItemID scriptID) || scriptID == ItemID.None || scriptID.DatabaseID == 0)
                validationResult.AddIssue(new NoScriptSelectedIssue("ScriptID"));
            else
            {
                var script = await VBScript.FromIDAsync((Meldanix.Configuration.Repository.Repository)args.Repository, scriptID, cancellation);
                // A script that cannot be loaded gets the same issue as one that was never
                // selected.
                if (script == null)
                    validationResult.AddIssue(new NoScriptSelectedIssue("ScriptID"));
                else if (script.IsLegacyCoreScript)
                    validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_DMCOREX_SCRIPT_WARNING"), ValidationIssueSeverity.Warning);
            }
            return validationResult;
        }

        public async override Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            var suspendedTaskTypes = new List<SuspendedTaskType>();
            // Unlike ValidateAsync, there is no check for None or 0 here. The ID is loaded as it
            // is, and a null script leaves the list empty.
            if (args.Configuration.TryGetValue("ScriptID", out ItemID scriptID))
            {
                var script = await VBScript.FromIDAsync((Meldanix.Configuration.Repository.Repository)args.Repository, scriptID, cancellation);
                // EvaluateTask is added only when the script exists and does not execute in core.
                if (script != null && !script.ExecuteInCore)
                    suspendedTaskTypes.Add(SuspendedTaskType.EvaluateTask);
            }
            return suspendedTaskTypes;
        }
    }
}
