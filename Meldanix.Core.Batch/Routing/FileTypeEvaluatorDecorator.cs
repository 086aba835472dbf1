using System;
using Meldanix.Common;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Acts as a filter for documents with a specified type.
    /// </summary>
    public class FileTypeEvaluatorDecorator
        : IEvaluator
    {
        private readonly Evaluator _evaluator;

        /// <summary>
        /// The type of evaluator that is handled by this decorator.
        /// </summary>
        public static EvaluatorType Type { get { return EvaluatorType.FileType; } }

        /// <summary>
        /// Ctor for the FileTypeEvaluatorDecorator.
        /// </summary>
        /// <param name="evaluatorBase">Evaluator that is being decorated.</param>
        public FileTypeEvaluatorDecorator(Evaluator evaluatorBase)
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
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                Document doc = Document.FromID(session, document.DocumentID);
                // Passes on an exact file type ID match; only otherwise are the file type rules
                // run.
                return (_evaluator.ValueID == doc.DefaultRenditionOfLatestRevision.FileTypeID) || 
                    FileTypeRuleSet.ExecuteRules(_evaluator, doc) == FileTypeRuleResult.Pass;
            }
        }

        /// <summary>
        /// An evaluatable description of this evaluator
        /// </summary>
        public override string ToString()
        {
            return String.Format("Routes documents of type {0} from {1} to {2}.", _evaluator.ValueID, SourceNodeID, TargetNodeID);
        }
    }
}
