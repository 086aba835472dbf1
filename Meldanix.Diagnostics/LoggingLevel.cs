namespace Meldanix.Diagnostics
{
    /// <summary>
    /// Describes different level of logging provided.
    /// </summary>
    /// <remarks>This enumeration is intimately related to the DataHelper enumeration, SessionStatus.  No serious changes should be made without evaluating the other enumeration as well.</remarks>
    public enum LoggingLevel
    {
        /// <summary>
        /// No logging will be provided.
        /// </summary>
        Off = 0,

        /// <summary>
        /// Only Error messages will be logged.
        /// </summary>
        Error = 1,
        
        /// <summary>
        /// Only Error and Warning messages will be logged.
        /// </summary>
        Warning = 2,
        
        /// <summary>
        /// All messages will be logged.
        /// </summary>
        Info = 3,
    }
}
