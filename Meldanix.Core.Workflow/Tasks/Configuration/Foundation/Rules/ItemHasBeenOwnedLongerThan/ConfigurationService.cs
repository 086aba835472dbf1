/*
 * Seeds a new "item has been owned longer than" rule with no queue and a period count of 1. The
 * rule's validation checks both of these settings.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemHasBeenOwnedLongerThan
{
   internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Workflow.Tasks.Rules.ItemHasBeenOwnedLongerThan.TaskConfiguration>
   {
      public ConfigurationService( ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService )
         : base( module, taskTypeService )
      {
      }

      public override void SetDefaultConfiguration( ConfigurationArgs args )
      {
         args.Configuration.Set( "QueueID", ItemID.None );
         // Set to 1 rather than 0, so a new rule does not trip the validation error for a zero
         // period count. No Flags value is written, so the report's unit stays at Days unless a
         // Weeks or Months bit is stored later.
         args.Configuration.Set( "TimeValue", 1L );
      }
   }
}
