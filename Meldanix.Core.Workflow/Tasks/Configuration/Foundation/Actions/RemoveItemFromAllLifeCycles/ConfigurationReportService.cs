/*
 * Builds the report entries for the remove-from-all-life-cycles action. The report holds one
 * name-value pair describing how processing breaks, followed by check boxes for removing user
 * assignments and for removing persistent properties. The BreakType value is read as a long, cast
 * to BreakProcessingType and mapped to a localized description.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RemoveItemFromAllLifeCycles
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override IEnumerable<ConfigReportSetting> GetSettingItems( ConfigurationArgs args )
        {
            var config = args.Configuration;

            // The success result is ignored; the value left in thebreakType after the call is what
            // the switch tests.
            config.TryGetValue( "BreakType", out long thebreakType );

            // A value that matches none of the three cases yields no break-type entry at all, so
            // the report then holds only the two check boxes.
            switch( (BreakProcessingType)thebreakType )
            {
                case BreakProcessingType.DoNotBreak:
                    yield return new ConfigReportSettingNameValuePair(
                        Strings.GetString( "STR_BREAK_TYPE" ),
                        Strings.GetString( "STR_OS_WF_DONOT_BREAK_PROC" ) );
                    break;
                case BreakProcessingType.BreakCurrentWorkflow:
                    yield return new ConfigReportSettingNameValuePair(
                        Strings.GetString( "STR_BREAK_TYPE" ),
                        Strings.GetString( "STR_RC_WF_FOR_CURRENT_DOC" ) );
                    break;
                case BreakProcessingType.BreakAllProcesses:
                    yield return new ConfigReportSettingNameValuePair(
                        Strings.GetString( "STR_BREAK_TYPE" ),
                        Strings.GetString( "STR_RC_BREAK_ALL_RPOCESS_FOR_TOP_LEVEL_DOCUMENT" ) );
                    break;
            }

            // Read as a bool. Whatever value the call leaves in removeAssignments is shown, so a
            // missing key adds no error entry to the report.
            config.TryGetValue( "RemoveUserAssignments", out bool removeAssignments );

            yield return new ConfigReportSettingCheckBox(
                Strings.GetString( "STR_RC_REMOVEALLUSERASSIGNMENTS" ),
                removeAssignments );

            config.TryGetValue( "RemovePersistProps", out bool removeProps );

            yield return new ConfigReportSettingCheckBox(
                Strings.GetString( "STR_OS_REMOVE_PERSISTENT_PROPERTIES" ),
                removeProps );
        }
    }
}
