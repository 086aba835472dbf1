/*
 * Fetches a single healthcare chart data field by its ID.
 */
namespace Meldanix.Unity.Services
{
    internal interface IHealthcareServiceAccess
    {
        Meldanix.Unity.Healthcare.ChartDataField GetChartDataFieldByID(long id);
    }
}
