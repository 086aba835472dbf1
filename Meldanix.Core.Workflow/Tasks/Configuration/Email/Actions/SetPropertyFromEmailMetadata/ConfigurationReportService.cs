/*
 * Builds the configuration report for the set-property-from-email-metadata action. The stored
 * configuration is parsed into an email metadata configuration, and each property mapping becomes
 * one report section. A section holds the mapping's property name, its metadata type as display
 * text, an all-instances checkbox, and an argument row when there is one. The sections are
 * gathered into a list and returned together.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Email.Mapping;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.SetPropertyFromEmailMetadata
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Each mapping becomes its own report section, ordered by property name so the output is
        /// the same whatever the stored order.
        /// </summary>
        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            var configReportSettingItems = new List<ConfigReportSetting>();
            var mappingConfiguration = EmailMetadataConfiguration.FromConfiguration(args.Configuration);
            // Turns EmailMetadataType values into the display text shown in the metadata type row.
            var mappingTypeConverter = new SimpleEnumToStringConverter(typeof(global::Meldanix.Common.Core.Email.Mapping.EmailMetadataType));

            // OrderBy is a stable sort, so mappings that share a property name keep their stored
            // relative order.
            foreach (EmailPropertyMapping mapping in mappingConfiguration.PropertyMappings.OrderBy(x => x.PropertyName))
            {
                // Every section gets the same localized heading; only the rows inside tell
                // mappings apart.
                var mappingSection = new ConfigReportSettingSection(Strings.GetString("STR_EML_PROPERTY_MAPPING"));
                mappingSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), mapping.PropertyName));
                mappingSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_EML_METADATA_TYPE"), mappingTypeConverter.GetDisplayString(mapping.MetadataType)));
                // The checkbox is ticked only for multi-value properties.
                mappingSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_SET_PROP_ALL_INSTANCES"), mapping.PropertyType == global::Meldanix.Common.Core.Email.Mapping.PropertyType.MultiValue));
                // The argument row is left out when the argument is null or empty.
                if (!string.IsNullOrEmpty(mapping.EmailArgument))
                {
                    mappingSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_EML_ARGUMENT"), mapping.EmailArgument));
                }
                configReportSettingItems.Add(mappingSection);
            }
            // With no mappings configured, the list comes back empty and the report shows no
            // mapping sections.
            return configReportSettingItems;
        }
    }
}
