/*
 * Builds the configuration report for the "item has been in queue" rule from the one stored
 * QueueID. The life-cycle row comes from the queue itself and not from a separate setting. A
 * resolved queue therefore gives two rows, life cycle and then queue, while an unresolved one
 * gives only the queue row.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks.Rules.ItemHasBeenInQueue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemHasBeenInQueue
{
   internal class ConfigurationReportService : ConfigurationReportServiceBase
   {
      public ConfigurationReportService( ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService )
         : base( module, taskTypeService )
      {
      }
      public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
      {
         List<ConfigReportSetting> settings = new List<ConfigReportSetting>();
         var queue = await GetRepositoryItemFromConfigItemIDAsync<WFQueue>( args, "QueueID" ).ConfigureAwait( false );
         // The life-cycle row depends on the queue resolving. If the queue resolves but its life
         // cycle does not, the row is still added with an empty value.
         if( queue != null )
         {
            var lifeCycle = await queue.GetLifeCycleAsync().ConfigureAwait( false );
            settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_LIFECYCLE" ), lifeCycle != null ? await lifeCycle.GetDisplayNameAsync().ConfigureAwait( false ) : string.Empty ) );
         }
         // Always added, after the life-cycle row. For example, a QueueID that finds no item
         // yields a one-row list with an empty queue name.
         settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_QUEUE" ), queue != null ? await queue.GetDisplayNameAsync().ConfigureAwait( false ) : string.Empty ) );
         return settings;
      }
   }
}
