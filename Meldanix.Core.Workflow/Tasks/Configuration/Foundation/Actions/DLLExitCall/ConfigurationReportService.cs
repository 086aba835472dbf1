/*
 * Builds the configuration report rows for the DLL exit call step from its "DLLName" and
 * "FunctionName" settings. Each row pairs a localised caption with the raw setting value.
 */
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
            // Because the method is an iterator, this lookup runs only when a caller first
            // advances the enumerator.
            string dllName;
            args.Configuration.TryGetValue("DLLName", out dllName);
            yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DLL_NAME"), dllName);
            // This read is deferred until the first row has been consumed, so a caller that stops
            // after one row never reads the function name.
            string functionName;
            args.Configuration.TryGetValue("FunctionName", out functionName);
            yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_FUNCTION_NAME"), functionName);
        }
    }
}
