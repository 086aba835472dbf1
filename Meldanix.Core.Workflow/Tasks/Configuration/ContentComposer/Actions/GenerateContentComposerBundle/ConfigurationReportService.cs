/*
 * Builds the configuration report rows for the Generate Content Composer Bundle action. It reads
 * each stored value from args.Configuration under the keys in PropertyNames and wraps it in a
 * localized name-value pair, checkbox or section. Values that refer to repository items (profile,
 * document type, serialization rule) are turned into display names through
 * GetRepositoryItemFromConfigItemIDAsync from the base class. The result is one list in display
 * order: each section is added to the list first and then filled with its own items.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using ConfigReportSettingSection = Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingSection;
using ConfigReportSettingNameValuePair = Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair;
using Meldanix.Common.Core.Repository.ConfigReport;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.GenerateContentComposerBundle
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

       /// <summary>
       /// None of the reads can stop the report. The Boolean result of each TryGetValue is ignored,
       /// so an absent key is reported with whatever the out variable holds.
       /// </summary>
       public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
            {
                List<ConfigReportSetting> config = new List<ConfigReportSetting>();

                var profile = await GetRepositoryItemFromConfigItemIDAsync(args, PropertyNames.CCProfileID);
                // A profile ID that resolves to no item shows as an empty string. GetNameAsync is
                // awaited only when an item was found.
                config.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_CONTENTCOMPOSER_PROFILE"), profile is null? "" : await profile.GetNameAsync()));
                
                var bundleSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_CCM_CONTENT_COMPOSER_BUNDLE"));
                config.Add(bundleSection);

                args.Configuration.TryGetValue(PropertyNames.SystemSource, out long systemSource);
                // The stored long is cast to ContentComposerSource, and both source checkboxes are
                // derived from this one value. For example, a stored value equal to UseProperty
                // leaves the specified-bundle box unchecked and ticks the bundle-from-property
                // box.
                ContentComposerSource sysSource = (ContentComposerSource)systemSource;
                bundleSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_CCM_USE_SPECIFIED_BUNDLE"), sysSource == ContentComposerSource.UseConfigured));

                //Supplied System Item
                args.Configuration.TryGetValue(PropertyNames.SelectedSystem, out string selectedSystem);
                // The configured system and bundle are listed whether or not that source is
                // chosen, so the report shows both sets of values side by side.
                bundleSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CCM_SYSTEM"), selectedSystem));

                args.Configuration.TryGetValue(PropertyNames.SelectedBundle, out string selectedBundle);
                bundleSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CCM_BUNDLE"), selectedBundle));

                bundleSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_CCM_BUNDLE_FROM_PROPERTY"), sysSource == ContentComposerSource.UseProperty));

                args.Configuration.TryGetValue(PropertyNames.SystemFromProperty, out string systemFromProperty);
                // The same system and bundle labels are reused for the values taken from
                // properties. Only their position under the second checkbox tells them apart from
                // the configured ones.
                bundleSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CCM_SYSTEM"), systemFromProperty));

                args.Configuration.TryGetValue(PropertyNames.BundleFromProperty, out string bundleOutProperty);
                bundleSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CCM_BUNDLE"), bundleOutProperty));

                var previewSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_CCM_DOWNLOAD_PREVIEW"));
                config.Add(previewSection);

                args.Configuration.TryGetValue(PropertyNames.DownloadPreview, out bool isDownloadPreview);
                previewSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_CCM_DOWNLOAD_PREVIEW"), isDownloadPreview));

                var documentType = await GetRepositoryItemFromConfigItemIDAsync(args, PropertyNames.TempDocumentID);
                previewSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CCM_DOCUMENT_TYPE"), documentType is null? "" : await documentType.GetNameAsync()));

                args.Configuration.TryGetValue(PropertyNames.DownloadPropertyName, out string downloadPropertyName);
                // The bundle property name sits at top level rather than in a section. A missing
                // name is shown as an empty string through the null-coalescing fallback.
                config.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_CCM_BUNDLE_PROPERTY_NAME"), downloadPropertyName ?? string.Empty));

                var serializationSection = new ConfigReportSettingSection(Strings.GetString("STR_OS_CCM_SERIALIZATION"));
                config.Add(serializationSection);

                var serializationType = await GetRepositoryItemFromConfigItemIDAsync(args, PropertyNames.SerializationTypeId);
                serializationSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CATEGORY_SERIALIZATION_RULE"), serializationType is null? "" : await serializationType.GetNameAsync()));

                args.Configuration.TryGetValue(PropertyNames.IncludeWorkflowProperties, out bool includeWorkflowProperties);
                serializationSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_INCLUDE_WORKFLOW_PROPERTIES"), includeWorkflowProperties));
                // This checkbox is not read from stored configuration. It is ticked when the
                // task's context lists Document among its content types.
                serializationSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_INCL_CURRENT_DOCUMENT"), args.Context.ContentTypes.Contains(Meldanix.Workflow.WorkItemType.Document)));
                
                args.Configuration.TryGetValue(PropertyNames.IncludeCurrentDocumentDocPopURL, out bool includeCurrentDocumentDocPopURL);
                // The DocPop URL and base64 byte labels each appear twice, first for the current
                // document and then for related documents. The order of these rows is the only
                // thing that separates the two groups.
                serializationSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_DOCPOP_URL"), includeCurrentDocumentDocPopURL));

                args.Configuration.TryGetValue(PropertyNames.IncludeCurrentDocumentBytes, out bool includeCurrentDocumentBytes);
                serializationSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_DOC_BYTES_BASE64ENC"), includeCurrentDocumentBytes));

                args.Configuration.TryGetValue(PropertyNames.IncludeRelatedDocuments, out bool includeRelatedDocuments);
                serializationSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_INCL_RELATED_DOCUMENTS"), includeRelatedDocuments));

                args.Configuration.TryGetValue(PropertyNames.IncludeRelatedDocumentsDocPopURL, out bool includeRelatedDocumentsDocPopURL);
                serializationSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_DOCPOP_URL"), includeRelatedDocumentsDocPopURL));

                args.Configuration.TryGetValue(PropertyNames.IncludeRelatedDocumentBytes, out bool includeRelatedDocumentBytes);
                serializationSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_DOC_BYTES_BASE64ENC"), includeRelatedDocumentBytes));            

                return config;
        }
    }
}
