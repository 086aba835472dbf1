/*
 * Reports whether the first-or-last-item rule targets the first or the last item.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.IsFirstOrLastItem
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {

        }

        public override IEnumerable<ConfigReportSetting> GetSettingItems( ConfigurationArgs args )
        {
            bool lastDocument;
            // The key is "lastDocument" in lower camel case; a missing key leaves false, so the
            // row shows the first-item label.
            args.Configuration.TryGetValue( "lastDocument", out lastDocument );

            yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_FIRST_OR_LAST" ), 
                                                               lastDocument ? Strings.GetString( "STR_RC_LASTITEM" ) : Strings.GetString( "STR_RC_FIRSTITEM" ) );
        }

    }
}
