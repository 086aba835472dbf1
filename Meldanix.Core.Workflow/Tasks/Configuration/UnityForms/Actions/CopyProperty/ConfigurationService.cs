using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CopyProperty
{
	/// <summary>
	/// Configuration service for copy-property that uses the Configuration class above and declares
	/// support for property bags. The constructor only forwards to the base.
	/// </summary>
	internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags
        {
            get
            {
                return true;
            }
        }
    }
}
