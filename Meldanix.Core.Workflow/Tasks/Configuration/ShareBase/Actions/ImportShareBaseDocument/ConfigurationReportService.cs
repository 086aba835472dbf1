using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.ImportShareBaseDocument
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            List<ConfigReportSetting> settingsItems = new List<ConfigReportSetting>();

            // section for the id folder
            ConfigReportSettingSection folderSection = new ConfigReportSettingSection(Strings.GetString("STR_OS_PARENT_FOLDER_CONFIGURATION"));


            // with string stored in properties, we must display that property
            bool boolVal;
            // When the key is absent, boolVal is false and the literal ID branch is shown.
            args.Configuration.TryGetValue("GetDocIDFromProperty", out boolVal);

            if (boolVal)
            {
                string strPropName;
                args.Configuration.TryGetValue("DocIDFromPropertyName", out strPropName);
                folderSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SHAREBASE_DOC_ID_FROM_PROPERTY"), strPropName));
            }
            else
            {
                // otherwise it was chosen from the Picker and we have the ID value in the configuration
                string docID;
                // The ID is read as a string, matching the empty-string default that
                // ConfigurationService writes.
                args.Configuration.TryGetValue("ShareBaseDocID", out docID);
                folderSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SHAREBASE_SPECIFIED_DOC_ID"), docID));
            }

            settingsItems.Add(folderSection);


            // Folder Section 
            ConfigReportSettingSection docSection = new ConfigReportSettingSection(Strings.GetString("STR_OS_PARENT_FOLDER_CONFIGURATION"));

            // with string stored in properties, we must display that property
            args.Configuration.TryGetValue("GetFolderIDFromProperty", out boolVal);

            if (boolVal)
            {
                string strPropName;
                args.Configuration.TryGetValue("FolderIDFromPropertyName", out strPropName);
                docSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SHAREBASE_FOLDER_ID_FROM_PROPERTY"), strPropName));
            }
            else
            {
                // otherwise it was chosen from the Picker and we have the ID value in the configuration
                string folderID;
                args.Configuration.TryGetValue("ShareBaseFolderID", out folderID);
                docSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SHAREBASE_SPECIFIED_FOLDER_ID"), folderID));
            }


            settingsItems.Add(docSection);

            return settingsItems;
        }
    }
}
