/*
 * Builds the configuration report rows for the XPath action. When a serialized collection is
 * stored, each entry whose XPath item is found in the repository becomes one name/value row in an
 * XPaths section. Without a collection, the separate message item type, XPath and result property
 * keys give a single row, and only when all three resolve. An error-message row follows whenever
 * that key is present.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyXPath
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		/// <summary>
		/// The report is exactly what GetXPathSectionAsync returns.
		/// </summary>
		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(
		   ConfigurationArgs args)
		{
			var list = new List<ConfigReportSetting>();
			list.AddRange(await GetXPathSectionAsync(args));
            return list;
		}

		private async Task<IEnumerable<ConfigReportSetting>> GetXPathSectionAsync(ConfigurationArgs args)
		{
			var result = new List<ConfigReportSetting>();
            string collection;
			if (args.Configuration.TryGetValue(Common.XPathCollection, out collection) &&
				!string.IsNullOrEmpty(collection))
			{
				var settings = XmlSerializerUtility.Deserialize<XPathInfoCollection>(collection);
				var xpathsSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_XPATHS"));
				foreach (var xpath in settings.XPaths)
				{
					// Entries whose XPath item cannot be found are skipped. The section is still
					// added even if every entry is skipped.
					var xPathItem = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(xpath.XPathItemID);
					if (xPathItem != null)
					{
						// A missing message item type leaves its name empty in the report.
						var msgItem = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(xpath.MsgItemTypeItemID);
						var xpathKey = Strings.GetString("STR_RC_XPATH") + " '" + xPathItem.DisplayName + "' (" + msgItem?.DisplayName + ")";
						var resultProp = Strings.GetString("STR_RC_WF_XPATH_RESULT_PROP_NAME")
									+ " - " + xpath.PropertyNameDisplay;
						xpathsSection.Items.Add(new ConfigReportSettingNameValuePair(xpathKey, resultProp));
					}
				}
				result.Add(xpathsSection);
			}
			else
			{
				string prop;
				args.Configuration.TryGetValue(Common.ResultHolderPropName, out prop);
				var msgItemType = await GetRepositoryItemFromConfigItemIDAsync<EISMessageItemType>(args, Common.MessageItemTypeNum);
				var msgItemXPath = await GetRepositoryItemFromConfigItemIDAsync<EISMessageItemTypeXPath>(args, Common.MessageItemTypeXPathNum);
				bool includeAll;
				args.Configuration.TryGetValue(Common.CreateArrayProperty, out includeAll);
				// All three must be present, so a partial configuration produces no XPath section.
				if (msgItemType != null && msgItemXPath != null && !string.IsNullOrEmpty(prop))
				{
					var xpathsSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_XPATHS"));
					var xpathKey = Strings.GetString("STR_RC_XPATH")
						+ " '" + msgItemXPath.DisplayName + "' (" + msgItemType.DisplayName + ")";
					var resultProp = Strings.GetString("STR_RC_WF_XPATH_RESULT_PROP_NAME")
								+ " - " + prop;
					// Gives the same suffix as XPathInfo.PropertyNameDisplay, so both branches
					// show the flag alike.
					if (includeAll)
					{
						resultProp = resultProp + " (" + Strings.GetString("STR_SET_PROP_ALL_INSTANCES") + ")";
					}

					xpathsSection.Items.Add(new ConfigReportSettingNameValuePair(xpathKey, resultProp));
					result.Add(xpathsSection);
				}
			}

            string errorProperty;
            // The row is added whenever the key exists, even with an empty value, because
            // WriteOverride stores an empty string in place of null.
            if (args.Configuration.TryGetValue(Common.ErrorMessageProperty, out errorProperty))
            {
                result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ERROR_MSG_PROPHOLDER"), errorProperty));
            }
		    return result;
		}
	}
}
