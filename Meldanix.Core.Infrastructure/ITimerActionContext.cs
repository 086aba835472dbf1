/*
 * Declares data access for timer actions: lookups by action ID or by parent type and timer ID,
 * inbound and outbound document set counts for a step over a date range, and step status and
 * transition data. It also provides a generic update.
 */
using Meldanix.Data;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface ITimerActionContext
    {
        sptimeraction GetTimerActionByActionID(long timerActionID);

        IEnumerable<sptimeraction> GetTimerActionsByTimerID(long timerActionParentType, long timerID);

        long GetInboundDocSetCountForStepForDateRange(long setAction, long stepId, DateTime startDateTime, DateTime endDateTime);

        long GetOutboundDocSetCountForStepForDateRange(long setAction, long stepId, DateTime startDateTime, DateTime endDateTime);

        IEnumerable<itemdataxstatus> GetItemDataXStatusForStep(long stepId);

        IEnumerable<transitionlog> GetTimeBasedNotifications(long stepId);

        DateTimeOffset GetDataSourceTime();

        /// <summary>
        /// The DataObject constraint lets any DataObject subtype be passed, and this is checked at
        /// compile time.
        /// </summary>
        long Update<T>(T dataObject) where T : DataObject;
    }
}
