/*
 * Builds the configuration report rows for the compare-and-copy keyword record action. It reads
 * scalar values straight from the stored task configuration and resolves item IDs through the
 * repository. A TaskConfiguration is also deserialized so that its keyword mapping lists can be
 * rendered by TasksUtils. Rows come out in a fixed order: copy mode, source key record, a
 * comparison section, then a copy section. Each key record row falls back to an empty value when
 * its ID is absent or the lookup gives null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CompareAndCopyKeywordRecordForThisAndRel;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CompareAndCopyKeywordRecordForThisAndRel
{
    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            /* Deserialize task configuration */
            var config = new TaskConfiguration();
            // The deserialized object is used only for KeywordMappings and
            // ModificationKeywordMappings. CopyMode and the three key record IDs are read from
            // args.Configuration directly below.
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            var settings = new List<ConfigReportSetting>();
            var repository = args.Repository as Repository;

            /* Copy Mode */
            var copyMode = KeyRecordCopyMode.OriginalToRelatedKeyRecord;
            // When CopyMode is not stored, the report assumes OriginalToRelatedKeyRecord, the same
            // value the configuration service writes as its default. Any stored number is cast as
            // is, so every value other than OriginalToRelatedKeyRecord selects the second
            // description string.
            if (args.Configuration.TryGetValue("CopyMode", out Int64 copyModeConfig))
            {
                copyMode = (KeyRecordCopyMode)copyModeConfig;
            }
            settings.Add(new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_OS_WF_COPY_MODE"),
                copyMode == KeyRecordCopyMode.OriginalToRelatedKeyRecord
                    ? Strings.GetString("STR_OS_WF_COPY_KEYRECORDS_NOTFOUND_ONREL_TO_OTHER_KEYRECORD")
                    : Strings.GetString("STR_OS_WF_COPY_KEYRECORDS_NOTFOUND_ONTHIS_TO_OTHER_KEYRECORD")));

            /* Source Key Record */
            KeywordRecordType sourceKeywordRecord = null;
            if (args.Configuration.TryGetValue("SourceKeyRecordID", out ItemID sourceKeywordRecordID))
            {
                // The variable stays null when the key is missing, and it is null when the lookup
                // returns null. Either way the row below shows an empty string instead of calling
                // GetDisplayNameAsync.
                sourceKeywordRecord = await repository.TryGetRepositoryItemAsync<KeywordRecordType>(sourceKeywordRecordID);
            }
            settings.Add(new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_KEYWORDRECORD"),
                sourceKeywordRecord == null ? string.Empty : await sourceKeywordRecord.GetDisplayNameAsync()));

            /* Comparison section */
            var comparisonSection = new ConfigReportSettingSection(Strings.GetString("STR_OS_COMPARISON"));

            /* Destination Key Record */
            KeywordRecordType destinationKeywordRecord = null;
            if (args.Configuration.TryGetValue("DestinationKeyRecordID", out ItemID destinationKeywordRecordID))
            {
                destinationKeywordRecord = await repository.TryGetRepositoryItemAsync<KeywordRecordType>(destinationKeywordRecordID);
            }
            comparisonSection.Items.Add(new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_OS_KEYRECORD_ON_REL"),
                destinationKeywordRecord == null ? string.Empty : await destinationKeywordRecord.GetDisplayNameAsync()));

            // The keyword mapping list sits inside the comparison section, after the destination
            // key record row, so the report shows what is compared with which record.
            comparisonSection.Items.Add(TasksUtils.GetKeywordMappingSettingItem(repository, config.KeywordMappings));

            settings.Add(comparisonSection);

            /* Copy section */
            var copySection = new ConfigReportSettingSection(Strings.GetString("STR_RC_COPY"));

            KeywordRecordType destKeywordRecord = null;
            // The copy target is read from its own key, CopyModificationKeyRecordID, not from
            // DestinationKeyRecordID. The configuration service seeds both keys with the same
            // default ID, but they can differ afterwards.
            if (args.Configuration.TryGetValue("CopyModificationKeyRecordID", out ItemID destKeywordRecordID))
            {
                destKeywordRecord = await repository.TryGetRepositoryItemAsync<KeywordRecordType>(destKeywordRecordID);
            }
            // The label follows the copy mode. OriginalToRelatedKeyRecord labels the copy target
            // as the key record on this item, and any other mode labels it as the key record on
            // the related item.
            copySection.Items.Add(new ConfigReportSettingNameValuePair(
                copyMode == KeyRecordCopyMode.OriginalToRelatedKeyRecord ? Strings.GetString("STR_OS_DEST_KR_ON_THISITEM") : Strings.GetString("STR_OS_DEST_KR_ON_RELITEM"),
                destKeywordRecord == null ? string.Empty : await destKeywordRecord.GetDisplayNameAsync()));

            copySection.Items.Add(TasksUtils.GetModificationKeywordMappingSettingItem(repository, config.ModificationKeywordMappings));

            settings.Add(copySection);
            
            return settings;
        }
    }
}
