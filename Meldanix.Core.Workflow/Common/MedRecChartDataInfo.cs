namespace Meldanix.Core.Workflow.Common
{
    /// <summary>
    /// Describes a data item of a medical record chart.
    /// </summary>
    public class MedRecChartDataInfo
    {
    }
}
