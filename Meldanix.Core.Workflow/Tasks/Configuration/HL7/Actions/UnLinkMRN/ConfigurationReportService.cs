/*
 * Builds the configuration report rows for the UnLinkMRN action. It reads the MRNValueSource
 * setting and takes the assigning-authority flag from chart metadata extension item 7. Depending
 * on the source, it then lists either the WorkView application, class and attribute settings or
 * the document keyword names. Assigning-authority rows are added only when that flag is set, and a
 * source value other than WorkViewTyped or DocumentKeyword yields an empty report.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

#nullable disable

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMRN
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settings = new List<ConfigReportSetting>();

            // Check for valid source
            long mrnValueSourceTyped;
            // The result of TryGetValue is ignored, so when the setting is missing, whatever the
            // call writes to the out variable is cast to the enum below.
            args.Configuration.TryGetValue("MRNValueSource", out mrnValueSourceTyped);
            MedicalRecordNumberValueSource mrnValueSource = (MedicalRecordNumberValueSource)mrnValueSourceTyped;

            // Verify if the MRN attribute is configured to use an assigning authority
            var isUsingAssigningAuth = false;
            // If the chart metadata extension item is absent, isUsingAssigningAuth stays false and
            // no assigning-authority rows are reported.
            var cmde = new ItemID(RepositoryItemType.ChartMetaDataExtType, 7);

            if (args.Repository.TryGetRepositoryItem(cmde, out ChartMetaDataExt chartMetaDataExt))
            {
                isUsingAssigningAuth = chartMetaDataExt.UsesAssigningAuthority;
            }

            // There is no default branch, so a stored value matching neither case skips both
            // branches and the method returns an empty list.
            switch (mrnValueSource)
            {
                case MedicalRecordNumberValueSource.WorkViewTyped:
                    // The application and class rows are added first, so they appear above the
                    // attribute rows.
                    foreach (ConfigReportSetting wvAppAndClassReportSetting in await GetWVAppAndClassReportSettingsAsync(args, true))
                    {
                        settings.Add(wvAppAndClassReportSetting);
                    }
                    // The MRN attribute is reported by its symbolic address under the
                    // attribute-name label.
                    var symbolicAddress = await GetWVAttribSymbolicAddressAsync(args, "MedicalRecordNumberAttributeID");
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ATTRIBUTENAME"), symbolicAddress));

                    if (isUsingAssigningAuth)
                    {
                        string assignAuthoritySymbolicAddress = await GetWVAttribSymbolicAddressAsync(args, "AssigningAuthorityAttributeID");
                        // Both attribute rows use the same label, so the assigning-authority row
                        // can be told apart only by its position after the MRN row.
                        settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ATTRIBUTENAME"), assignAuthoritySymbolicAddress));
                    }
                    break;

                case MedicalRecordNumberValueSource.DocumentKeyword:
                    // A keyword type that cannot be resolved is left out of the report rather than
                    // shown with an empty value.
                    var keyword = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, "KeywordTypeID");
                    if (keyword != null)
                        settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DOCUMENT_KEYWORD"), await keyword.GetDisplayNameAsync()));

                    if (isUsingAssigningAuth)
                    {
                        var assignAuthKeyword = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, "AssigningAuthorityKeywordTypeID");
                        if (assignAuthKeyword != null)
                            settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DOCUMENT_KEYWORD"), await assignAuthKeyword.GetDisplayNameAsync()));
                    }
                    break;
            }

            return settings;
        }
    }
}
