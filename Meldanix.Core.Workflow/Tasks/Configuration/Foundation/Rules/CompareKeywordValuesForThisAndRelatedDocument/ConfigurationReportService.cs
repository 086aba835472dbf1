/*
 * Builds the configuration-report rows for the rule that compares a keyword on the current
 * document with a keyword on a related document. The rows come in a fixed order: the active
 * document's keyword type, then the operator, then the related document's keyword type. Each
 * keyword-type row shows one of two things. When its from-property flag is set, it shows a
 * property name. Otherwise it shows the display name of a repository item found through its stored
 * ID. The base class supplies the item lookup and the operator row.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareKeywordValuesForThisAndRelatedDocument
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			List<ConfigReportSetting> list = new List<ConfigReportSetting>();
			// One flag variable serves both sides. The related-side flag overwrites it only after
			// the active-document row has been added.
			bool fromProperty;
			// The TryGetValue result is ignored, so whatever value the flag holds after the lookup
			// picks the branch.
			args.Configuration.TryGetValue("IsPrimaryKwtFromProp", out fromProperty);
			if (fromProperty)
			{
				string primaryKwtPropName;
				args.Configuration.TryGetValue("PrimaryKwtPropertyName", out primaryKwtPropName);
				// The property name is placed into a localized "from property" text rather than
				// shown on its own.
				list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ACTIVE_DOCUMENT_KEYWORD_TYPE", new object[0]), Strings.GetString("STR_FROM_PROPERTY_PARAM", new object[] { primaryKwtPropName })));
			}
			else
			{
				RepositoryItem thisKeywordType = await GetRepositoryItemFromConfigItemIDAsync(args, "PrimaryKeywordTypeID");
				// If the stored ID resolves to no item, the row is still added, with an empty
				// value instead of an error.
				list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ACTIVE_DOCUMENT_KEYWORD_TYPE", new object[0]), (thisKeywordType != null) ? (await thisKeywordType.GetDisplayNameAsync()) : string.Empty));
			}
			// The operator row is formatted by the base class from the "Operator" key.
			list.Add(GetConfigReportSettingForOperator(args.Configuration, "Operator"));
			args.Configuration.TryGetValue("IsRelatedKwtFromProp", out fromProperty);
			if (fromProperty)
			{
				string relatedKwtPropName;
				args.Configuration.TryGetValue("RelatedKwtPropertyName", out relatedKwtPropName);
				list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_RELATED_DOCUMENT_KEYWORD_TYPE", new object[0]), Strings.GetString("STR_FROM_PROPERTY_PARAM", new object[] { relatedKwtPropName })));
			}
			else
			{
				RepositoryItem relatedKeywordType = await GetRepositoryItemFromConfigItemIDAsync(args, "RelatedKeywordTypeID");
				// As on the active side, an unresolved related keyword type gives an empty value.
				list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_RELATED_DOCUMENT_KEYWORD_TYPE", new object[0]), (relatedKeywordType != null) ? (await relatedKeywordType.GetDisplayNameAsync()) : string.Empty));
			}
			return list;
		}
	}
}
