/*
 * Reports the evaluate-expression rule's one setting, the expression text, as a name and value
 * row.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.EvaluateExpression
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {

        }

        public override IEnumerable<ConfigReportSetting> GetSettingItems( ConfigurationArgs args )
        {
            string expression;
            // The TryGetValue result is ignored, so a missing key yields a row whose value is
            // null; as an iterator, this body runs only when the result is enumerated.
            args.Configuration.TryGetValue( "Expression", out expression );

            yield return new ConfigReportSettingNameValuePair( Strings.GetString( "STR_EXPRESSION" ), expression );
        }

    }
}
