/*
 * Builds two tables with the same name and headers, each with one row holding the same two values
 * in swapped columns. It checks that IsSameValue treats them as different, so values are compared
 * by their column.
 */
using Meldanix.Configuration.Repository.ConfigReport;
using Xunit;

namespace Meldanix.Tests.Configuration
{
    /// <summary>
    /// The configuration report's table settings, as item comparison uses them.
    /// </summary>
    public class ConfigReportSettingTableTests
    {
        [Fact]
        public void TablesWhoseRowsHoldTheSameValuesInOtherColumnsDiffer()
        {
            var left = new ConfigReportSettingTable("Rights", "Group", "Right");
            left.AddRow("Managers", "Read");
            var right = new ConfigReportSettingTable("Rights", "Group", "Right");
            right.AddRow("Read", "Managers");

            Assert.False(left.IsSameValue(right));
        }
    }
}
