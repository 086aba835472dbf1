using System.Collections.Generic;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Central location to attach any errors or log messages that results from a Transfer API Execution / Operation.
    /// </summary>
    public class TransferLog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TransferLog"/> class.
        /// </summary>
        public TransferLog()
        {
            // A new log starts unsuccessful; callers set Success once the transfer finishes.
            this.Success = false;
            this.Errors = new List<string>();
            this.ItemLog = new List<string>();
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TransferLog"/> is success.
        /// </summary>
        /// <value><c>true</c> if success; otherwise, <c>false</c>.</value>
        public bool Success { get; set; }

        /// <summary>
        /// Gets or sets the errors.
        /// </summary>
        /// <value>The errors.</value>
        public List<string> Errors { get; set; }

        /// <summary>
        /// Gets or sets the item log (any other pertinent log info).
        /// </summary>
        /// <value>The item log.</value>
        public List<string> ItemLog { get; set; }

        /// <summary>
        /// Adds a specified message to the <see cref="TransferLog.ItemLog"/>.
        /// </summary>
        /// <param name="message">The message.</param>
        public void AddToItemLog(string message)
        {
            // ItemLog has a public setter and may have been set to null.
            if (this.ItemLog == null)
            {
                this.ItemLog = new List<string>();
            }
            this.ItemLog.Add(message);
        }
    }
}
