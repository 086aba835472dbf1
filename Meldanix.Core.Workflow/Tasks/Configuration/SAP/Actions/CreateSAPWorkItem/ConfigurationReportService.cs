/*
 * Builds the settings list shown in a configuration report for the SAP create-work-item action, in
 * a fixed order: content server name, SAP object type, SAP document type, then a checkbox for the
 * auto-name flag. The content server is resolved from its ContentServerID item ID to a repository
 * item, and that item's name is read; if no item is found, the name is empty.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.SAP.Actions.CreateSAPWorkItem;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Common;
using System;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository.ConfigReport;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SAP.Actions.CreateSAPWorkItem
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(
          ConfigurationModule module,
          ITaskTypeService taskTypeService)
          : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(
          ConfigurationArgs args)
        {
            List<ConfigReportSetting> settings = new List<ConfigReportSetting>();
            // The return value is ignored; flags is used only for the checkbox at the end.
            args.Configuration.TryGetValue("Flags", out long flags);
            // Returns null when no repository item is found, which leads to an empty content
            // server name below.
            RepositoryItem repositoryItem = await GetRepositoryItemFromConfigItemIDAsync(args, "ContentServerID");
            // configReportSettingList refers to the same list as settings, so the content server
            // row becomes the first entry.
            List<ConfigReportSetting> configReportSettingList = settings;
            string contentServerLabel = Strings.GetString("STR_RC_CONTENT_SERVER", Array.Empty<object>());
            string contentServerName;
            if (repositoryItem == null)
            {
                contentServerName = string.Empty;
            }
            else
            {
                contentServerName = await repositoryItem.GetNameAsync();
            }
            ConfigReportSettingNameValuePair contentServerSetting = new ConfigReportSettingNameValuePair(contentServerLabel, contentServerName);
            configReportSettingList.Add(contentServerSetting);
            string objectType;
            // The result is not checked, so this row is added even when SAPObjectType is absent,
            // holding whatever value TryGetValue assigned.
            args.Configuration.TryGetValue("SAPObjectType", out objectType);
            ConfigReportSettingNameValuePair objectTypeSetting = new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_OBJECTTYPE", Array.Empty<object>()), objectType);
            settings.Add(objectTypeSetting);
            string documentType;
            args.Configuration.TryGetValue("SAPDocumentType", out documentType);
            ConfigReportSettingNameValuePair documentTypeSetting = new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SAP_DOCUMENT_TYPE", Array.Empty<object>()), documentType);
            settings.Add(documentTypeSetting);
            // The checkbox shows whether the UseAutoNameString bit of ProcessingOptionsFlag is set
            // in Flags.
            bool isUseOnbaseAutoName = FlagUtility.IsFlagSet(flags, ProcessingOptionsFlag.UseAutoNameString);
            ConfigReportSettingCheckBox reportSettingCheckBox = new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_USE_ONBASE_AUTO_NAME_FOR_WORK_ITEM_NAME", Array.Empty<object>()), isUseOnbaseAutoName);
            settings.Add(reportSettingCheckBox);
            return settings;
        }
    }
}
