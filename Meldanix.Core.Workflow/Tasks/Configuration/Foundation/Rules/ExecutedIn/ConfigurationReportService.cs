/*
 * Reports which platform the executed-in rule is set to run on, as one localized row.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ExecutedIn
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {

        }

        public override IEnumerable<ConfigReportSetting> GetSettingItems( ConfigurationArgs args )
        {
            // The classic thick client label is the fallback: the Server case and any value not
            // listed below keep it.
            String value = Strings.GetString( "STR_RC_CLASSIC_THICK_CLIENT" );

            long platform;
            // A missing Platform key leaves platform at 0, which is then cast like any stored
            // value. Example: a stored (long)Platforms.Web selects the foundation API interface
            // label.
            args.Configuration.TryGetValue( "Platform", out platform );

            switch( ( Platforms ) platform )
            {
                case Platforms.Core:
                    value = Strings.GetString( "STR_RC_CORE_BASED_INTERFACES" );
                    break;
                case Platforms.Web:
                    value = Strings.GetString( "STR_OS_FOUNDATIONAPI_IFACE" );
                    break;
                case Platforms.Server:
                    break;
            }

            yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_RULE_IS_BEING_EXECUTED_IN" ), value );

        }

    }
}
