namespace Meldanix.Core.Applications.DocumentTransfer
{
    /// <summary>
    /// Represents the custom commands that can be sent from the client/act to the broker.
    /// </summary>
    /// <remarks>
    /// Sorted in ascending order via its value (for consistent JSON deserialization)
    /// </remarks>
    public enum BrokerCustomCommands : int
    {
        /// <summary>
        /// Represents the command for the broker to attempt to process ad hoc tasks
        /// </summary>
        PerformAdHocTask = 129
    }
}
