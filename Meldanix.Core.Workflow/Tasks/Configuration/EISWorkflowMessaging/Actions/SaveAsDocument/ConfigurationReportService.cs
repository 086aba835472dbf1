/*
 * Builds the rows of a configuration report for a save-as-document action from its property bag,
 * reading the keys that Configuration writes through CommonConfig. GetSettingItemsAsync appends
 * rows in a fixed order: document option, extracted-document property, file extension, document
 * type, keywords section, document handle property, and the start-workflow checkbox. Whether some
 * rows appear depends on other settings, namely the document option, the override option and the
 * CopyDocHandleToProp flag bit. Repository lookups turn the document type and each keyword type
 * into display names. Keywords come from deserializing the stored XML collection.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SaveAsDocument;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SaveAsDocument
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        /// <summary>
        /// Several lookups below ignore TryGetValue's result and use whatever the out variable then
        /// holds.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> retVal = new List<ConfigReportSetting>();

            long docOption;
            args.Configuration.TryGetValue(CommonConfig.DocumentOption, out docOption);
            // A missing option reads as 0, and the enum name of that value is shown.
            retVal.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SAVE_DOCUMENT_OPTIONS"), Convert.ToString((DocumentOptions)docOption)));

            //All these items are only displayed when DocumentOption == LoadFromFile (2)
            if ((DocumentOptions)docOption == DocumentOptions.LoadFromFile)
            {
                // The row is added whenever the key exists, so a stored empty string still
                // produces a row with an empty value.
                string dynPropVal = string.Empty;
                if ((args.Configuration.TryGetValue(CommonConfig.ExtractedDocumentPropertyValue, out dynPropVal)))
                    retVal.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_CONTAINING_EXTRACTED_DOCUMENT"), dynPropVal));
            }

            // For example, a stored PropertyValue option shows the fileExtProp property name,
            // while FromDocumentFormat shows no stored extension at all.
            long overrideOption;
            // Only one file-extension row is shown, chosen by the override option: a property
            // name, a constant, or the document format. Any other value shows nothing.
            if (args.Configuration.TryGetValue(CommonConfig.OverrideOption, out overrideOption) && (OverrideOptions)overrideOption == OverrideOptions.PropertyValue)
            {
                String dynPropVal = String.Empty;
                if ((args.Configuration.TryGetValue(CommonConfig.FileExtensionPropertyValue, out dynPropVal)))
                    retVal.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FILE_EXTENSION_FROM_PROPERTY"), dynPropVal));
            }
            else if (args.Configuration.TryGetValue(CommonConfig.OverrideOption, out overrideOption) && (OverrideOptions)overrideOption == OverrideOptions.ConstantValue)
            {
                string fileExt = String.Empty;
                // As with the property row, an existing but empty constant still adds a row.
                if ((args.Configuration.TryGetValue(CommonConfig.FileExtensionConstant, out fileExt)))
                    retVal.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FILE_EXTENSION_CONSTANT_STRING"), fileExt));
            }
            else if (args.Configuration.TryGetValue(CommonConfig.OverrideOption, out overrideOption) && (OverrideOptions)overrideOption == OverrideOptions.FromDocumentFormat)
            {
                // The value shown is the enum name of the option itself, since this choice stores
                // no extension.
                retVal.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FILE_EXTENSION"), Convert.ToString((OverrideOptions)overrideOption)));
            }

            // The literal key matches CommonConfig.DocumentTypeID, which WriteOverride leaves out
            // when the ID is not greater than 0.
            var docType = await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.DocumentType>(args, "DocumentTypeID");
            // A lookup that fails or returns null means the document type row is left out.
            if(docType != null)
                retVal.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_DOCUMENT_TYPE"), await docType.GetDisplayNameAsync()));
            // The keywords section sits between the document type row and the document handle row.
            retVal.AddRange(await GetKeywordsSectionAsync(args));

            long flags;
            args.Configuration.TryGetValue(CommonConfig.Flags, out flags);
            // Without a Flags value, flags stays 0, so the document handle row is not shown.
            if (FlagUtility.IsFlagSet(flags, ActionFlags.CopyDocHandleToProp))
            {
                // When the bit is set, the row is added even if DocHandleProperty is missing. Its
                // value is then whatever TryGetValue leaves in DocHandleProp.
                string DocHandleProp;
                args.Configuration.TryGetValue("DocHandleProperty", out DocHandleProp);
                retVal.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_COPY_DOC_HANDLE_TO_PROP"), DocHandleProp));
            }

            // The checkbox row is always added, whatever TryGetValue returns.
            bool addto;
            args.Configuration.TryGetValue(CommonConfig.AddToWorkflow, out addto);
            retVal.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_INITIATEWORKFLOW"), addto));

            return retVal;
        }

        /// <summary>
        /// Returns an empty sequence when no keyword XML is stored. Keywords whose type no longer
        /// resolves are skipped.
        /// </summary>
        private async Task<IEnumerable<ConfigReportSetting>> GetKeywordsSectionAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> retVal = new List<ConfigReportSetting>();

            string keywordValue;
            // The IsNullOrEmpty test matches the KeywordInfoCollection getter in Configuration.
            // The empty string that WriteOverride stores for a null collection therefore gives no
            // section.
            if (args.Configuration.TryGetValue(CommonConfig.KeywordCollection, out keywordValue) && !string.IsNullOrEmpty(keywordValue))
            {
                // The XML is parsed again on each report call. The KeywordInfo XML attribute names
                // must match what was saved.
                var keywordInfoCollection = XmlSerializerUtility.Deserialize<KeywordInfoCollection>(keywordValue);
                var addKeywordsSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_WFACTION_KEY_ADD_KEYWORDS"));
                foreach (var item in keywordInfoCollection.Keywords)
                {
                    // KeywordTypeID wraps the stored raw ID as a keyword-type item ID, which is
                    // the form this repository lookup takes.
                    var kwd = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>(item.KeywordTypeID);
                    if (kwd != null)
                    {
                        var keyValue = item.KeywordValue;
                        // For property-sourced keywords, the value is a property name and is shown
                        // with the "from property" wording.
                        if (item.ValueSource == KeyValueSource.KwdFromProp)
                            keyValue = Strings.GetString("STR_FROM_PROPERTY_PARAM", keyValue);

                        // The row label is the keyword type's repository name, not its stored ID.
                        // For example, a property-sourced value "InvoiceNo" is first wrapped by
                        // STR_FROM_PROPERTY_PARAM.
                        addKeywordsSection.Items.Add(new ConfigReportSettingNameValuePair(kwd.Name, keyValue));
                    }
                }
                // The section is added even when every keyword was skipped, so the report can show
                // a heading with no rows.
                retVal.Add(addKeywordsSection);
            }
            return retVal;
        }
    }
}
