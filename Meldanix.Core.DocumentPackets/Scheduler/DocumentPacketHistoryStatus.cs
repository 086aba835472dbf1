namespace Meldanix.Core.DocumentPackets.Scheduler
{
    /// <summary>
    /// An enumeration of possible document packet history states.
    /// </summary>
    public enum DocumentPacketHistoryStatus : long
    {
        /// <summary>
        /// The packet was created successfully
        /// </summary>
        Success = 0x01
    }
}
