/*
 * Lists the DLL name and the function name of the DLL exit call rule as configuration-report rows.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.DLLExitCall
{
	internal class ConfigurationReportService: ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService): base(module, taskTypeService)
		{
		}

		/// <summary>
		/// This is an iterator method, so the configuration is read only when the rows are
		/// enumerated, and again on each new enumeration. Values appear as stored, and no check is
		/// made that they are set.
		/// </summary>
		public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
		{
			string dllName;
			args.Configuration.TryGetValue("DLLName", out dllName);
			yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DLL_NAME", new object[0]), dllName);

			string functionName;
			args.Configuration.TryGetValue("FunctionName", out functionName);
			yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_FUNCTION_NAME", new object[0]), functionName);
		}
	}
}
