/*
 * Reports the step's command line as one name/value row, taken directly from the stored
 * CommandLine setting.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Exceptions;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks.Actions.ExecuteProgram;
using Meldanix.Localization;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ExecuteProgram
{
  internal class ConfigurationReportService : ConfigurationReportServiceBase
  {
    public ConfigurationReportService( ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService )
      : base( module, taskTypeService )
    {
    }

    /// <summary>
    /// Reports the command line as stored. It is null when not set.
    /// </summary>
    public override IEnumerable<ConfigReportSetting> GetSettingItems( ConfigurationArgs args )
    {
      // The value is neither trimmed nor checked, so blank text is reported as it is.
      args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.CommandLine, out string pathToProgram );
      // Because of yield return, the configuration is read only when the caller enumerates the
      // settings, and again on each enumeration.
      yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_COMMANDLINE" ), pathToProgram );
    }
  }
}
