/*
 * Binds the active-packet-exists-for-chart-document rule's configuration type to the generic
 * configuration service base. The module and the task type service pass straight through.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalFormPackets.Rules.ActivePacketExistsForChartDocument
{
    using Meldanix.Workflow.Tasks;

    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(
                module,
                taskTypeService)
        {
        }
    }
}
