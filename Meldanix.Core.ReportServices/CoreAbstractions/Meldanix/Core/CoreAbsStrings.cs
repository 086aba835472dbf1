using Meldanix.ReportingDashboards.Shared.CoreAbstractions;

namespace Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// The reporting dashboards' localized strings, looked up through Meldanix.Localization.
    /// </summary>
    public class CoreAbsStrings : ICoreAbsStrings
    {
        public string GetString(string key, params object[] formatValues)
        {
            return global::Meldanix.Localization.Strings.GetString(key, formatValues);
        }
    }
}
