using System;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Acts as a filter for documents with a specified status.
    /// </summary>
    public class DocumentStatusEvaluatorDecorator
        : IEvaluator
    {
        private readonly Evaluator _evaluator;

        /// <summary>
        /// The type of evaluator that is handled by this decorator.
        /// </summary>
        public static EvaluatorType Type { get { return EvaluatorType.DocumentStatus; } }

        /// <summary>
        /// Ctor for the DocumentStatusEvaluatorDecorator.
        /// </summary>
        /// <param name="evaluatorBase">Evaluator that is being decorated.</param>
        public DocumentStatusEvaluatorDecorator(Evaluator evaluatorBase)
        {
            Guard.VerifyArgumentNotNull(evaluatorBase, "evaluatorBase"); 
            _evaluator = evaluatorBase;
        }

        /// <summary>
        /// The Document Status to which documents must match this evaluator.
        /// </summary>
        public DocumentStatus MatchingStatus
        {
            // ValueID holds the status as its numeric enum value.
            get { return (DocumentStatus)_evaluator.ValueID; }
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
            // Security checks are suspended so routing sees the document's status whatever the
            // session user may query.
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                Document doc = Document.FromID(session, document.DocumentID);
                // A document that cannot be loaded leaves doc null, and reading Status then
                // throws.
                return this.MatchingStatus == doc.Status;
            }
        }

        /// <summary>
        /// An evaluatable description of this evaluator
        /// </summary>
        public override string ToString()
        {
            return String.Format("Routes documents of status {0} from {1} to {2}.", (DocumentStatus)_evaluator.ValueID, SourceNodeID, TargetNodeID);
        }
    }
}
