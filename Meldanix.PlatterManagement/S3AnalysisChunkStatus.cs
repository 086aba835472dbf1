namespace Meldanix.PlatterManagement
{
    /// <summary>
    /// Analysis chunk status, specific to S3 analysis.
    /// </summary>
    public enum S3AnalysisChunkStatus : int
    {
        NotStarted = 0,
        Incomplete = 1,
        Completed = 2
    }
}
