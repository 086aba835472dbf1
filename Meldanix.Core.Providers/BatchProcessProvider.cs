using System.Xml.Schema;
using Meldanix.Batch;
using Meldanix.Common;
using Meldanix.Providers;
using Meldanix.Core;

namespace Meldanix.Core.Providers
{
    /// <summary>
    /// The BatchProcessProvider class.
    /// </summary>
    internal class BatchProcessProvider
        : IBatchProcessProvider
    {
        /// <summary>
        /// Gets a batch process by id.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="id">The batch process id.</param>
        /// <returns>The batch process.</returns>
        public IBatchProcess GetBatchProcess(ISession session, long id)
        {
            // The cast to Session throws if a different ISession implementation is passed in.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            return Core.Batch.BatchProcess.FromID((Session)session, id);
        }
    }
}
