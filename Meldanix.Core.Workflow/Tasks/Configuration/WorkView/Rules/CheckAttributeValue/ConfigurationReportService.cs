/*
 * Builds the configuration report rows for a rule that compares a WorkView attribute value.
 * Application and class rows from the base class come first, then the attribute address. After
 * that come an optional section for the current-value comparison and another for the
 * previous-value comparison. Each section holds its operator and, unless the operator is IsNull or
 * IsNotNull, the constant or property it compares with. The nested SetPropertySourceType enum is
 * shared with ValidationService, which reads the same stored source codes.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckAttributeValue
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Repository.ConfigReport;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository.ConfigReport;
    using Meldanix.Localization;
    using Meldanix.Workflow.Tasks;
    using Meldanix.WorkView;

    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Numeric codes stored under SourceType and PrevSourceType. ValidationService compares
        /// against the same values, so changing a number changes how both classes read existing
        /// configurations.
        /// </summary>
        public enum SetPropertySourceType
        {
            ConstantValue = 3,
            WorkItemProperty = 8,
            AttributeValue = 100,
            PropertyValue = 103,
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var items = new List<ConfigReportSetting>();

            var settings = await GetWVAppAndClassReportSettingsAsync(args, true);
            foreach (var setting in settings)
            {
                items.Add(setting);
            }

            // The attribute row holds what GetWVAttribSymbolicAddressAsync returns for the
            // DataAddress key, the same key ConfigurationService rewrites before a database save.
            var attributeDataAddress = await GetWVAttribSymbolicAddressAsync(args, "DataAddress");
            items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ATTRIBUTENAME"), attributeDataAddress));

            args.Configuration.TryGetValue("CompareCurrentValue", out bool checkCurrent);
            if (checkCurrent == true)
            {
                var itemSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_WV_AGAINST_VALUE"));

                args.Configuration.TryGetValue("ComparisonOperator", out long nOperator);
                // The stored long is cast straight to wvOperator without a range check, and the
                // operator row is added for every operator value.
                var wvOperator = (wvOperator)nOperator;
                itemSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_OPERATOR_COLON"), GetWVOperatorDisplayString(wvOperator)));
                // IsNull and IsNotNull compare with no value, so in that case the section shows
                // only the operator row.
                if (wvOperator != wvOperator.wvOpIsNull && wvOperator != wvOperator.wvOpIsNotNull)
                {
                    // A configuration without SourceType is reported as a constant comparison.
                    if (!args.Configuration.TryGetValue("SourceType", out long nSourceType))
                    {
                        nSourceType = (long)SetPropertySourceType.ConstantValue;
                    }

                    var eSourceType = (SetPropertySourceType)nSourceType;
                    // Only ConstantValue and PropertyValue add a row; WorkItemProperty,
                    // AttributeValue or any unlisted code leaves just the operator row.
                    switch (eSourceType)
                    {
                        case SetPropertySourceType.ConstantValue:
                            args.Configuration.TryGetValue("ConstantValue", out string constant);
                            itemSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_CONSTANT"), constant));
                            break;
                        case SetPropertySourceType.PropertyValue:
                            args.Configuration.TryGetValue("PropertyValue", out string property);
                            itemSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY"), property));
                            break;
                    }
                }

                items.Add(itemSection);
            }

            // The previous-value section is independent of the current one, so the report can hold
            // neither, either or both sections.
            args.Configuration.TryGetValue("ComparePreviousValue", out bool checkPrevious);
            if (checkPrevious == true)
            {
                var itemSection = new ConfigReportSettingSection(Strings.GetString("STR_WV_PREVIOUS_VALUE_WAS_CHANGED_FROM"));

                args.Configuration.TryGetValue("PrevComparisonOperator", out long nPrevOperator);
                var wvPrevOperator = (wvOperator)nPrevOperator;
                itemSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_OPERATOR_COLON"), GetWVOperatorDisplayString(wvPrevOperator)));
                if (wvPrevOperator != wvOperator.wvOpIsNull && wvPrevOperator != wvOperator.wvOpIsNotNull)
                {
                    // Same default as for the current value: a missing PrevSourceType reads as
                    // ConstantValue.
                    if (!args.Configuration.TryGetValue("PrevSourceType", out long nSourceType))
                    {
                        nSourceType = (long)SetPropertySourceType.ConstantValue;
                    }

                    var eSourceType = (SetPropertySourceType)nSourceType;
                    switch (eSourceType)
                    {
                        case SetPropertySourceType.ConstantValue:
                            args.Configuration.TryGetValue("PrevConstantValue", out string constant);
                            itemSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_CONSTANT"), constant));
                            break;
                        case SetPropertySourceType.PropertyValue:
                            args.Configuration.TryGetValue("PrevPropertyValue", out string property);
                            itemSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY"), property));
                            break;
                    }
                }

                // The difference property row is added whichever operator was chosen, including
                // IsNull and IsNotNull.
                args.Configuration.TryGetValue("SaveDifferenceToPropertyName", out string propName);
                itemSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_WV_SAVE_NUMERIC_DIFF_TO_PROPERTY"), propName));

                items.Add(itemSection);
            }

            return items;
        }
    }
}
