/*
 * Builds the configuration report for the set-multiple-property-values action, with one section
 * for each configured property. GetSettingItemsAsync looks up the WorkView class from the ClassID
 * setting once and parses the property XML. For each property it calls getSettingItemsAsync, which
 * adds the property name, then the shared application and class settings, then rows chosen by the
 * property's setter type. The class found once is passed to every call, so attribute addresses can
 * be shown as symbolic names.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Enumerations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetMultiplePropertyValues
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            List<ConfigReportSetting> settingsList = new List<ConfigReportSetting>();
            Meldanix.Common.Core.Configuration.ItemID classID;
            // If ClassID is missing, classID stays default and the class lookup is expected to
            // find nothing.
            args.Configuration.TryGetValue("ClassID", out classID);
            // The class is looked up once, before the loop, and reused for every property section
            // rather than fetched per property.
            WVClass baseClass = await WVClass.TryFindByIDAsync(args.Repository as Repository, classID, CancellationToken.None);

            var xmlConfig = new XMLPropertyConfig(args.Configuration.GetXmlDocument());

            // Sorting by name gives the report a stable order whatever the order in the XML.
            foreach(var info in xmlConfig.Properties.OrderBy(o => o.PropertyName))
            {
                // Every section gets the same localized title; the property name row inside each
                // one is what tells the sections apart.
                var section = new ConfigReportSettingSection(Strings.GetString("STR_OS_PROPERTY"));

                // Awaiting inside the loop builds the sections one at a time, so they keep the
                // sorted order.
                section.Items.AddRange(await getSettingItemsAsync(args, baseClass, info));

                settingsList.Add(section);
            }

            // If the XML holds no properties, the report is an empty list.
            return settingsList;
        }

        private async Task<IEnumerable<ConfigReportSetting>> getSettingItemsAsync(
            Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args,
            WVClass wvClass,
            PropertyInfo info)
        {
            List<ConfigReportSetting> settingsList = new List<ConfigReportSetting>();
            settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), info.PropertyName));
            // The application and class settings are repeated in every property section.
            foreach (var setting in await this.GetWVAppAndClassReportSettingsAsync(args, true))
            {
                settingsList.Add(setting);
            }
            // Setter types without a case here, such as Trigger, add no rows beyond the name and
            // the shared settings.
            switch (info.SetterType)
            {
                case PropertySetterType.Attribute:
                    // When the class cannot be found, the raw dotted IDs are shown instead of
                    // symbolic names.
                    string dataAddress = (wvClass == null) ? info.DataAddress : wvClass.ToSymbolicAddress(info.DataAddress);
                    settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WVC_ATTR_VALUE"), dataAddress));
                    // The Previous flag is shown only outside a life cycle.
                    if (args.LifeCycle == null)
                        settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_PREVIOUS"), info.Previous));
                    break;
                case PropertySetterType.Template:
                    // Template, constant and calculation values are shown as stored, with no
                    // address translation.
                    settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_TEMPLATE"), info.Template));
                    break;
                case PropertySetterType.Constant:
                    settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_CONSTANT"), info.ConstantValue));
                    break;
                case PropertySetterType.Calculation:
                    settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_CALCULATION"), info.Calculation));
                    break;
            }

            return settingsList;
        }
    }
}
