/*
 * Checks a run-script rule's configuration and works out which suspended task type it needs.
 * Validation reports a missing or unresolvable script as an issue, and a legacy core script only
 * as information. The second method loads the script again to see whether it runs outside the
 * core.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RunScript
{
    // The repository's script item, not Meldanix.Core.VBScript, which this namespace would find first.
    using VBScript = Meldanix.Configuration.Repository.Items.VBScript;

    internal class ValidationService
        : ValidationServiceBase
    {
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }

        public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            // Three cases count as no selection: the key is absent, it holds ItemID.None (the
            // default ConfigurationService seeds), or its DatabaseID is 0. The repository is
            // queried only when none of these holds.
            if (!args.Configuration.TryGetValue("ScriptID", out ItemID scriptID) ||
                scriptID == ItemID.None || scriptID.DatabaseID == 0)
            {
                result.AddIssue(new NoScriptSelectedIssue("ScriptID"));
            }
            else
            {
                // The cast requires args.Repository to be the concrete repository class; any other
                // implementation makes the cast throw InvalidCastException.
                VBScript? vbScript = await VBScript.FromIDAsync((Meldanix.Configuration.Repository.Repository)args.Repository, scriptID, cancellation);
                if (vbScript is null)
                {
                    // A stored ID that no longer resolves to a script is reported the same way as
                    // no selection.
                    result.AddIssue(new NoScriptSelectedIssue("ScriptID"));
                }
                else if (vbScript.IsLegacyCoreScript)
                {
                    // Info severity leaves the configuration usable; the message is a notice only.
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue,
                                    Strings.GetString("STR_OS_DMCOREX_SCRIPT_WARNING"),
                                    ValidationIssueSeverity.Info);
                }
            }

            return result;
        }
        public override async Task<IEnumerable<SuspendedTaskType>> GetSuspendedTaskTypesImplAsync(ValidationArgs args, CancellationToken cancellation)
        {
            List<SuspendedTaskType> suspendedTaskTypes = new List<SuspendedTaskType>();
            // Returns an empty list when ScriptID is absent or no script is found for it.
            if (args.Configuration.TryGetValue("ScriptID", out ItemID scriptID))
            {
                VBScript? vbScript = await VBScript.FromIDAsync((Meldanix.Configuration.Repository.Repository)args.Repository, scriptID, cancellation);
                // A script that does not execute in the core makes the task suspend as a
                // core-script task.
                if (vbScript is not null && !vbScript.ExecuteInCore)
                {
                    suspendedTaskTypes.Add(SuspendedTaskType.CoreScript);
                }
            }

            return suspendedTaskTypes;
        }
    }
}
