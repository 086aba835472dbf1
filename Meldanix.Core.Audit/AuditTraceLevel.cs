namespace Meldanix.Core.Audit
{
    /// <summary>
    /// The severity of a trace.
    /// Errors are the most severe event and will always be reported in the audit store.
    /// The defined values of this enum should not be changed, since this
    /// value is stored in the audit store. If changing the value is required,
    /// an AS upgrade must be performed.
    /// </summary>
    public enum AuditTraceLevel : long
    {
        /// <summary>
        /// A lower number means a more severe trace. The numbers are written to the audit store, so
        /// they must stay fixed.
        /// </summary>
        Error = 0,
        Warning = 1,
        Info = 2,
        Verbose = 3,
        Minimal = 4,
    }

}
