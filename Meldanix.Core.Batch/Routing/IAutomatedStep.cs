using System.Collections.Generic;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Interface of any IBatchStatusHandlingStrategy that is capable of
    /// and intended to operate without operator intervention.
    /// </summary>
    public interface IAutomatedStep
    {
        /// <summary>
        /// Operates on the logical set of <paramref name="documentSet"/>. Performs all functions
        /// owned by this IBatchStatusHandlingStrategy
        /// </summary>
        /// <param name="session">Acting <see cref="Session"/>. Cannot be <c>null</c>.</param>
        /// <param name="documentSet">Set of documents that will be acted upon.</param>
        void Entry(Session session, IEnumerable<BatchDocument> documentSet);

        /// <summary>
        /// Operates on the logical set of <paramref name="documentSet"/>. Performs all functions
        /// owned by this IBatchStatusHandlingStrategy
        /// </summary>
        /// <param name="session">Acting <see cref="Session"/>. Cannot be <c>null</c>.</param>
        /// <param name="documentSet">Set of documents that will be acted upon.</param>
        void Process(Session session, IEnumerable<BatchDocument> documentSet);

        /// <summary>
        /// Operates on the logical set of <paramref name="documentSet"/>. Performs all functions
        /// owned by this IBatchStatusHandlingStrategy
        /// </summary>
        /// <param name="session">Acting <see cref="Session"/>. Cannot be <c>null</c>.</param>
        /// <param name="documentSet">Set of documents that will be acted upon.</param>
        void Exit(Session session, IEnumerable<BatchDocument> documentSet);
    }
}
