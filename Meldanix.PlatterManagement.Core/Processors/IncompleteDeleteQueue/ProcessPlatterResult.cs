using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Meldanix.PlatterManagement.Core.Processors.IncompleteDeleteQueue
{
    /// <summary>
    /// Manages the results from processing a platter
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class ProcessPlatterResult
    {
        /// <summary>The number of items that we attempted to process</summary>
        public long AttemptedItems { get; set; }

        /// <summary>The number of items that failed to process</summary>
        public long FailedItems { get; set; }

        /// <summary>Constructor</summary>
        /// <param name="attemptedItems">Number of items we attempted to process.</param>
        /// <param name="failedItems">Number of items that failed to process.</param>
        public ProcessPlatterResult(long attemptedItems, long failedItems)
        {
            AttemptedItems = attemptedItems;
            FailedItems = failedItems;
        }
    }
}
