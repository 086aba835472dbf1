/*
 * Builds the configuration report rows for the create-object-association action.
 * GetSettingItemsAsync starts with the shared application and class rows. It then adds one section
 * for each of the two association sides, each filled by GetAssignmentSettingsAsync from that
 * side's keys, and ends with the property that receives the object ID. Settings are read from the
 * raw configuration by key name, and attribute IDs are turned into display names through the
 * repository.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateObjectAssociation
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        #region Constructors

        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        #endregion //Constructors

        #region Public Methods

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> retVal = new List<ConfigReportSetting>();

            retVal.AddRange(await GetWVAppAndClassReportSettingsAsync(args, true));

            //additional settings
            ConfigReportSettingSection firstSection = new ConfigReportSettingSection(Strings.GetString("STR_WV_FIRST_OBJECT_ASSIGNMENT"));
            IEnumerable<ConfigReportSetting> firstAssignments = await GetAssignmentSettingsAsync(args, "FirstRelatedAttribute", "ID1SourceType", "ID1FromPropertyName");
            foreach (var item in firstAssignments)
            {
                firstSection.Items.Add(item);
            }
            retVal.Add(firstSection);

            ConfigReportSettingSection secondSection = new ConfigReportSettingSection(Strings.GetString("STR_WV_SECOND_OBJECT_ASSIGNMENT"));
            IEnumerable<ConfigReportSetting> secondAssignments = await GetAssignmentSettingsAsync(args, "SecondRelatedAttribute", "ID2SourceType", "ID2FromPropertyName");
            foreach (var item in secondAssignments)
            {
                secondSection.Items.Add(item);
            }
            retVal.Add(secondSection);

            // This row is added whether or not the key was found.
            args.Configuration.TryGetValue("SaveObjectIDToPropertyName", out string saveObjectIDToPropertyName);
            retVal.Add(new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_WV_SAVE_OBJECTID_IN_PROP"), saveObjectIDToPropertyName));

            return retVal;
        }

        #endregion //Public Methods

        #region Private Methods

        /// <summary>
        /// Returns up to three rows: the relationship attribute's display name, a source type
        /// label, and, for property-value sources, the property name. The three key-name parameters
        /// choose which side's settings are read.
        /// </summary>
        private async Task<IEnumerable<ConfigReportSetting>> GetAssignmentSettingsAsync(ConfigurationArgs args, String relatedAttribPropertyName, String sourceTypePropetyName, String fromPropertyName)
        {
            ConfigurationReportService.ObjectSourceType sourceType;
            List<ConfigReportSetting> retVal = new List<ConfigReportSetting>();

            // The attribute row appears only when the key reads as a long ID; if the repository
            // has no such item, the row is still added with an empty display name.
            if (args.Configuration.TryGetValue(relatedAttribPropertyName, out long secondRelatedAttribute))
            {
                var attributeItem = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(new ItemID(RepositoryItemType.WorkViewAttribute, secondRelatedAttribute));
                retVal.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_WV_RELATIONSHIP_ATTRIBUTE_COLON"), attributeItem != null ? await attributeItem.GetDisplayNameAsync() : String.Empty));
            }

            args.Configuration.TryGetValue(sourceTypePropetyName, out long id1SourceType);

            // Cast to the nested enum, so 103 becomes PropertyValue and 104 becomes CurrentItem;
            // any other value matches no case below and adds no type row.
            sourceType = (ConfigurationReportService.ObjectSourceType)id1SourceType;

            switch (sourceType)
            {
                case ConfigurationReportService.ObjectSourceType.PropertyValue:
                    retVal.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TYPE"), Strings.GetString("STR_RC_WF_GET_OBJECT_ID_FROM_PROPERTY")));
                    // The property name row is added even when the key is missing.
                    args.Configuration.TryGetValue(fromPropertyName, out string propertyBagName);
                    retVal.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), propertyBagName));
                    break;
                case ConfigurationReportService.ObjectSourceType.CurrentItem:
                    retVal.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TYPE"), Strings.GetString("STR_RC_CURRENT_ITEM")));
                    break;
            }

            return retVal;
        }

        #endregion //Private Methods

        #region Private Types

        /// <summary>
        /// Holds the source type values this report compares against. DependencyService and
        /// ValidationService keep identical copies, so all three must change together.
        /// </summary>
        public enum ObjectSourceType
        {
            PropertyValue = 103,
            CurrentItem = 104
        }

        #endregion //Private Types
    }
}
