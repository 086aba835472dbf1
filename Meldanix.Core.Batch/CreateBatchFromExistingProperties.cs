/*
 * Carries the inputs for creating a batch from an existing one as four plain read-write
 * properties, each over a private field. No setter checks its value, so any property left unset
 * keeps its field default.
 */
using System;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Properties for creating a batch from an existing one.
    /// </summary>
    public class CreateBatchFromExistingProperties
    {
        /// <summary>
        /// Stays null until assigned, so code reading TargetQueue must allow for there being no
        /// queue.
        /// </summary>
        private ScanQueue _targetQueue = null;
        private string _name = string.Empty;
        private DateTime _startDate = DateTime.MinValue;
        private long _previousBatchID = 0;

        public ScanQueue TargetQueue
        {
            get { return _targetQueue; }
            set { _targetQueue = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        public long PreviousBatchID
        {
            get { return _previousBatchID; }
            set { _previousBatchID = value; }
        }
    }
}
