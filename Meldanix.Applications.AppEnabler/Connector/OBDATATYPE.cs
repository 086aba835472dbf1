namespace Meldanix.Applications.AppEnabler.Connector
{
    /// <summary>
    /// The data type number of a keyword value in an AppEnabler scrape event (dataType attribute).
    /// The connector only carries the number; no caller names a value.
    /// </summary>
    public enum OBDATATYPE : long
    {
    }
}
