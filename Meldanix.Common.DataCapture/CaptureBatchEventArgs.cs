using System;

namespace Meldanix.Common.DataCapture
{
    public class CaptureBatchEventArgs : EventArgs
    {
        /// <summary>
        /// The results of the capture batch and whether its recognition succeeded.
        /// </summary>
        public CaptureBatchEventArgs(CaptureBatchResults results, bool success)
        {
            Results = results;
            Success = success;
        }

        /// <summary>
        /// The results of the capture batch, as the recognition service returned them.
        /// </summary>
        public CaptureBatchResults Results { get; }

        /// <summary>
        /// True when the recognition of the batch succeeded.
        /// </summary>
        public bool Success { get; }
    }
}
