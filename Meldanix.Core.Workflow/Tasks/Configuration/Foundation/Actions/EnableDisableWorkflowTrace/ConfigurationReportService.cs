/*
 * Reports whether workflow tracing is turned on, as one check box built from the Enabled flag.
 */
using System.Collections.Generic;
using System.Configuration;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Exceptions;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.EnableDisableWorkflowTrace;
using Meldanix.Localization;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.EnableDisableWorkflowTrace
{
  /// <summary>
  /// Uses the synchronous GetSettingItems, because nothing here awaits a repository lookup.
  /// </summary>
  internal class ConfigurationReportService : ConfigurationReportServiceBase
  {
    public ConfigurationReportService( ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService )
      : base( module, taskTypeService )
    {
    }

    /// <summary>
    /// A missing flag is reported as unchecked.
    /// </summary>
    public override IEnumerable<ConfigReportSetting> GetSettingItems( ConfigurationArgs args )
    {
      // Because of yield return, the flag is not read until the caller enumerates the result, and
      // it is read again on each enumeration.
      args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.Enabled, out bool enabled );
      // Exactly one setting is produced, labelled from the localized string table.
      yield return new ConfigReportSettingCheckBox( Strings.GetString( "STR_ENABLE_WFTRACE" ), enabled );
    }
  }
}
