namespace Meldanix.Core.Data
{
    /// <summary>
    /// The processed state of a licence log row (lmlog.processflag): a new row is not processed
    /// until a phone home has counted it. No caller or data gives the numbers; a new row takes
    /// the column's zero.
    /// </summary>
    public enum LicenseLogEntryStatusCode : long
    {
        NotProcessed = 0L,
        Processed = 1L,
    }
}
