/*
 * Builds the two report rows of the check-agreement-status rule: the target signature status and
 * the keyword type. Both are read from the stored task configuration. The status is shown through
 * a table of localized labels.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.SignatureService.Common;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SignatureIntegrations.Rules.CheckAgreementStatus
{
    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var reportSettings = new List<ConfigReportSetting>();

            // The status is stored as a long under a literal key, the same type
            // ConfigurationService writes as its default. It is cast to ESignatureStatus for
            // display.
            args.Configuration.TryGetValue("SignatureStatus", out long signatureStatus);
            // Pairs each of the six listed statuses with its localized label for the enum row.
            reportSettings.Add(new ConfigReportSettingEnumNameValue<ESignatureStatus>(
                Strings.GetString("STR_RC_TARGET_SIGNATURE_STATUS"),
                (ESignatureStatus)signatureStatus,
                new[]
                {
                    new KeyValuePair<ESignatureStatus, string>(ESignatureStatus.Completed, Strings.GetString("STR_RC_SIGNATURE_COMPLETED")),
                    new KeyValuePair<ESignatureStatus, string>(ESignatureStatus.AwaitingSignature, Strings.GetString("STR_RC_SIGNATURE_AWAITING_SIGNATURE")),
                    new KeyValuePair<ESignatureStatus, string>(ESignatureStatus.Cancelled, Strings.GetString("STR_RC_SIGNATURE_CANCELLED")),
                    new KeyValuePair<ESignatureStatus, string>(ESignatureStatus.Draft, Strings.GetString("STR_RC_SIGNATURE_DRAFT")),
                    new KeyValuePair<ESignatureStatus, string>(ESignatureStatus.Expired, Strings.GetString("STR_RC_SIGNATURE_EXPIRED")),
                    new KeyValuePair<ESignatureStatus, string>(ESignatureStatus.UserAbandoned, Strings.GetString("STR_RC_SIGNATURE_USERABANDONED"))
                }));

            // Resolves the stored keyword type ID to a KeywordType item. A null result gives an
            // empty display name.
            var keywordType = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, Constants.KeywordTypeID);
            reportSettings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE"), keywordType == null ? string.Empty : await keywordType.GetDisplayNameAsync()));

            return reportSettings;
        }
    }
}
