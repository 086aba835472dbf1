/*
 * Builds the configuration-report rows for the rule that compares two keywords. The rows are the
 * first keyword type, the operator, an optional case-insensitive checkbox and the second keyword
 * type. Each keyword-type row shows either a property name, when that side's from-property flag is
 * set, or the display name of the keyword type found through its stored ID. Both keyword-type rows
 * use the same label, so only their order tells them apart.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareTwoKeywords
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			List<ConfigReportSetting> list = new List<ConfigReportSetting>();
			// This stays null on the property path. It is loaded only when the first keyword type
			// comes from an ID, and the case-checkbox decision depends on it.
			KeywordType fromKeywordType = null;
			bool fromProperty;
			args.Configuration.TryGetValue("IsFirstKwtFromProp", out fromProperty);
			if (fromProperty)
			{
				string kwtPropName;
				args.Configuration.TryGetValue("FirstKwtPropertyName", out kwtPropName);
				list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE", new object[0]), Strings.GetString("STR_FROM_PROPERTY_PARAM", new object[] { kwtPropName })));
			}
			else
			{
				// The lookup is typed so that IsAlphanumeric can be read later. The second side
				// uses the untyped lookup because it needs only a display name.
				fromKeywordType = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, "FirstKeywordTypeID");
				list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE", new object[0]), (fromKeywordType != null) ? (await fromKeywordType.GetDisplayNameAsync()) : string.Empty));
			}
			list.Add(GetConfigReportSettingForOperator(args.Configuration, "Operator"));
			// The case checkbox appears when the first keyword comes from a property, or when the
			// first keyword type resolves and is alphanumeric. A numeric keyword type, or an ID
			// that resolves to nothing, hides it. This test must run before fromProperty is
			// overwritten with the second side's flag.
			if (fromProperty || (fromKeywordType != null && fromKeywordType.IsAlphanumeric))
			{
				bool ignoreCase;
				args.Configuration.TryGetValue("IgnoreCase", out ignoreCase);
				list.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_CASE_INSENSITIVE", new object[0]), ignoreCase));
			}
			// From here on, fromProperty holds the second side's flag.
			args.Configuration.TryGetValue("IsSecondKwtFromProp", out fromProperty);
			if (fromProperty)
			{
				string kwtPropName2;
				args.Configuration.TryGetValue("SecondKwtPropertyName", out kwtPropName2);
				list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE", new object[0]), Strings.GetString("STR_FROM_PROPERTY_PARAM", new object[] { kwtPropName2 })));
			}
			else
			{
				RepositoryItem toKeywordType = await GetRepositoryItemFromConfigItemIDAsync(args, "SecondKeywordTypeID");
				// An unresolved second keyword type still gives a row, with an empty value.
				list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE", new object[0]), (toKeywordType != null) ? (await toKeywordType.GetDisplayNameAsync()) : string.Empty));
			}
			return list;
		}
	}
}
