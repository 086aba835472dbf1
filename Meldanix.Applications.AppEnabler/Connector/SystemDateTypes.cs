namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// The kind of system date in an AppEnabler scrape event (the SYSTEMDATE element's id). The
    /// connector only carries the number; no caller names a value.
    /// </summary>
    public enum SystemDateTypes : long
    {
    }
}
