using System;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Evaluates to 'true' in all cases.  i.e. a default edge that always is taken
    /// unless there are more matches.
    /// </summary>
    public class DefaultEvaluatorDecorator
        : IEvaluator
    {
        private readonly Evaluator _evaluator;

        /// <summary>
        /// The type of evaluator that is handled by this decorator.
        /// </summary>
        public static EvaluatorType Type { get { return EvaluatorType.None; } }

        /// <summary>
        /// Ctor for the DefaultEvaluatorDecorator.
        /// </summary>
        /// <param name="evaluatorBase">Evaluator that is being decorated.</param>
        public DefaultEvaluatorDecorator(Evaluator evaluatorBase)
        {
            Guard.VerifyArgumentNotNull(evaluatorBase, "evaluatorBase"); 
            _evaluator = evaluatorBase;
        }

        /// <summary>
        /// The ID of this evaluator object.
        /// </summary>
        public long ID
        {
            get { return _evaluator.StatusEvaluatorID; }
        }

        /// <summary>
        /// The ID of the source node from which this evaluator lets documents pass.
        /// </summary>
        public long SourceNodeID
        {
            get { return _evaluator.SourceNodeID; }
        }

        /// <summary>
        /// The ID of the target node into which this evaluator lets documents pass.
        /// </summary>
        public long TargetNodeID
        {
            get { return _evaluator.TargetNodeID; }
        }

       /// <summary>
       /// Determines whether the document can pass the transition to the target node.
       /// </summary>
       /// <param name="session">The session with which to access the datasource.</param>
       /// <param name="document">The document to be evaluated.</param>
       /// <returns>True, if the document is acceptable at the target step.</returns>
        public bool Evaluate(Session session, BatchDocument document)
        {
           // Always passes, making this the catch-all edge from SourceNodeID to TargetNodeID.
           return true;
        }

        /// <summary>
        /// An evaluatable description of this evaluator
        /// </summary>
        public override string ToString()
        {
            return String.Format("Routes all documents from {0} to {1}.", SourceNodeID, TargetNodeID);
        }
    }
}
