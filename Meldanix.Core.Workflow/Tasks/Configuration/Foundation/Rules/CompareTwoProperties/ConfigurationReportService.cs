/*
 * Builds the configuration-report rows for the rule that compares two properties. The rows are the
 * first property name, the operator, a case-insensitive checkbox, the second property name, and
 * whether all values must match. Property names are shown as stored, with no repository lookup, so
 * the work completes synchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

using DatabaseFlags = Meldanix.Workflow.DatabaseFlags;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareTwoProperties
{
	internal class ConfigurationReportService: ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService): base(module, taskTypeService)
		{
		}

		public override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			List<ConfigReportSetting> list = new List<ConfigReportSetting>();
			string propertyName;
			args.Configuration.TryGetValue("PropertyName", out propertyName);
			list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME", new object[0]), propertyName));
			list.Add(GetConfigReportSettingForOperator(args.Configuration, "Operator"));
			bool ignoreCase;
			args.Configuration.TryGetValue("IgnoreCase", out ignoreCase);
			list.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_CASE_INSENSITIVE", new object[0]), ignoreCase));
			// propertyName is reused for the second name, and both name rows share the same label.
			args.Configuration.TryGetValue("PropertyName2", out propertyName);
			list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME", new object[0]), propertyName));
			// Unlike the other keys, Flags is read through the indexer and converted to a long
			// rather than fetched with TryGetValue.
			long ruleFlags = Convert.ToInt64(args.Configuration["Flags"]);
			// The box is ticked only when PerformRuleForAll is clear. With the default that
			// ConfigurationService writes, where Flags equals the PerformRuleForAll value, the
			// report shows the box unticked.
			list.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_ALLVALSMUSTMATCHCRITERIA", new object[0]), !FlagUtility.IsFlagSet<DatabaseFlags.RuleTableFlags>(ruleFlags, DatabaseFlags.RuleTableFlags.PerformRuleForAll)));
			// The list is wrapped in a completed task because nothing is awaited.
			return Task.FromResult<IEnumerable<ConfigReportSetting>>(list);
		}
	}
}
