using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Workflow.Tasks.Actions.UpdateItemName;
using Meldanix.Workflow.Tasks.Rules.AutoFillRowExists;
using Meldanix.Workflow.Tasks.Rules.CheckAutoFillValue;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.UpdateDocumentName
{
    /// <summary>
    /// Configuration service for UpdateDocumentName action
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Actions.UpdateItemName.TaskConfiguration>
    {
        public ConfigurationService(
            ConfigurationModule module,
            Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// No configuration pages are offered for this action, so its settings are not edited
        /// through pages here.
        /// </summary>
        public override IEnumerable<ITaskTypeConfigurationPage> GetPages(ConfigurationArgs args)
        {
            return Enumerable.Empty<ITaskTypeConfigurationPage>();
        }
    }
}
