/*
 * Supplies the default configuration for the content-type check rule by writing a single
 * ContentType setting.
 */
#region Using Directives

using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;

#endregion

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckContentType
{
    using Meldanix.Workflow.Tasks.Rules.CheckContentType;

    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // The value is stored as a long because the report service reads ContentType back as a
            // long. The default is the Work item type.
            args.Configuration.Set("ContentType", (long)Meldanix.Workflow.WorkItemType.Work);
        }
    }
}
