/*
 * Holds optional criteria for log queries: a lifecycle, a queue, a user and a date range.
 */
using System;
using Meldanix.Workflow.WFLogs;

namespace Meldanix.Workflow.Core
{
    public class LogFilter : ILogFilter
    {
        /// <summary>
        /// Every criterion starts as null. The setters store values as given with no checks, so a
        /// FromDate later than ToDate is accepted.
        /// </summary>
        private long? _lifeCycleID;
        private long? _queueID;
        private long? _userID;
        private DateTime? _fromDate;
        private DateTime? _toDate;

        public LogFilter()
        {
        }

        public long? LifeCycleID
        {
            get { return _lifeCycleID; }
            set { _lifeCycleID = value; }
        }

        public long? QueueID
        {
            get { return _queueID; }
            set { _queueID = value; }
        }

        public long? UserID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        public DateTime? FromDate
        {
            get { return _fromDate; }
            set { _fromDate = value; }
        }

        public DateTime? ToDate
        {
            get { return _toDate; }
            set { _toDate = value; }
        }
    }
}
