using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// for processors that need advance document changes the calling processor 
    /// execution method will need to fill this out to just pass in the one variable.
    /// </summary>
    public class BasicProcessorSettings : IProcessorSettings
    {
        private readonly long _scanQueueID;

        /// <summary>
        /// The scan queue ID is fixed at construction, while StatusStepID may be set afterwards.
        /// </summary>
        public BasicProcessorSettings(long scanQueueID) : base()
        {
            this._scanQueueID = scanQueueID;
        }

        public long ScanQueueID { get { return _scanQueueID; } }

        public long StatusStepID { get; set; }
    }
}
