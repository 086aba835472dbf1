/*
 * Builds the report rows for the set-document-type action: one document type row and one
 * keep-common-keywords check box. The IsDocFromProp flag chooses what the document type row shows.
 * It shows either the named property through a localized template, or the stored document type ID
 * resolved in the repository, with an empty value if that ID does not resolve.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetDocumentType
{
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetDocumentType;

/// <summary>
/// The config report service for the task.
/// </summary>
internal class ConfigurationReportService : ConfigurationReportServiceBase
{
	public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
		: base(module, taskTypeService)
	{
	}

	public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
	{
		var items = new List<ConfigReportSetting>();

		bool isDocumentTypeFromProperty;
		args.Configuration.TryGetValue("IsDocFromProp", out isDocumentTypeFromProperty);

		if (isDocumentTypeFromProperty)
		{
			string documentPropertyName;
			args.Configuration.TryGetValue("DocPropertyName", out documentPropertyName);
			// The property name is formatted into the STR_FROM_PROPERTY_PARAM template, so the row
			// names the property rather than a document type.
			items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOCUMENTTYPE"), Strings.GetString("STR_FROM_PROPERTY_PARAM", documentPropertyName)));
		}
		else
		{
			RepositoryItem? currentItem = await this.GetRepositoryItemFromConfigItemIDAsync(args, "DocumentTypeID");
			// This row uses GetNameAsync, unlike the keyword actions' reports, which use
			// GetDisplayNameAsync.
			items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOCUMENTTYPE"), currentItem is null ? string.Empty : await currentItem.GetNameAsync()));
		}

		bool keepCommonKeywords;
		args.Configuration.TryGetValue("KeepCommonKeywords", out keepCommonKeywords);
		items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_KEEP_ONLY_COMMON_KWS"), keepCommonKeywords));

		return items;
	}
}
}
