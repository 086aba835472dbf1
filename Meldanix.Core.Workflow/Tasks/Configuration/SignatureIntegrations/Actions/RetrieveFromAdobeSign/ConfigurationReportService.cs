/*
 * Reports the retrieve-from-Adobe-Sign settings. It resolves the configured keyword type and
 * document type item IDs to repository items and shows their display names. It always adds exactly
 * two rows, keyword type first, with an empty value for any item that does not resolve.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using LocalizationStrings = Meldanix.Localization.Strings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Workflow;
using Meldanix.Configuration.Repository.ConfigReport;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Actions.RetrieveFromAdobeSign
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


        /// <summary>
        /// Each lookup and each display-name call is awaited in turn, so the two rows are built one
        /// after the other.
        /// </summary>
        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            // Create List of ConfigReportSetting Items
            List<ConfigReportSetting> itemList = new List<ConfigReportSetting>();
            // Get "Keyword Type" Property from the action
            var keywordTypeItemID = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, "KeywordTypeID");
            // When the helper returns null for a missing or unresolved "KeywordTypeID", the row
            // still appears with String.Empty.
            itemList.Add(new ConfigReportSettingNameValuePair(LocalizationStrings.GetString("STR_RC_KEYWORDTYPE"), keywordTypeItemID != null ? await keywordTypeItemID.GetDisplayNameAsync() : String.Empty));
            // Get "Document Type" Property from the action
            var docTypeItemID = await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.DocumentType>(args, "DocTypeID");
            // Same pattern for "DocTypeID", using the repository DocumentType item class.
            itemList.Add(new ConfigReportSettingNameValuePair(LocalizationStrings.GetString("STR_RC_DOCUMENTTYPE"), docTypeItemID != null ? await docTypeItemID.GetDisplayNameAsync() : String.Empty));


            // Always two entries, keyword type then document type.
            return itemList;
        }


    }
}
