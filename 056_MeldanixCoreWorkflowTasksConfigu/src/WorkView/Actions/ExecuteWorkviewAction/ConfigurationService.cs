using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Loader;
using Meldanix.Localization;
using Meldanix.Core.Workflow.Tasks.Configuration.Authentication;
using Meldanix.Core.Workflow.Tasks.Configuration.Text;
using Meldanix.Core.Workflow.Tasks.Configuration.Exceptions;
using Meldanix.Core.Workflow.Tasks.Configuration.Data.AppResources;
using Meldanix.Data;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ExecuteWorkviewAction
{
    class ConfigurationService : WorkviewConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }
        
        /// <summary>
        /// Declares that this service supports property bags.
        /// </summary>
        public override bool SupportsPropertyBags => true;
    }

}
