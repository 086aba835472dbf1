namespace Meldanix.Common.Core.Model.PlatterManagement {
    /// <summary>
    /// The state a conversion crawler run logs (crawlerlog.status holds its number).
    /// </summary>
    public enum CrawlerLogStatus {
        Starting = 0,
        Finished = 1,
        Aborted = 2,
    }
}
