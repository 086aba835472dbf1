/*
 * Builds the configuration report for the create-request action as three sections: request,
 * patient and requester. Each section gets one name and value row per configuration key.
 * GetSettingItemsAsync creates each section, fills it through AddSettingToSectionAsync and then
 * adds it to the list, so the sections come out in that fixed order. AddSettingToSectionAsync
 * resolves the key's stored item through the base class lookup and uses the item's display name as
 * the row value. Each call is awaited before the next starts, so rows are added to a section one
 * at a time.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ReleaseOfInformation.Actions.CreateROIRequest;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using Meldanix.Core.Workflow;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ReleaseOfInformation.Actions.CreateROIRequest
{
    /// <summary>
    /// A service for creating a Configuration Report for a task type configuration instance based on the task type.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        /// <summary>
        /// Creates a new instance of the ConfigurationReportService
        /// </summary>
        /// <param name="module">The web module owning this service</param>
        /// <param name="taskTypeService">The well known task type service</param>
        public ConfigurationReportService(
          ConfigurationModule module,
          ITaskTypeService taskTypeService)
          : base(module, taskTypeService)
        {
        }

        /// <inheritdoc />
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            // The list to return
            List<ConfigReportSetting> settings = new List<ConfigReportSetting>();

            // Request Sections
            var ROIRequestSection = new ConfigReportSettingSection(Strings.GetString("STR_UC_ROI_REQUEST_TYPE_SECTION"));
            // Rows appear in call order inside each section. Reordering the calls changes the
            // report layout.
            await AddSettingToSectionAsync(args, ROIRequestSection, ReleaseOfInformationConstants.REQUEST_ID_PROPERTY_NAME_KEY);
            // Facility ID and Facility Name are both listed even though validation needs only one
            // of them, so the unset one shows an empty value.
            await AddSettingToSectionAsync(args, ROIRequestSection, ReleaseOfInformationConstants.FACILITY_ID_PROPERTY_NAME_KEY);
            await AddSettingToSectionAsync(args, ROIRequestSection, ReleaseOfInformationConstants.FACILITY_NAME_PROPERTY_NAME_KEY);
            await AddSettingToSectionAsync(args, ROIRequestSection, ReleaseOfInformationConstants.REQUEST_REASON_PROPERTY_NAME_KEY);
            await AddSettingToSectionAsync(args, ROIRequestSection, ReleaseOfInformationConstants.REQUEST_DUE_DATE_PROPERTY_NAME_KEY);
            // Each section is added to the list once its rows are filled, and sections appear in
            // the report in the order they are added here.
            settings.Add(ROIRequestSection);

            // Patient Sections
            var ROIPatientSection = new ConfigReportSettingSection(Strings.GetString("STR_UC_ROI_PATIENT_INFORMATION_SECTION"));
            // The patient section holds seven rows, and the start and end dates sit here rather
            // than in the request section.
            await AddSettingToSectionAsync(args, ROIPatientSection, ReleaseOfInformationConstants.PATIENT_NAME_PROPERTY_NAME_KEY);
            await AddSettingToSectionAsync(args, ROIPatientSection, ReleaseOfInformationConstants.PATIENT_FIRST_NAME_PROPERTY_NAME_KEY);
            await AddSettingToSectionAsync(args, ROIPatientSection, ReleaseOfInformationConstants.PATIENT_LAST_NAME_PROPERTY_NAME_KEY);
            await AddSettingToSectionAsync(args, ROIPatientSection, ReleaseOfInformationConstants.PATIENT_ID_PROPERTY_NAME_KEY);
            await AddSettingToSectionAsync(args, ROIPatientSection, ReleaseOfInformationConstants.PATIENT_DOB_PROPERTY_NAME_KEY);
            await AddSettingToSectionAsync(args, ROIPatientSection, ReleaseOfInformationConstants.START_DATE_PROPERTY_NAME_KEY);
            await AddSettingToSectionAsync(args, ROIPatientSection, ReleaseOfInformationConstants.END_DATE_PROPERTY_NAME_KEY);
            // The patient section is second in the report, after the request section.
            settings.Add(ROIPatientSection);

            // Requester Sections
            var ROIRequesterSection = new ConfigReportSettingSection(Strings.GetString("STR_UC_ROI_REQESTOR_INFORMATION_SECTION"));
            await AddSettingToSectionAsync(args, ROIRequesterSection, ReleaseOfInformationConstants.REQUESTER_NAME_PROPERTY_NAME_KEY);
            await AddSettingToSectionAsync(args, ROIRequesterSection, ReleaseOfInformationConstants.REQUESTER_PHONE_PROPERTY_NAME_KEY);
            await AddSettingToSectionAsync(args, ROIRequesterSection, ReleaseOfInformationConstants.REQUESTER_SHIPPING1_PROPERTY_NAME_KEY);
            await AddSettingToSectionAsync(args, ROIRequesterSection, ReleaseOfInformationConstants.REQUESTER_SHIPPING2_PROPERTY_NAME_KEY);
            await AddSettingToSectionAsync(args, ROIRequesterSection, ReleaseOfInformationConstants.REQUESTER_SHIPPING_CITY_PROPERTY_NAME_KEY);
            await AddSettingToSectionAsync(args, ROIRequesterSection, ReleaseOfInformationConstants.REQUESTER_SHIPPING_STATE_PROPERTY_NAME_KEY);
            await AddSettingToSectionAsync(args, ROIRequesterSection, ReleaseOfInformationConstants.REQUESTER_SHIPPING_ZIP_PROPERTY_NAME_KEY);
            await AddSettingToSectionAsync(args, ROIRequesterSection, ReleaseOfInformationConstants.REQUESTER_SHIPPING_COUNTRY_PROPERTY_NAME_KEY);
            settings.Add(ROIRequesterSection);

            // The list always holds exactly three sections whatever is configured, because every
            // key passed above adds a row even when unset.
            return settings;
        }

        /// <summary>
        /// Adds one row to the section, labelled with the raw key. An unset or unresolved keyword
        /// gives an empty value, not a missing row.
        /// </summary>
        private async Task AddSettingToSectionAsync(ConfigurationArgs args, ConfigReportSettingSection section, string setting)
        {
            // The base class lookup turns the item ID stored under this key into a repository
            // item.
            RepositoryItem configItem = await this.GetRepositoryItemFromConfigItemIDAsync(args, setting);
            // Starts empty so a row is still added when the lookup gives null.
            string value = string.Empty;
            if (configItem != null)
                value = await configItem.GetDisplayNameAsync();
            // Items is appended to, so passing the same key twice gives two rows for it.
            section.Items.Add(new ConfigReportSettingNameValuePair(setting, value));
        }
    }
}
