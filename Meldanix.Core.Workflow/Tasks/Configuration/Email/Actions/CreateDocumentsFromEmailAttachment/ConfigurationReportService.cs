/*
 * Builds the configuration report for the create-documents-from-attachments action.
 * GetSettingItemsAsync loads the mappings through MappingConfiguration.FromConfiguration and makes
 * two passes over them. Keyword mappings become sections whose rows depend on their source, and
 * attachment mappings become sections that show the property name and metadata type.
 * GetKeywordNameAsync turns keyword type IDs into names through the repository, one awaited lookup
 * per row, so the whole report fails if any lookup fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Email.Mapping;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromAttachments;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromEmailAttachment
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
            
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> items = new List<ConfigReportSetting>();

            // Keyword mappings are listed before attachment mappings, each group ordered by
            // property name.
            MappingConfiguration configuration = MappingConfiguration.FromConfiguration(args.Configuration);

            // One converter serves every metadata row in both loops, so it is built once instead
            // of once per mapping.
            SimpleEnumToStringConverter metadataTypeEnumConverter = new SimpleEnumToStringConverter(typeof(AttachmentMetadataType));
            SimpleEnumToStringConverter sourceEnumConverter = new SimpleEnumToStringConverter(typeof(Source));
            
            // The explicit element type makes foreach cast each item, so every mapping whose
            // MappingType is Keyword must be a KeywordPropertyMapping or the cast throws.
            foreach (KeywordPropertyMapping mapping in configuration.PropertyMappings.Where(x => x.MappingType == MappingType.Keyword).OrderBy(x => x.PropertyName))
            {
                // Every keyword section has the same localized title. Unlike attachment sections,
                // none shows the property name, so a keyword section is identified only by its
                // destination keyword type.
                var section = new ConfigReportSettingSection(Strings.GetString("STR_KeywordMapping"));
                // Which fields appear depends on the source; sources other than the three handled
                // ones get a section with no rows.
                switch (mapping.SourceType)
                {
                    // Subject mappings show both the destination and inherited keyword types.
                    case Source.Subject:
                        // The lookups run one after another, so a Subject mapping costs two
                        // repository calls in sequence.
                        section.Items.Add(new ConfigReportSettingNameValuePair(
                            Strings.GetString("STR_EML_DESTINATION_KEYWORD_TYPE"),
                            await GetKeywordNameAsync(mapping.PropertyID, args)));
                        section.Items.Add(new ConfigReportSettingNameValuePair(
                            Strings.GetString("STR_EML_INHERITED_KW"),
                            await GetKeywordNameAsync(mapping.InheritedKeywordID, args)));
                        break;
                    // Recipient mappings show the destination plus the attachment metadata field.
                    case Source.Recipient:
                        section.Items.Add(new ConfigReportSettingNameValuePair(
                            Strings.GetString("STR_EML_DESTINATION_KEYWORD_TYPE"),
                            await GetKeywordNameAsync(mapping.PropertyID, args)));
                        section.Items.Add(new ConfigReportSettingNameValuePair(
                            Strings.GetString("STR_EML_ATTACHMENT_METADATA"),
                            metadataTypeEnumConverter.GetDisplayString(mapping.MetadataType)));
                        break;
                    // Custom mappings show the destination and their name key, with null shown as
                    // empty.
                    case Source.Custom:
                        section.Items.Add(new ConfigReportSettingNameValuePair(
                            Strings.GetString("STR_EML_DESTINATION_KEYWORD_TYPE"),
                            await GetKeywordNameAsync(mapping.PropertyID, args)));
                        section.Items.Add(new ConfigReportSettingNameValuePair(
                            Strings.GetString("STR_EML_PROPERTY_NAME_KEY"),
                            mapping.PropertyNameKey ?? string.Empty));
                        break;
                }

                items.Add(section);
            }

            // The same cast rule applies here: mappings with the Attachment type must be
            // AttachmentPropertyMapping instances. These sections always have exactly two rows.
            foreach (AttachmentPropertyMapping mapping in configuration.PropertyMappings.Where(x => x.MappingType == MappingType.Attachment).OrderBy(x => x.PropertyName))
            {
                var section = new ConfigReportSettingSection(Strings.GetString("STR_EML_ATTACH_PROPERTY_MAPPING"));
                section.Items.Add(new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_PROPERTY_NAME"),
                    mapping.PropertyName));
                section.Items.Add(new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_EML_ATTACHMENT_METADATA"),
                    metadataTypeEnumConverter.GetDisplayString(mapping.MetadataType)));

                items.Add(section);
            }

            // Every await in this method is a keyword lookup, so with no keyword mappings it
            // completes without touching the repository.
            return items;
        }

        /// <summary>
        /// Treats the ID as a keyword type; one that is not in the repository throws and stops the
        /// whole report.
        /// </summary>
        private async Task<string> GetKeywordNameAsync(long kwId, ConfigurationArgs args)
        {
            // Every ID passed here, InheritedKeywordID included, is looked up as a keyword type.
            var ktId = new ItemID(RepositoryItemType.KeywordType, kwId);
            var kt = await args.Repository.TryGetRepositoryItemAsync<Meldanix.Configuration.Repository.Items.RepositoryItem>(ktId);
            // A null result is turned into an exception here rather than an empty name, so one
            // unresolved ID aborts the entire report.
            if (kt == null)
            {
                throw new System.InvalidOperationException("Unable to get keyword type name. It is not in the repository.");
            }

            return await kt.GetNameAsync();
        }
    }
}
