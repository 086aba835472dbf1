/*
 * Turns a repository item reference into a name and text value for a configuration report, and
 * compares two such settings by that text. CreateAsync resolves the ID through the repository,
 * then calls the constructor.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using System;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.ConfigReport
{
    public class ConfigReportSettingNameValuePair : ConfigReportSetting
    {
        private readonly string _value;

        public ConfigReportSettingNameValuePair(string name, string value)
            : base(SettingType.NameValuePair, name)
        {
            // A null value is stored as an empty string, so Value never returns null.
            _value = value ?? string.Empty;
        }

        public virtual string Value
        {
            get
            {
                return _value;
            }
        }

        /// <summary>
        /// Resolution order: a null ID gives an empty value, and the three ItemID sentinels give
        /// their localized labels. Any other ID is looked up, and if the lookup returns null the
        /// value stays empty rather than failing.
        /// </summary>
        public static async Task<ConfigReportSettingNameValuePair> CreateAsync(string name, IRepository repository, ItemID repositoryItemID)
        {
            string value = string.Empty;
            if(repositoryItemID == null)
            {
                value = string.Empty;
            }
            else if(repositoryItemID == ItemID.None)
            {
                value = Strings.GetString("STR_RC_NONE");
            }
            else if(repositoryItemID == ItemID.All)
            {
                value = Strings.GetString("STR_RC_ALL");
            }
            else if(repositoryItemID == ItemID.Any)
            {
                value = Strings.GetString("STR_RC_ANY");
            }
            else
            {
                RepositoryItem repositoryItem = await repository.TryGetRepositoryItemAsync<RepositoryItem>(repositoryItemID);

                if(repositoryItem != null)
                {
                    string displayName = await repositoryItem.GetDisplayNameAsync();
                    // DBTableDefinition items, and AuthAttrGrp items whose DatabaseID is negative,
                    // get a ">> " prefix. For example, a table definition shown as Orders yields
                    // ">> Orders", while other items keep the plain display name.
                    if(repositoryItem.RepositoryItemType == RepositoryItemType.DBTableDefinition || (repositoryItem.RepositoryItemType == RepositoryItemType.AuthAttrGrp && repositoryItem.DatabaseID < 0))
                    {
                        value = ">> " + displayName;
                    }
                    else
                    {
                        value = displayName;
                    }
                }
            }

            return new ConfigReportSettingNameValuePair(name, value);
        }

        public override bool IsSameValue(ConfigReportSetting other)
        {
            // Only another name/value setting can match. The texts are compared with
            // current-culture rules, and names are not compared here.
            return other is ConfigReportSettingNameValuePair otherNameValuePair && string.Equals(Value, otherNameValuePair.Value, StringComparison.CurrentCulture);
        }
    }
}
