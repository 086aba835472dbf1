using Meldanix.Common.Core.Routing;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// A routing edge that decides, one document at a time, whether a BatchDocument passes. ID
    /// identifies the evaluator.
    /// </summary>
    public interface IEvaluator : IProcessEdge, IProcessItem
    {
        /// <summary>
        /// Gets the unique identifier for this evaluator.
        /// </summary>
        long ID { get; }
        
        /// <summary>
        /// Evaluates a given document and determines whether that item fulfills its requirements.
        /// </summary>
        /// <param name="session">contains relevant session info for the evaluation (such as user info)</param>
        /// <param name="document">The document being evaluated.</param>
        bool Evaluate(Session session, BatchDocument document);
    }
}
