/*
 * Seeds a new run-script rule with no script selected, so ValidationService reports a
 * missing-script issue until a script is chosen.
 */
#nullable enable

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RunScript
{
    internal class ConfigurationService
        : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Rules.RunScript.TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("ScriptID", ItemID.None);
        }
    }
}
