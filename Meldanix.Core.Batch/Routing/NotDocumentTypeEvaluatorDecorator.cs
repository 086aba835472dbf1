using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Routing;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The first iteration of document type evaluation was a hard coded comparison of document type. However, for 
    /// our needs there were several use cases that were unanticipated in the original design. Instead of rewriting 
    /// that class we chose to alter the behavior by using the decorator pattern and to not alter the original document
    /// type evaluation class.
    /// </summary>
    public class NotDocumentTypeEvaluatorDecorator : IEvaluator
    {
        private readonly Evaluator _evaluator;
        public static EvaluatorType Type => EvaluatorType.ScanningNotDocumentType;

        /// <summary>
        /// Creates a new instance of the <see cref="NotDocumentTypeEvaluatorDecorator"/> class.
        /// </summary>
        /// <param name="evaluatorBase">The evaluator to reference the settings from.</param>
        public NotDocumentTypeEvaluatorDecorator(Evaluator evaluatorBase)
        {
            Guard.VerifyArgumentNotNull(evaluatorBase, "evaluatorBase");
            _evaluator = evaluatorBase;
        }

        /// <summary>
        /// Unique identifier for this evaluator.
        /// </summary>
        public long ID => _evaluator.StatusEvaluatorID;

        /// <summary>
        /// ID of the source node for this evaluator.
        /// </summary>
        public long SourceNodeID => _evaluator.SourceNodeID;

        /// <summary>
        /// ID of the target node for this evaluator.
        /// </summary>
        public long TargetNodeID => _evaluator.TargetNodeID;

        /// <inheritdoc/>
        public bool Evaluate(Session session, BatchDocument document)
        {
            // Security checks are overridden only while the document is loaded and its type
            // compared.
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                Document doc = Document.FromID(session, document.DocumentID);
                // True for every document whose type ID differs from ValueID, so this routes all
                // documents except those of the configured type.
                return (_evaluator.ValueID != doc.DocumentTypeID);
            }
        }

        public override string ToString()
        {
            return string.Format("Routes documents of not type {0} from {1} to {2}.", _evaluator.ValueID, SourceNodeID, TargetNodeID);
        }
    }
}
