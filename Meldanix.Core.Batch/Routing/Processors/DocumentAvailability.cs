namespace Meldanix.Core.Batch.Routing.Processors
{
    /// <summary>
    /// Specifies the document availability.
    /// </summary>
    public enum DocumentAvailability
    {
        /// <summary>
        /// Unknown document availability
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Documents are not available
        /// </summary>
        Unavailable = 0,

        /// <summary>
        /// Documents are available
        /// </summary>
        Available = 1
    }
}
