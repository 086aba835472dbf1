using Meldanix.Core.ERS.Data;
using System.Collections.Generic;
using Meldanix.Core;

namespace Meldanix.Core.ERS.Messaging
{
    public interface IMessageGenerator
    {
        /// <summary>
        /// Generate EVENTSMANAGE messages for the prepared data provided.
        /// </summary>
        /// <param name="session">The system session</param>
        /// <param name="preparedData">The prepared data from which messages are to be generated</param>
        /// <returns>A new list of list which each containing EVENTSMANAGE messages</returns>
        IEnumerable<List<IERSMessage>> GenerateMessages(Session session, IERSPreparedData preparedData);

        /// <summary>
        /// Generates a valid ping EVENTSMANAGE message for an external URL
        /// </summary>
        /// <returns>The new Ping EVENTSMANAGE message object</returns>
        IERSMessage GeneratePingMessage();

        /// <summary>
        /// Prepares EVENTSMANAGE data for message generation  
        /// </summary>
        /// <param name="session">The system session</param>
        /// <param name="ersDatas">The queue of EVENTSMANAGE data</param>
        /// <returns>The prepared data to be transformed into messages</returns>
        IERSPreparedData PrepareData(Session session, Queue<ERSData> ersDatas);
    }

    /// <summary>
    /// Passed as the subaction on the event for the previous doc type when a reindex overwrites
    /// external events.
    /// </summary>
    public enum ERSSubActions
    {
        /// <summary>
        /// Bit 30 (1073741824) lies far above the low bits used by the event flags that are also
        /// stored as subactions, which keeps the two from colliding.
        /// </summary>
        ReindexedFrom = 1 << 30,
        Delete = 1073741825,
    }
}
