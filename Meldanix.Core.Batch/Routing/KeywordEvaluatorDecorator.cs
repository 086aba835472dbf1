using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Acts as a filter for documents with a specified keyword value.
    /// </summary>
    public class KeywordEvaluatorDecorator
        : IEvaluator
    {
        private readonly Evaluator _evaluator;

        /// <summary>
        /// The type of evaluator that is handled by this decorator.
        /// </summary>
        public static EvaluatorType Type { get { return EvaluatorType.Keyword; } }

        /// <summary>
        /// Ctor for the KeywordEvaluatorDecorator.
        /// </summary>
        /// <param name="evaluatorBase">Evaluator that is being decorated.</param>
        public KeywordEvaluatorDecorator(Evaluator evaluatorBase)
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
            Document doc;
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                doc = Document.FromID(session, document.DocumentID);
            }

            // An empty Value rejects every document, even one holding a keyword of this type.
            if (!string.IsNullOrEmpty(_evaluator.Value))
            {
                var docKeywords = doc.GetKeywordsOfType(KeywordType.FromID(session.DataSourceName, _evaluator.ValueID));

                foreach (var keyword in docKeywords)
                {
                    // Ordinal, case-sensitive match against the keyword's normalized string; any
                    // one matching keyword passes the document.
                    if (String.Equals(((Meldanix.Common.Core.Keywords.Keyword)keyword).NormalizedString, _evaluator.Value))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// An evaluatable description of this evaluator
        /// </summary>
        public override string ToString()
        {
            return String.Format(@"Routes documents with a keyword matching '{0}' from {1} to {2}.", _evaluator.Value, SourceNodeID, TargetNodeID);
        }
    }
}
