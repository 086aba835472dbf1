/*
 * Gives a new print document action its starting print queue and format and writes no Flags, so
 * the report reads Flags as 0, showing the print dialog as on, and ValidateAsync skips the page
 * range check.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PrintDocument;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PrintDocument
{
    class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) 
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Queue DatabaseID 0 is shown as "default" in the report, and the format starts as
            // ItemID.None.
            args.Configuration["PrintQueue"] = new ItemID(RepositoryItemType.PrintQueue, 0);
            // The report compares this value as a whole ItemID against ItemID.None.
            args.Configuration["PrintFormat"] = ItemID.None;
        }
    }
}
