/*
 * Builds the configuration report for the "item has been owned longer than" rule. It resolves
 * QueueID to a queue and adds a life-cycle row only when both the queue and its life cycle
 * resolve. It always adds a queue row, then the rows the base class makes for a period from
 * TimeValue and a unit. GetPeriodUnit picks that unit from the bits in the stored Flags setting.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks.Rules.ItemHasBeenOwnedLongerThan;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemHasBeenOwnedLongerThan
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
         // Unlike a report that always shows the life cycle, this one adds the life-cycle row only
         // when both lookups succeed. It never adds a life-cycle row with an empty value.
         if( queue != null )
         {
            var lifeCycle = await queue.GetLifeCycleAsync().ConfigureAwait( false );
            if( lifeCycle != null )
            {
               settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_OWNED_IN_LIFECYCLE" ), await lifeCycle.GetDisplayNameAsync().ConfigureAwait( false ) ) );
            }
         }
         // Always present. It holds an empty value when QueueID finds no item.
         settings.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_QUEUE" ), queue != null ? await queue.GetDisplayNameAsync().ConfigureAwait( false ) : string.Empty ) );

         long baseConfigTimeValue;
         args.Configuration.TryGetValue( "TimeValue", out baseConfigTimeValue );
         var baseConfigTimeUnit = GetPeriodUnit( args );
         // Appends whatever rows the base class builds for this amount and unit, after the queue
         // row.
         settings.AddRange( GetConfigReportSettingForPeriod( baseConfigTimeValue, baseConfigTimeUnit ) );

         return settings;
      }

      /// <summary>
      /// Chooses the unit by testing flag bits in a fixed order: Days, then Weeks, then Months. The
      /// first bit found wins, and Days is the fallback. For example, flags with both Weeks and
      /// Months set give Weeks, and flags with none of the three set give Days.
      /// </summary>
      private Meldanix.Workflow.PeriodUnit GetPeriodUnit( ConfigurationArgs args )
      {
         long periodUnitFlags;
         args.Configuration.TryGetValue( "Flags", out periodUnitFlags );

         Meldanix.Workflow.PeriodUnit unit = Meldanix.Workflow.PeriodUnit.Days;
         // This Days test only confirms the default already chosen. It is placed first so that
         // Days wins over any Weeks or Months bit that is also set.
         if( Meldanix.Common.FlagUtility.IsFlagSet( periodUnitFlags, Meldanix.Workflow.Shared.Tasks.PeriodUnitFlag.Days ) )
         {
            unit = Meldanix.Workflow.PeriodUnit.Days;
         }
         else if( Meldanix.Common.FlagUtility.IsFlagSet( periodUnitFlags, Meldanix.Workflow.Shared.Tasks.PeriodUnitFlag.Weeks ) )
         {
            unit = Meldanix.Workflow.PeriodUnit.Weeks;
         }
         else if( Meldanix.Common.FlagUtility.IsFlagSet( periodUnitFlags, Meldanix.Workflow.Shared.Tasks.PeriodUnitFlag.Months ) )
         {
            unit = Meldanix.Workflow.PeriodUnit.Months;
         }

         return unit;
      }
   }
}
