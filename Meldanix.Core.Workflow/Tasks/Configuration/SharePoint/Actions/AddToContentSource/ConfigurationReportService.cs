/*
 * Builds the configuration report rows for the add-to-content-source action. It looks up the
 * stored content source item ID in the repository and reports the item's name under a localized
 * label. The result has one row when the item resolves and none otherwise.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using LocalizationStrings = Meldanix.Localization.Strings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SharePoint.Actions.AddToContentSource
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        #region Constructor
        /// <summary>
        /// Class instance constructor
        /// </summary>
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
        #endregion
        #region IConfigurationReportService Implementation

        /// <summary>
        /// The literal "ContentSourceID" has to match the key that Configuration writes, because
        /// that class keeps its own constant private.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            // Create List of ConfigReportSetting Items
            List<ConfigReportSetting> itemList = new List<ConfigReportSetting>();

            // Check to see if ContentSourceID is present in the config
            if (args.Configuration.TryGetValue("ContentSourceID", out ItemID itemID))
            {
                // Get ContentSourceID object to get the name from
                var contentSourceItem = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(itemID);
                // An ID that is stored but no longer resolves to a repository item adds no row, so
                // the report shows nothing for the content source rather than an empty value.
                if (contentSourceItem != null)
                {
                    // Add ContentSourceID name to report
                    itemList.Add(new ConfigReportSettingNameValuePair(LocalizationStrings.GetString("STR_RC_CONTENT_SOURCE"), await contentSourceItem.GetNameAsync()));
                }
            }

            // Holds zero or one entries.
            return itemList;
        }


        #endregion

    }
}
