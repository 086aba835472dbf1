/*
 * Builds the report rows that describe a set-priority action's configuration. It adds one row for
 * where the priority value comes from, chosen by the Flags setting, and then an optional life
 * cycle row. The property source is tested before the keyword source, so if both flags are set the
 * property row is shown. If neither flag is set, the stored specific value is reported. Only the
 * keyword branch and the life cycle lookup need the repository, which is why the method is
 * asynchronous.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPriorityOnItem
{
    using Meldanix.Common;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Repository.ConfigReport;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository.ConfigReport;
    using Meldanix.Configuration.Repository.Items;
    using Meldanix.Localization;
    using Meldanix.Workflow.DatabaseFlags;
    using Meldanix.Workflow.Tasks;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> items = new List<ConfigReportSetting>();

            // Every branch below depends on this value, and a configuration with neither source
            // flag set ends up in the specific-value branch.
            args.Configuration.TryGetValue("Flags", out long flags);
            if (flags.IsFlagSet(ActionFlags.FROM_PROPERTY))
            {
                // No check is made for a missing name, so whatever TryGetValue leaves in property
                // is passed to the localized format.
                args.Configuration.TryGetValue("PropertyName", out string property);
                items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PRIORITY_VALUE_COMES_FROM"), Strings.GetString("STR_FROM_PROPERTY_PARAM", property)));
            }
            else if (flags.IsFlagSet(ActionFlags.FROM_KEYWORD))
            {
                // Obtain the KeywordType.
                RepositoryItem kwType = await GetRepositoryItemFromConfigItemIDAsync(args, "KeywordType");

                // If the keyword type can't be resolved from the configured ID, the row still
                // appears, with an empty name in place of the display name.
                items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PRIORITY_VALUE_COMES_FROM"), Strings.GetString("STR_FROM_KEYWORD_PARAM", (kwType != null) ? await kwType.GetDisplayNameAsync() : string.Empty)));
            }
            else
            {
                // Obtains the specific value for this configuration item.
                args.Configuration.TryGetValue("SpecificValue", out string specificValue);
                items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_SPECIFIC_VALUE"), specificValue));
            }

            // The life cycle row is added only when a LifeCycleID is stored at all.
            if (args.Configuration.TryGetValue("LifeCycleID", out ItemID lifeCycle))
            {
                // A saved ID with database ID 0, the value ConfigurationService sets by default,
                // is shown as the current-life-cycle text rather than being looked up in the
                // repository.
                if (lifeCycle.IsSaved && lifeCycle.DatabaseID == 0)
                    items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ACTIVEDOC_IN_THIS_LC"), Strings.GetString("STR_RC_WF_CURRENT_LIFE_CYCLE_ANGLE_BRACKETS")));
                else
                    items.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_ACTIVEDOC_IN_THIS_LC"), (IRepository)args.Repository, lifeCycle));
            }

            return items;
        }
    }
}
