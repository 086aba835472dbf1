/*
 * Audit entry for a change to a dashboard's ItemFlags value, logged under the general
 * DashboardUpdated action. The message names the dashboard and the flags label, then lists each
 * set flag by its localized name, separated by commas, in the order Enum.GetValues returns them
 * (sorted by value).
 */
using System;
using System.Globalization;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Localization;

namespace Meldanix.Core.ReportServices.Audit
{
    public class DashboardFlagsUpdatedArgs : DashboardConfigurationLogArgs
    {
        public string DashboardName { get; private set; }

        public ItemFlags ColumnValue { get; private set; }

        public override DashboardLogActions DashboardLogAction => DashboardLogActions.DashboardUpdated;

        public DashboardFlagsUpdatedArgs(long dashboardID, string dashboardName, ItemFlags value)
            : base(dashboardID)
        {
            DashboardName = dashboardName;
            ColumnValue = value;
        }

        public override string GetFormattedMessage(CultureInfo culture)
        {
            StringBuilder flagBuilder = new StringBuilder();
            foreach (object item in Enum.GetValues(typeof(ItemFlags)))
            {
                ItemFlags itemFlags = (ItemFlags)item;
                // None is skipped in the loop and is used only as the fallback below, so it never
                // appears alongside real flags.
                if (itemFlags != ItemFlags.None && FlagUtility.IsFlagSet(ColumnValue, itemFlags))
                {
                    if (flagBuilder.Length > 0)
                    {
                        flagBuilder.Append(",");
                    }
                    flagBuilder.Append(Utilities.LocalizedString(itemFlags));
                }
            }
            // If no flag matched, for example a ColumnValue of None, the list holds the localized
            // name of None and is never empty.
            if (flagBuilder.Length == 0)
            {
                flagBuilder.Append(Utilities.LocalizedString(ItemFlags.None));
            }
            // The "flags" label is fetched without the culture argument, unlike the outer message.
            return Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_UPDATED_WITH_COLUMN", culture, DashboardName, Strings.GetString("STR_RS_FLAGS"), flagBuilder.ToString());
        }
    }
}
