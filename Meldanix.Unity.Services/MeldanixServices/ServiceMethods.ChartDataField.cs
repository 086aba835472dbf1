/*
 * Holds one string, whose prefix "ChartDataFieldService\" differs from the nested class name.
 */
namespace Meldanix.Unity.Services.MeldanixServices
{
    internal static partial class ServiceMethods
    {
        internal static class ChartDataField
        {
            public const string GetChartDataFieldByID = "ChartDataFieldService\\GetChartDataFieldByID";
        }
    }
}
