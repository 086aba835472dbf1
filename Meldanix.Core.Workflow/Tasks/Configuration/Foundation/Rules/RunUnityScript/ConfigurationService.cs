/*
 * Seeds a new run-Unity-script rule in ID mode, with no script and no refresh, and declares that
 * the rule keeps its settings in property bags. The keys match those that Configuration converts
 * from the studio form.
 */
#nullable enable

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RunUnityScript
{
    internal class ConfigurationService
        : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags => true;

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("ScriptID", ItemID.None);
            args.Configuration.Set("GetScriptFromProperty", false);
            args.Configuration.Set("RefreshDocument", false);
        }
    }
}
