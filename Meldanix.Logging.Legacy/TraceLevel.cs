namespace Meldanix.Logging.Legacy
{
    /// <summary>
    /// The legacy trace levels, which stand for those of System.Diagnostics.TraceLevel and keep
    /// their values.
    /// </summary>
    public enum TraceLevel
    {
        Off = 0,
        Error = 1,
        Warning = 2,
        Info = 3,
        Verbose = 4
    }
}
