/*
 * Declares the receiver of config report output. It is initialized with the report options and a
 * root IConfigReportItem, then gets a separate callback for item headings and footers, nested
 * items and each kind of setting, and ReportFinished at the close.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Interfaces;

namespace Meldanix.Configuration.Repository.ConfigReport
{
    public interface IGenerator
    {
        void Initialize(ConfigReportOptions options, IConfigReportItem rootItem);

        void ReportFinished();

        void ProcessItemHeading(ReportItemInfo itemInfo);

        void ProcessItemFooter(ReportItemInfo itemInfo);

        void ProcessNestedItem(ReportItemInfo nestedItemInfo);

        void ProcessCheckBoxSetting(ConfigReportSettingCheckBox setting, ConfigReportSetting[] settingList);

        void ProcessNameValuePairSetting(ConfigReportSettingNameValuePair setting, ConfigReportSetting[] settingList);

        void ProcessListSetting(ConfigReportSettingList setting, ConfigReportSetting[] settingList);

        void ProcessTableSetting(ConfigReportSettingTable setting, ConfigReportSetting[] settingList);

        /// <summary>
        /// Sections come as a Begin and End pair, so an implementation can open a grouping here and
        /// close it in ProcessSectionSettingEnd.
        /// </summary>
        void ProcessSectionSettingBegin(ConfigReportSettingSection setting, ConfigReportSetting[] settingList);

        void ProcessSectionSettingEnd(ConfigReportSettingSection setting, ConfigReportSetting[] settingList);

        /// <summary>
        /// Unlike the other setting callbacks, this one also gets the owning report item, so the
        /// generator can consult the item itself.
        /// </summary>
        void ProcessCustomPlaceholder(IConfigReportItem reportItem, ConfigReportSettingCustomPlaceholder setting, ConfigReportSetting[] settingList);
    }
}
