/*
 * Produces the shared report line that shows where the distribution id comes from; both
 * notification report services use it. In property mode it shows PropertyNameKey. Otherwise it
 * loads the keyword type from the repository and shows its display name. Nothing is added when
 * UsePropertyName is absent.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using Meldanix.Common.Core.Repository.ConfigReport;
using System.Threading.Tasks;
using System.Threading;
using Meldanix.Localization;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications 
{
    class DistIDConfigurationReportService 
    {
        public async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            // The explicit cast throws if args.Repository is not this concrete Repository type,
            // which the keyword lookup takes.
            Repository repository = (Repository)args.Repository;
            List<ConfigReportSetting> resultsList = new List<ConfigReportSetting>();

            if (args.Configuration.TryGetValue("UsePropertyName", out bool usePropName))
            {
                if (usePropName)
                {
                    args.Configuration.TryGetValue("PropertyNameKey", out string propNameKey);
                    resultsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTIES"), propNameKey ?? string.Empty));
                }
                else
                {
                    // A missing KeywordTypeID, or a lookup that returns null, shows an empty value
                    // rather than failing.
                    KeywordType keywordType = null;
                    if (args.Configuration.TryGetValue("KeywordTypeID", out ItemID keywordTypeID))
                    {
                        keywordType = await KeywordType.FromIDAsync(repository, keywordTypeID, CancellationToken.None);
                    }

                    resultsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDS"), (keywordType == null) ? string.Empty : await keywordType.GetDisplayNameAsync()));
                }
            }

            return resultsList;
        }
    }
}
