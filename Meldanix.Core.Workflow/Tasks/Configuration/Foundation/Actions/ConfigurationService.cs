using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.None;
using System.Linq;
using System.Collections.Generic;
using ThreadingTasks = System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions
{
    /// <summary>
    /// Configuration service for the no-action task type
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override IEnumerable<ITaskTypeConfigurationPage> GetPages(ConfigurationArgs args)
        {
            // The no-action type has nothing to configure, so it returns no pages.
            return Enumerable.Empty<ITaskTypeConfigurationPage>();
        }
    }
}
