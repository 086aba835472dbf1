/*
 * Builds the configuration report rows for the upload-to-signature action from its stored
 * settings. A keyword type row and an include-related-documents checkbox come first. Each of the
 * three property-driven settings adds rows only when its Is… flag reads true. It then adds two
 * rows under one label: a checkbox for the flag and the property name in the
 * STR_FROM_PROPERTY_PARAM template.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Rules.CheckAgreementStatus;
using Meldanix.Localization;
using Meldanix.SignatureService.Common;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Actions.UploadToAdobeSign
{
    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var reportSettings = new List<ConfigReportSetting>();

            // Resolves the stored keyword type ID to a KeywordType item. When that yields null,
            // the row shows an empty string.
            var KeywordType = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, Constants.KeywordTypeID);
            reportSettings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE"), KeywordType == null ? string.Empty : await KeywordType.GetDisplayNameAsync()));

            // This key is a literal rather than a Constants entry, so a rename has to be made here
            // by hand.
            args.Configuration.TryGetValue("IncludeRelatedDocs", out bool isCheckedIncludeRelatedDocs);
            reportSettings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_INCL_RELATED_DOCUMENTS"), isCheckedIncludeRelatedDocs));

            // The flag and its value are read separately. When the flag reads false, the stored
            // agreement name is not reported at all.
            args.Configuration.TryGetValue(Constants.IsGetAgreementName, out bool isCheckedIsGetAgreementName);
            if (isCheckedIsGetAgreementName)
            {
                args.Configuration.TryGetValue(Constants.AgreementName, out string txtAgreementName);
                // The checkbox and the name-value row share one label. The second row wraps the
                // property name in the STR_FROM_PROPERTY_PARAM template.
                reportSettings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_SI_GET_AGREEMENT_NAME_FROM_PROP"), isCheckedIsGetAgreementName));
                reportSettings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_SI_GET_AGREEMENT_NAME_FROM_PROP"), Strings.GetString("STR_FROM_PROPERTY_PARAM", txtAgreementName)));
            }

            // The agreement message follows the same pattern: two rows, added only when its flag
            // is true.
            args.Configuration.TryGetValue(Constants.IsGetAgreementMessage, out bool isCheckedIsGetAgreementMessage);
            if (isCheckedIsGetAgreementMessage)
            {
                args.Configuration.TryGetValue(Constants.AgreementMessage, out string txtAgreementMessage);
                reportSettings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_SI_GET_AGREEMENT_MESSAGE_FROM_PROP"), isCheckedIsGetAgreementMessage));
                reportSettings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_SI_GET_AGREEMENT_MESSAGE_FROM_PROP"), Strings.GetString("STR_FROM_PROPERTY_PARAM", txtAgreementMessage)));
            }

            // The auto-populated recipients follow the same pattern, keyed by IsGetAutoPopRecips
            // and AutoPopRecips.
            args.Configuration.TryGetValue(Constants.IsGetAutoPopRecips, out bool isCheckedIsGetAutoPopRecips);
            if (isCheckedIsGetAutoPopRecips)
            {
                args.Configuration.TryGetValue(Constants.AutoPopRecips, out string txtAutoPopRecips);
                reportSettings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_SI_AUTOPOPULATE_RECIPT_FROM_PROP"), isCheckedIsGetAutoPopRecips));
                reportSettings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_SI_AUTOPOPULATE_RECIPT_FROM_PROP"), Strings.GetString("STR_FROM_PROPERTY_PARAM", txtAutoPopRecips)));
            }

            // Rows appear in a fixed order: keyword type, related docs, name, message, recipients.
            // For example, with only the message flag on, four rows are returned.
            return reportSettings;
        }
    }
}
