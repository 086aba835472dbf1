/*
 * Stores an event log entry for one object and its class under a session: an EventLogType plus a
 * free-text comment.
 */
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Providers;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView.Data;
using System;
using System.Collections.Generic;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// The members of EventLogService that its callers use.
    /// </summary>
    public interface IEventLogService
    {
        void StoreEventLogEntry( ISession session, EventLogType eventLogType, long objectId, long classId, string comment );
    }
}
