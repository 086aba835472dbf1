using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.AddToMedicalRecordChart;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddToMedicalRecordChart
{
    /// <summary>
    /// The Add to Medical Record Chart Configuration Service.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationService" /> class.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="taskTypeService">The task type service.</param>
        public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Gets the pages.
        /// </summary>
        /// <param name="args">The configuration args.</param>
        /// <returns>
        /// The configuration pages.
        /// </returns>
        public override IEnumerable<ITaskTypeConfigurationPage> GetPages(ConfigurationArgs args)
        {
            // The action has no settings, so no configuration pages are offered. yield break gives
            // an empty sequence.
            yield break;
        }
    }
}
