using Meldanix.Core;
using Meldanix.Types;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Returned from the LongRunningComplete function
    /// </summary>
    internal sealed class LongRunningCompleteResult
    {
        /// <summary>
        /// Session used by the long running operation.
        /// </summary>
        public Session Session { get; set; }

        /// <summary>
        /// String of all the progress messages separated by | (pipe symbol)
        /// </summary>
        public string ProgressMessages { get; set; }

        /// <summary>
        /// Info returned when the pipeline completes
        /// </summary>
        public Element ScanCompleteInfo { get; set; }
    }
}
