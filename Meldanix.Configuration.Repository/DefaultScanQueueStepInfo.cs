using Meldanix.Common.Core;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// The default settings of one batch document step of a required scan queue, as the scan queue
    /// exports them with its item data and reads them back for a new step of that action.
    /// </summary>
    public class DefaultScanQueueStepInfo
    {
        /// <summary>
        /// The step's action, as the number of its BatchDocumentAction value.
        /// </summary>
        public long BatchDocumentActionType { get; set; }

        /// <summary>
        /// The queue's settings for a step of that action.
        /// </summary>
        public BatchDocumentStepSettings Settings { get; set; }
    }
}
