/*
 * Builds the configuration report for the set-multiple-properties-from-message-item action.
 * GetSettingItemsAsync reads the property-list string from the task configuration, deserializes it
 * into a PropertyInfoCollection, and adds one section per property. The static GetSettingItems
 * builds each section's rows from one PropertyInfo, using the repository cast to the configuration
 * repository type. Nothing is kept between calls: a new list is built each time and returned
 * through an already completed task.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Integrations.Enumerations;
using MessagingUtilities = Meldanix.Integrations.MessagingUtilities;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMultiplePropFromMsgItem
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService
            ) : base(module, taskTypeService)
        { }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> list = new List<ConfigReportSetting>();

            // A missing, empty or zero-entry list produces an empty report without error.
            if (args.Configuration.TryGetValue(Configuration.PropertyList, out string value))
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // The stored value is XML for a PropertyInfoCollection, and DependencyService
                    // parses the same key the same way, so the two must agree on its format.
                    PropertyInfoCollection propertyCollection = XmlSerializerUtility.Deserialize<PropertyInfoCollection>(value);
                    if (propertyCollection != null && propertyCollection.Properties.Count > 0)
                    {
                        // Sections are sorted by property name so the report order is stable
                        // regardless of stored order.
                        foreach (PropertyInfo info in propertyCollection.Properties.OrderBy(o => o.PropertyName))
                        {
                            // Every section gets the same localized title, so the property name
                            // row that GetSettingItems adds first is what tells the sections
                            // apart.
                            ConfigReportSettingSection section = new ConfigReportSettingSection(Strings.GetString(nameof(Strings.STR_OS_PROPERTY)));
                            // Assumes the repository is the configuration repository type; any
                            // other type fails this cast.
                            section.Items.AddRange(GetSettingItems(this, (Meldanix.Configuration.Repository.Repository)args.Repository, info));
                            list.Add(section);
                        }
                    }
                }
            }

            // Nothing in this method awaits real work, so the list is wrapped in a completed task
            // and the call finishes synchronously.
            return await Task.FromResult(list);
        }

        /// <summary>
        /// Builds one section's rows: name, the value for its source type only, then the
        /// all-instances checkbox.
        /// </summary>
        static IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationReportServiceBase reportBase, Meldanix.Configuration.Repository.Repository repository, PropertyInfo taskConfig)
        {
            // All three arguments are checked before any row is built, so a null argument throws
            // instead of producing a partial section.
            Guard.VerifyArgumentNotNull(reportBase, nameof(reportBase));
            Guard.VerifyArgumentNotNull(repository, nameof(repository));
            Guard.VerifyArgumentNotNull(taskConfig, nameof(taskConfig));

            List<ConfigReportSetting> settingItems = new List<ConfigReportSetting>();
            settingItems.Add(new ConfigReportSettingNameValuePair(
                        Strings.GetString(nameof(Strings.STR_RC_PROPERTY_NAME)), taskConfig.PropertyName));

            // Only the field that matches the source type becomes a row. A source type outside
            // these four cases adds no value row, which leaves just the name row and the checkbox.
            switch (taskConfig.SourceType)
            {
                case SetPropFromMsgItemSourceType.Header:
                    settingItems.Add(new ConfigReportSettingNameValuePair(
                        Strings.GetString(nameof(Strings.STR_RC_HEADER)), taskConfig.HeaderValue));
                    break;
                case SetPropFromMsgItemSourceType.QueryParameter:
                    settingItems.Add(new ConfigReportSettingNameValuePair(
                        Strings.GetString(nameof(Strings.STR_RC_QUERY_PARAMETER)), taskConfig.QueryParameterValue));
                    break;
                case SetPropFromMsgItemSourceType.OnRampProperty:
                    // This is a reverse lookup: the first entry whose Value equals the configured
                    // on-ramp type supplies the Key shown in the report.
                    settingItems.Add(new ConfigReportSettingNameValuePair(
                        Strings.GetString(nameof(Strings.STR_RC_ONRAMP_PROPS)), MessagingUtilities.OnRampPropertiesDict.Where(x => x.Value == taskConfig.OnRampPropType).FirstOrDefault().Key));
                    break;
                case SetPropFromMsgItemSourceType.UrlParameter:
                    settingItems.Add(new ConfigReportSettingNameValuePair(
                        Strings.GetString(nameof(Strings.STR_RC_URL_PARAMETER)), taskConfig.UrlParameterValue));
                    break;
            }

            settingItems.Add(new ConfigReportSettingCheckBox(Strings.GetString(nameof(Strings.STR_SET_PROP_ALL_INSTANCES)), taskConfig.CreateArray));


            return settingItems;
        }
    }
}
