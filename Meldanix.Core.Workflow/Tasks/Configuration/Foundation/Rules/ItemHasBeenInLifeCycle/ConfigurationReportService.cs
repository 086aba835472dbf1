/*
 * Produces the configuration report for the "item has been in life cycle" rule. It resolves the
 * LifeCycleID setting to a repository item and reports its display name as a single row.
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
using Meldanix.Workflow.Tasks.Rules.ItemHasBeenInLifeCycle;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemHasBeenInLifeCycle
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
         var lifeCycle = await GetRepositoryItemFromConfigItemIDAsync<RepositoryItem>( args, "LifeCycleID" ).ConfigureAwait( false );
         // Exactly one row is always added. When the lookup returns null, for example while
         // LifeCycleID still holds its default, the value is an empty string rather than the row
         // being left out.
         settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_LIFECYCLE" ), lifeCycle != null ? await lifeCycle.GetDisplayNameAsync().ConfigureAwait( false ) : string.Empty ) );
         return settings;
      }
   }
}
