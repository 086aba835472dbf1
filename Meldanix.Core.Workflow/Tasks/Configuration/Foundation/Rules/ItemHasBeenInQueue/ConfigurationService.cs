/*
 * Seeds a new "item has been in queue" rule so that QueueID holds ItemID.None until someone picks
 * a queue.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks.Rules.ItemHasBeenInQueue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemHasBeenInQueue
{
   internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
   {
      public ConfigurationService( ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService )
         : base( module, taskTypeService )
      {
      }

      public override void SetDefaultConfiguration( ConfigurationArgs args )
      {
         args.Configuration.Set( "QueueID", ItemID.None );
      }
   }
}
