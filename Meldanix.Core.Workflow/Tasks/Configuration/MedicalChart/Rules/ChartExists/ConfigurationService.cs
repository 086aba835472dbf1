using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.ChartExists
{
    /// <summary>
    /// ConfigurationService.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationService"/> class.
        /// </summary>
        /// <param name="module">The <see cref="ConfigurationModule"/>.</param>
        /// <param name="taskTypeService">The task type service implementation.</param>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
    }
}
