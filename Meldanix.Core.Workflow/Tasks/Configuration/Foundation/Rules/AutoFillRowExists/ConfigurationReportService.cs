using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.AutoFillRowExists
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <inheritdoc/>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var toReturn = new List<ConfigReportSetting>();

            // A null key set yields an empty name and skips the first keyword type row.
            var autofill = await this.GetRepositoryItemFromConfigItemIDAsync<KeywordSet>(
                args, "KeySetID");

            toReturn.Add(
                new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_AUTOFILL_KEY_SET"),
                (autofill != null) ? await autofill.GetDisplayNameAsync() : string.Empty));

            if (autofill != null)
            {
                var firstKeywordType = autofill.KeywordTypes.FirstOrDefault();
                toReturn.Add(
                    new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_FIRST_KEYWORD_TYPE_TO_SEARCH"),
                    (firstKeywordType != null) ? await firstKeywordType.GetDisplayNameAsync() : string.Empty));
            }

            // This rule reads the key "SecondaryKey". The value-check rule reads
            // "SecondaryKeyType" instead, so the two names must not be swapped.
            args.Configuration.TryGetValue(
                "SecondaryKey", out ItemID secondaryKey);

            toReturn.Add(
                await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_SECOND_KEYTYPE_OPTIONAL"),
                    (Meldanix.Configuration.Repository.Repository)args.Repository,
                    secondaryKey));

            return toReturn;
        }
    }
}
