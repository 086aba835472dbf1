/*
 * Declares data-source-scoped event log queries by object, transaction, user name, EventLogType or
 * date. The System import supplies DateTime.
 */
using System;

namespace Meldanix.WorkView.Providers
{
    public interface IEventLogProvider
    {
        /// <summary>
        /// Object queries come in four overloads: one ID or an array of IDs, each with or without a
        /// class ID.
        /// </summary>
        ICoreObjectList<IEventLog> GetEventLogEntriesForObject(string dataSourceName, long objectId);

        ICoreObjectList<IEventLog> GetEventLogEntriesForObject(string dataSourceName, long objectId, long classId);

        ICoreObjectList<IEventLog> GetEventLogEntriesForObject(string dataSourceName, long[] objectIds);

        ICoreObjectList<IEventLog> GetEventLogEntriesForObject(string dataSourceName, long[] objectIds, long classId);

        ICoreObjectList<IEventLog> GetEventLogEntriesForTransaction(string dataSourceName, long transactionId);

        ICoreObjectList<IEventLog> GetEventLogEntriesForUser(string dataSourceName, string userName);

        ICoreObjectList<IEventLog> GetEventLogEntriesForEvent(string dataSourceName, EventLogType logType);

        ICoreObjectList<IEventLog> GetEventLogEntriesForDate(string dataSourceName, DateTime eventDate);
    }
}
