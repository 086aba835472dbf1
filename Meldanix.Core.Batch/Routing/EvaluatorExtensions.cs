using System.Collections.Generic;
using Meldanix.Common;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// extensions methods for the IEvaluator interface.
    /// </summary>
    public static class EvaluatorExtensions
    {
        /// <summary>
        ///  Determines whether all of the documents pass the transition to the target node.
        /// </summary>
        /// <param name="session">The session with which to access the datasource.</param>
        /// <param name="documents">The list of documents to be evaluated.</param>
        /// <returns>True, if all documents are acceptable at the target step.</returns>
        public static bool Evaluate(this IEvaluator evaluator, Session session, IEnumerable<BatchDocument> documents)
        {
            // Stops at the first rejected document; an empty sequence returns true.
            foreach (BatchDocument doc in documents)
            {
                if (!evaluator.Evaluate(session, doc))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
