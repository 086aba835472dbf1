/*
 * Builds the configuration report for the set-property-from-WorkView task. It adds a row for the
 * target property name, then a section that starts with the WorkView application and class rows.
 * Rows for the configured source type follow in that section. Attribute sources add the symbolic
 * attribute address and, when there is no life cycle, a previous-value checkbox; template sources
 * add the template text from the simple XML configuration. The nested enum's numbers are also
 * compared against "SourceType" by the dependency service in this folder.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetPropertyFromWorkview
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        /// <summary>
        /// Numeric values stored in the "SourceType" setting. Only AttributeValue and TemplateValue
        /// add report rows; ConstantValue, WorkItemProperty and any other number fall to the
        /// default branch.
        /// </summary>
        public enum SetPropertySourceType
        {
            ConstantValue = 3,
            WorkItemProperty = 8,
            AttributeValue = 100, // WorkView Attribute Value
            TemplateValue = 101 // WorkView Simple XML expression
        }

        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <inheritdoc />
        public
        override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var items = new List<ConfigReportSetting>();
            string propName;
            // The TryGetValue result is ignored, so the property name row is added whether or not
            // the setting exists.
            args.Configuration.TryGetValue("PropertyName", out propName);
            items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), propName));

            var propertyValueSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_PROPERTY_VALUE"));

            // The application and class rows go into the section first, so they always come before
            // the source-specific rows.
            foreach (var setting in await GetWVAppAndClassReportSettingsAsync(args, true))
            {
                propertyValueSection.Items.Add(setting);
            }

            long sourceType;
            // The stored long is cast straight to the enum, so a number with no matching member is
            // not rejected; it reaches the default case and adds nothing. For example, 3 maps to
            // ConstantValue and also adds nothing.
            args.Configuration.TryGetValue("SourceType", out sourceType);
            var srcType = (SetPropertySourceType)sourceType;

            switch (srcType)
            {
                case SetPropertySourceType.AttributeValue:
                    var attrValSymbAddress = await GetWVAttribSymbolicAddressAsync(args, "DataAddress");
                    propertyValueSection.Items.Add(new ConfigReportSettingNameValuePair(
                        Strings.GetString("STR_RC_WVC_ATTR_VALUE"), attrValSymbAddress));
                    // The previous-value checkbox is reported only when the arguments carry no
                    // life cycle.
                    if (args.LifeCycle == null)
                    {
                        bool prevValue;
                        args.Configuration.TryGetValue("PreviousAttributeValue", out prevValue);
                        propertyValueSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_PREVIOUS"), prevValue));
                    }
                    break;
               case SetPropertySourceType.TemplateValue:
                    var xmlConfig = XMLSimpleConfig.LoadSimpleXMLConfig(args.Configuration);
                    propertyValueSection.Items.Add(new ConfigReportSettingNameValuePair(
                        Strings.GetString("STR_RC_TEMPLATE"), xmlConfig["Template"]));
                    break;
                default:
                    break;
            }

            // The section is added even when it holds only the application and class rows.
            items.Add(propertyValueSection);
            return items;
        }
    }
}
