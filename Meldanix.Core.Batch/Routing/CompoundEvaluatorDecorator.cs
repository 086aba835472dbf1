using System.Collections.Generic;
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Routing;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Only lets a document pass when all contained evaluators also let it pass.
    /// </summary>
    internal class CompoundEvaluatorDecorator
        : IEvaluator
    {
        private IReadOnlyCollection<IEvaluator> _internalEvaluators;

        /// <summary>
        /// Ctor for a compound evaluator decorator decorator.
        /// This throws an exception if called with an argument that has too few items,
        /// or with elements from differing source or target nodes.
        /// </summary>
        /// <param name="evaluators">List of evaluators that are being decorated.</param>
        public CompoundEvaluatorDecorator(IReadOnlyCollection<IEvaluator> evaluators)
        {
            Guard.VerifyArgumentNotNull(evaluators, nameof(evaluators));
            // Fewer than two evaluators is rejected; a single rule needs no compound wrapper.
            if (evaluators.Count < 2)
            {
                throw new ArgumentException("Must be at least two evaluators in a Compound Evaluator.");
            }

            _internalEvaluators = evaluators;

            // Single() throws unless every inner evaluator shares one source node; each must also
            // implement IProcessEdge or the cast throws.
            SourceNodeID = this._internalEvaluators.Select(eval => ((IProcessEdge)eval).SourceNodeID).Distinct().Single();
            TargetNodeID = this._internalEvaluators.Select(eval => ((IProcessEdge)eval).TargetNodeID).Distinct().Single();
        }

        /// <summary>
        /// The ID of this evaluator object.
        /// </summary>
        public long ID
        {
            // A compound has no stored row of its own, so its ID is always 0.
            get { return 0; }
        }

        /// <summary>
        /// The ID of the source node from which this evaluator lets documents pass.
        /// </summary>
        public long SourceNodeID { get; private set; }

        /// <summary>
        /// The ID of the target node into which this evaluator lets documents pass.
        /// </summary>
        public long TargetNodeID { get; private set; }

        /// <summary>
        /// Determines whether the document can pass the transition to the target node.
        /// </summary>
        /// <param name="session">The session with which to access the datasource.</param>
        /// <param name="document">The document to be evaluated.</param>
        /// <returns>True, if the document is acceptable at the target step.</returns>
        public bool Evaluate(Session session, BatchDocument document)
        {
            foreach (var internalEvaluator in this._internalEvaluators)
            {
                // Stops at the first failing rule, so later evaluators, and their database reads,
                // are skipped.
                if (!internalEvaluator.Evaluate(session, document))
                {
                    return false;
                }
            }

            // Reached only when every inner evaluator accepted the document.
            return true;
        }
    }
}
