namespace Meldanix.Common.Core.Scheduler
{
    /// <summary>
    /// A task configuration that holds chart metadata fields and their assigning authority
    /// settings.
    /// </summary>
    public interface IChartMetaDataList
    {
        ChartMetaDataListModel Fields { get; }
    }
}
