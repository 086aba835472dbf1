using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DLLExitCall
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
          : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Reports name and function in that order; a missing key yields a row with a null value
        /// rather than dropping the row.
        /// </summary>
        public override IEnumerable<ConfigReportSetting> GetSettingItems(
          ConfigurationArgs args)
        {
            string value1;
            args.Configuration.TryGetValue("DLLName", out value1);
            yield return (ConfigReportSetting)new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DLL_NAME"), value1);
            string value2;
            args.Configuration.TryGetValue("FunctionName", out value2);
            yield return (ConfigReportSetting)new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_FUNCTION_NAME"), value2);
        }
    }
}
