/*
 * Builds three configuration report rows for the set-portfolio-and-template action: portfolio
 * type, template, and a checkbox for suppressing screen refresh. The template row takes one of two
 * forms depending on the FromKeyword flag. If FromKeyword is set, the row names a keyword type
 * through a formatted string. Otherwise, the row shows the folder template name. An ID equal to
 * ItemID.None is shown as the localized "none" text without a repository lookup, while an ID that
 * does not resolve is shown with an empty name.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPortfolioAndTemplate
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public async override global::System.Threading.Tasks.Task<global::System.Collections.Generic.IEnumerable<global::Meldanix.Common.Core.Repository.ConfigReport.ConfigReportSetting>> GetSettingItemsAsync(global::Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
		{
			List<ConfigReportSetting> settingItems = new List<ConfigReportSetting>();
			ItemID portfolioTypeID;
			TaskConfigurationExtensionMethods.TryGetValue(args.Configuration, "PortfolioTypeID", out portfolioTypeID);
			// For example, a freshly defaulted configuration holds ItemID.None here, so the row
			// reads as the "none" text and no item is fetched.
			if (portfolioTypeID == ItemID.None)
			{
				settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PORTFOLIO_TYPE", new object[0]), Strings.GetString("STR_RC_WVC_NONE_ANGLE", new object[0])));
			}
			else
			{
				RepositoryItem portfolioType = await GetRepositoryItemFromConfigItemIDAsync(args, "PortfolioTypeID");
				string portfolioTypeLabel = Strings.GetString("STR_RC_PORTFOLIO_TYPE", new object[0]);
				string portfolioTypeName;
				if (portfolioType == null)
				{
					portfolioTypeName = string.Empty;
				}
				else
				{
					// Plain names are used in this report rather than display names.
					portfolioTypeName = await portfolioType.GetNameAsync();
				}
				settingItems.Add(new ConfigReportSettingNameValuePair(portfolioTypeLabel, portfolioTypeName));
			}
			bool fromKeyword;
			// If the key is absent, fromKeyword is false and the folder template branch is
			// reported.
			args.Configuration.TryGetValue("FromKeyword", out fromKeyword);
			if (fromKeyword)
			{
				RepositoryItem keywordType = await GetRepositoryItemFromConfigItemIDAsync(args, "KeywordTypeID");
				string templateLabel = Strings.GetString("STR_TEMPLATE", new object[0]);
				string keywordTypeName;
				if (keywordType == null)
				{
					keywordTypeName = string.Empty;
				}
				else
				{
					keywordTypeName = await keywordType.GetNameAsync();
				}
				// The keyword type name is passed as the single format argument, so the template
				// row reads as taken from that keyword; an unresolved type gives an empty
				// argument.
				settingItems.Add(new ConfigReportSettingNameValuePair(templateLabel, Strings.GetString("STR_FROM_KEYWORD_PARAM", new object[1] { keywordTypeName })));
			}
			else
			{
				ItemID folderTemplateID;
				TaskConfigurationExtensionMethods.TryGetValue(args.Configuration, "FolderTemplateID", out folderTemplateID);
				// The same None-versus-lookup split as the portfolio type: None shows the "none"
				// text, and any other ID is resolved and may still come back empty.
				if (folderTemplateID == ItemID.None)
				{
					settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_TEMPLATE", new object[0]), Strings.GetString("STR_RC_WVC_NONE_ANGLE", new object[0])));
				}
				else
				{
					RepositoryItem folderTemplate = await GetRepositoryItemFromConfigItemIDAsync(args, "FolderTemplateID");
					string templateLabel = Strings.GetString("STR_TEMPLATE", new object[0]);
					string folderTemplateName;
					if (folderTemplate == null)
					{
						folderTemplateName = string.Empty;
					}
					else
					{
						folderTemplateName = await folderTemplate.GetNameAsync();
					}
					settingItems.Add(new ConfigReportSettingNameValuePair(templateLabel, folderTemplateName));
				}
			}
			bool suppressRefresh;
			// A missing key gives false, so the checkbox shows unchecked.
			args.Configuration.TryGetValue("SuppressRefresh", out suppressRefresh);
			settingItems.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_SUPPRESS_SCREEN_REFRESH", new object[0]), suppressRefresh));
			return settingItems;
		}
	}
}
