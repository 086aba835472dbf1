/*
 * Fills in the starting settings for a new print batch action by writing a print queue key and a
 * print format key into the shared configuration, while validation later checks FolderType, which
 * is left unset here.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PrintBatch;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PrintBatch
{
    class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) 
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // The folder type has no default, so a fresh batch action fails validation until one
            // is chosen.
            args.Configuration["PrintQueue"] = new ItemID(RepositoryItemType.PrintQueue, 0);
            // The format starts as ItemID.None, while the queue starts with DatabaseID 0 rather
            // than None.
            args.Configuration["PrintFormat"] = ItemID.None;
        }
    }
}
