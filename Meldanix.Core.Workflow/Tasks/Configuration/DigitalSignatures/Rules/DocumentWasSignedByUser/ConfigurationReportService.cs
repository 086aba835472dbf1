/*
 * Builds the configuration report for the document-was-signed-by-user rule. GetSignedByType picks
 * the signer type from the SignedByType value, and GetSettingItemsAsync adds one name/value row
 * for it. The row shows the display name of the configured user, group or keyword type, or the
 * user property name. A lookup that returns nothing gives an empty value rather than an exception.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;


namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Rules.DocumentWasSignedByUser
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Returns an empty list when the signer type matches none of the four cases.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var items = new List<ConfigReportSetting>();
            // Uses SignedByEnum, the report's own enumeration, cast from the stored SignedByType
            // number.
            SignedByEnum signedByType = GetSignedByType(args);
            switch (signedByType)
            {
                case SignedByEnum.User:
                    // Each repository case resolves the stored ItemID through the base helper, and
                    // the display name is awaited only when an item was returned.
                    var user = await GetRepositoryItemFromConfigItemIDAsync(args, "SigningUser");
                    items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_THIS_USER"), user != null ? await user.GetDisplayNameAsync() : string.Empty));
                    break;
                case SignedByEnum.Group:
                    var group = await GetRepositoryItemFromConfigItemIDAsync(args, "SigningUG");
                    items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_MEMBER_OF_GROUP"), group != null ? await group.GetDisplayNameAsync() : string.Empty));
                    break;
                case SignedByEnum.KeyType:
                    var keyType = await GetRepositoryItemFromConfigItemIDAsync(args, "KeywordType");
                    items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_USER_SPEC_BY_KEYWORD"), keyType != null ? await keyType.GetDisplayNameAsync() : string.Empty));
                    break;
                case SignedByEnum.Prop:
                    string userProperty;
                    // The property row shows the name exactly as TryGetValue assigns it, with no
                    // check for an empty value.
                    args.Configuration.TryGetValue("UserPropertyName", out userProperty);
                    items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_USER_SPEC_BY_PROP"), userProperty));
                    break;
            }

            return items;
        }

        private SignedByEnum GetSignedByType(ConfigurationArgs args)
        {
            long signedByTypeInt;
            args.Configuration.TryGetValue("SignedByType", out signedByTypeInt);
            // Only 0 to 3 are cast; any value outside that range, such as -1 or 7, is reported as
            // User.
            if (signedByTypeInt < 0 || signedByTypeInt > 3)
            {
                return SignedByEnum.User;
            }
            else
            {
                return (SignedByEnum)signedByTypeInt;
            }
        }
    }
}
