namespace Meldanix.Logging
{
    /// <summary>
    /// The category under which a legacy trace or error entry is written. Callers name only None,
    /// an entry of no particular category.
    /// </summary>
    public enum TraceCategory
    {
        None = 0
    }
}
