using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Specifies an interface for a class representing a task event sub-step.
    /// </summary>
    public interface IBatchDocumentSubStep
    {
        /// <summary>
        /// Gets the sub-status of the sub-step.
        /// </summary>
        BatchDocumentSubStatus SubStatus { get; }

        /// <summary>
        /// Gets the unique identifier of the sub-status.
        /// </summary>
        long subStatusID { get; }

        /// <summary>
        /// Entry receives the owning step. Process and Exit take no arguments, so they rely on
        /// state kept from Entry and must be called after it.
        /// </summary>
        void Entry( BatchDocumentStep subscriber );

        void Process();

        void Exit();
    }
}
