/*
 * Seeds a new "item has been in life cycle" rule with LifeCycleID set to ItemID.None, which stands
 * until someone chooses a life cycle.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.ItemHasBeenInLifeCycle;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemHasBeenInLifeCycle
{
   internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
   {
      public ConfigurationService( ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService )
         : base( module, taskTypeService )
      {
      }

      public override void SetDefaultConfiguration( ConfigurationArgs args )
      {
         args.Configuration.Set( "LifeCycleID", ItemID.None );
      }
   }
}
