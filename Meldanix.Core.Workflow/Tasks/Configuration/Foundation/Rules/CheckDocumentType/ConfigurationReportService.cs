/*
 * Builds the configuration report rows for the document-type check rule. When IsDocFromProp is
 * set, it adds one name/value row naming the property the document type is read from. Otherwise it
 * resolves the configured DocumentType item IDs from the repository and adds a list row of their
 * display names.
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

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDocumentType
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService)
		{
		}

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			var list = new List<ConfigReportSetting>();
			// A missing IsDocFromProp key leaves the out value false, so the report falls back to
			// listing the configured document types.
			args.Configuration.TryGetValue("IsDocFromProp", out bool isDocFromProp);
			if (isDocFromProp)
			{
				args.Configuration.TryGetValue("DocPropertyName", out string propertyName);
				list.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOCUMENTTYPE"), Strings.GetString("STR_FROM_PROPERTY_PARAM", propertyName)));
			}
			else
			{
				RepositoryItem[] documentTypes = await GetRepositoryItemsFromConfigItemIDAsync(args, "DocumentType");
				// SelectAsync fetches each item's display name asynchronously, and the whole set
				// is awaited before the list row is built.
				list.Add(new ConfigReportSettingList(Strings.GetString("STR_OS_DOC_TYPES"), await AsyncUtils.SelectAsync(documentTypes, (RepositoryItem o) => o.GetDisplayNameAsync())));
			}
			return list;
		}
	}
}
