/*
 * Supplies the QueueIHEMessage defaults: a new configuration starts with IsXDSDocument set to
 * true.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
#nullable disable


namespace Meldanix.Core.Workflow.Tasks.Configuration.IHE.Actions.QueueIHEMessage
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {

        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // IsXDRDocument is not set, so a fresh configuration reports only the XDS row, and
            // only once a community is chosen.
            args.Configuration.Set("IsXDSDocument", true);
        }


    }
}
