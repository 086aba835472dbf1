/*
 * Builds the configuration report rows for the remove-from-mobile-briefcase action from its stored
 * settings. UserSource decides which single row, if any, appears: a keyword type's display name or
 * a property name. Every other case gives an empty list.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Mobile.Actions.RemoveFromMobileBriefcase
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Meldanix.Common.Core.Repository.ConfigReport;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository.ConfigReport;
    using Meldanix.Configuration.Repository.Items;
    using Meldanix.Core.Workflow.Common.Enumerations;
    using Meldanix.Localization;
    using Meldanix.Workflow.Tasks;
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : 
                base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            List<ConfigReportSetting> list = new List<ConfigReportSetting>();

            // The success flag is ignored, so a missing UserSource is handled with whatever value
            // TryGetValue wrote. Values that match neither case skip the switch and return an
            // empty list.
            args.Configuration.TryGetValue("UserSource", out long userSourceValue);
            MobileUserSource type = (MobileUserSource)userSourceValue;

            switch(type)
            {
                case MobileUserSource.Keyword:
                    {
                        var kw = await this.GetRepositoryItemFromConfigItemIDAsync<KeywordType>(
                                  args,
                                  "KeywordTypeID");
                        // KeywordTypeID has been resolved to a repository item. When the result is
                        // null, the keyword row is left out instead of an error being raised.
                        if (kw != null)
                        {
                            list.Add(new ConfigReportSettingNameValuePair(
                                Strings.GetString("STR_USER_FROM_KEYWORD"),
                                await kw.GetDisplayNameAsync()));
                        }
                    }
                    break;
                case MobileUserSource.Property:
                    // Only presence is tested here, not blankness, so an empty or whitespace name
                    // that was stored still shows up as a row.
                    if (args.Configuration.TryGetValue("UserPropName", out string propName))
                    {
                        list.Add(new ConfigReportSettingNameValuePair(
                                Strings.GetString("STR_USER_FROM_PROPERTY"),
                                propName));
                    }
                    break;
            }

            return list;
        }
    }
}
