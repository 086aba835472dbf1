using System.Collections.Generic;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Interface used to abstract OpenContext's media event point data access down to a series of static queries.
    /// </summary>
    public interface IMediaEventPointContext
    {
        /// <summary>
        /// Gets all event points for the specified media ID.
        /// </summary>
        /// <param name="mediaID">Media ID</param>
        /// <returns>Enumerable of event points</returns>
        IEnumerable<mpeventpoint> GetEventPointList(long mediaID);

        /// <summary>
        /// Gets the event point for the specified event point ID.
        /// </summary>
        /// <param name="eventPointID">Event point ID to retrieve.</param>
        /// <returns>Matching event point</returns>
        mpeventpoint GetEventPoint(long eventPointID);

        /// <summary>
        /// Creates an event point.
        /// </summary>
        /// <param name="eventPoint">Event point to create</param>
        /// <returns>True if event point was created, false otherwise</returns>
        bool CreateEventPoint(mpeventpoint eventPoint);

        /// <summary>
        /// Updates an event point.
        /// </summary>
        /// <param name="eventPoint">Event point to update.</param>
        /// <returns>Number of rows updated.</returns>
        long UpdateEventPoint(mpeventpoint eventPoint);

        /// <summary>
        /// Updates the trim time offset for event point.
        /// </summary>
        /// <param name="eventPoint">The event point.</param>
        long UpdateTrimTimeOffset(mpeventpoint eventPoint);

        /// <summary>
        /// Updates the event time offset for Event Point
        /// </summary>
        /// <param name="eventPoint">The event point.</param>
        long UpdateEventTimeOffset(mpeventpoint eventPoint);

        /// <summary>
        /// Removes an event point.
        /// </summary>
        /// <param name="eventPoint">Event point to remove.</param>
        /// <returns>Number of rows removed.</returns>
        long RemoveEventPoint(mpeventpoint eventPoint);
    }
}
