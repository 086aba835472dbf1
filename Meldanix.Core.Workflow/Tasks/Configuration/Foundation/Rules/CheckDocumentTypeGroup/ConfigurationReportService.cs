/*
 * Builds the configuration report rows for the document-type-group check rule. When
 * IsDocTypeGroupFromProp is set, it adds one name/value row naming the property the group is read
 * from. Otherwise it resolves the configured DocumentTypeGroup item IDs from the repository and
 * adds a list row of their display names.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDocumentTypeGroup
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			var list = new List<ConfigReportSetting>();
			// A missing IsDocTypeGroupFromProp key leaves the out value false, so the report falls
			// back to listing the configured groups.
			args.Configuration.TryGetValue("IsDocTypeGroupFromProp", out bool isDocTypeGroupFromProp);
			if (isDocTypeGroupFromProp)
			{
				args.Configuration.TryGetValue("DocTypeGroupPropertyName", out string propertyName);
				list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOCUMENTTYPEGROUP"), Strings.GetString("STR_FROM_PROPERTY_PARAM", propertyName)));
			}
			else
			{
				RepositoryItem[] documentTypeGroup = await GetRepositoryItemsFromConfigItemIDAsync(args, "DocumentTypeGroup");
				// Each group's display name is fetched asynchronously, and all of them are awaited
				// before the list row is built.
				list.Add(new ConfigReportSettingList(Strings.GetString("STR_OS_DOC_TYPE_GROUPS"), await AsyncUtils.SelectAsync(documentTypeGroup, (RepositoryItem o) => o.GetDisplayNameAsync())));
			}
			return list;
		}
	}
}
