/*
 * Builds the report rows for the create-document-from-template action: the template name, which
 * keywords are copied, and check boxes for filling document handle keywords and for starting
 * workflow. When CopyAllKeywords is true, one keyword row reads all. Otherwise a list row of
 * selected keyword type names appears only if any of them resolve.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateDocFromDocTemplate
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, global::Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			var settingList = new List<ConfigReportSetting>();

			// A null template still adds the row, with an empty value.
			RepositoryItem? docTemplateObj = await GetRepositoryItemFromConfigItemIDAsync(args, "DocumentTemplateID");

			settingList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOCUMENT_TEMPLATE"),
				docTemplateObj == null ? string.Empty : await docTemplateObj.GetNameAsync()));

			args.Configuration.TryGetValue("CopyAllKeywords", out bool copyAllKeywords);
			if (copyAllKeywords)
			{
				settingList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDS"), Strings.GetString("STR_RC_ALL")));
			}
			else
			{
				// Resolves the IDs under SelectedKeywordTypes. An empty result adds no keyword
				// row, so the report then says nothing about keywords.
				RepositoryItem[] kwTypes = await GetRepositoryItemsFromConfigItemIDAsync(args, "SelectedKeywordTypes");

				if (kwTypes.Length > 0)
				{
					// Each name is fetched asynchronously through AsyncUtils.SelectAsync.
					settingList.Add(new ConfigReportSettingList(Strings.GetString("STR_RC_KEYWORDS"),
						await AsyncUtils.SelectAsync(kwTypes, o => o.GetNameAsync())));
				}
			}

			// Neither boolean read checks whether TryGetValue succeeded.
			args.Configuration.TryGetValue("FillDocumentHandle", out bool fillDocumentHandle);
			settingList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_FILL_DOCHANDLE_KEYWORDS"),
				fillDocumentHandle));

			args.Configuration.TryGetValue("AddToWorkflow", out bool addToWorkflow);
			settingList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_INITIATEWORKFLOW"),
				addToWorkflow));

			return settingList;
		}
	}
}
