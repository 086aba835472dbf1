using static Meldanix.Common.FlagUtility;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckAutoFillValue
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

            // If Flags is missing, flags stays 0, so every flag reads as clear, including
            // wildcards.
            args.Configuration.TryGetValue(
                "Flags", out long flags);

            // When KeySetID is absent or cannot be resolved, autofill is null and the key set row
            // shows an empty value.
            var autofill = await this.GetRepositoryItemFromConfigItemIDAsync<KeywordSet>(
                args, "KeySetID");

            toReturn.Add(
                new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_AUTOFILL_KEY_SET"),
                (autofill != null) ? await autofill.GetDisplayNameAsync() : string.Empty));

            if (autofill != null)
            {
                // Only the first keyword type of the set is reported. The row is emitted even for
                // a set with no types, showing empty text.
                var firstKeywordType = autofill.KeywordTypes.FirstOrDefault();
                toReturn.Add(
                    new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_FIRST_KEYWORD_TYPE_TO_SEARCH"),
                    (firstKeywordType != null) ? await firstKeywordType.GetDisplayNameAsync() : string.Empty));
            }

            // A missing SecondaryKeyType leaves the default ItemID, which is passed to CreateAsync
            // unchanged.
            args.Configuration.TryGetValue(
                "SecondaryKeyType", out ItemID secondaryKeyType);

            toReturn.Add(
                await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_SECOND_KEYTYPE_OPTIONAL"),
                    (Meldanix.Configuration.Repository.Repository)args.Repository,
                    secondaryKeyType));

            var kwToCheck = await this.GetRepositoryItemFromConfigItemIDAsync<KeywordType>(
                args, "KeywordType");
            // The checked keyword type is listed under the same label string as the key set row
            // above.
            toReturn.Add(
                new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_AUTOFILL_KEY_SET"),
                    (kwToCheck != null) ? await kwToCheck.GetDisplayNameAsync() : string.Empty)
                );

            toReturn.Add(
                GetConfigReportSettingForOperator(args.Configuration, "Operator"));

            // The wildcard checkbox appears only for alphanumeric keyword types.
            if (kwToCheck != null && kwToCheck.IsAlphanumeric)
            {
                toReturn.Add(
                    new ConfigReportSettingCheckBox(
                        Strings.GetString("STR_RC_ALLOW_WILDCARDS"),
                        flags.IsFlagSet(RuleTableFlags.UseWildcards)));
            }

            // Comparison values are listed only when KeyValues exists. kwToCheck may be null when
            // it reaches the localizer.
            if (args.Configuration.TryGetValue("KeyValues", out string[] keyValues))
            {
                toReturn.Add(
                    new ConfigReportSettingList(
                        Strings.GetString("STR_RC_COMPARE_TO"),
                        GetLocalizedKeywordValue(kwToCheck, null, keyValues)));
            }

            return toReturn;
        }
    }
}
