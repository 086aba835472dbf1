using System;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Routing;
using Meldanix.Logging;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Determines if a batch document has more than one keyword value for a keyword of a given type.
    /// </summary>
    public class MultiKeywordTypeEvaluator : IEvaluator
    {
        private readonly Evaluator _evaluator;
        public static EvaluatorType Type => EvaluatorType.ScanningMultiKeywordType;

        /// <summary>
        /// Creates a new instance of the <see cref="MultiKeywordTypeEvaluator"/> class.
        /// </summary>
        /// <param name="evaluatorBase">The evaluator that was used.</param>
        public MultiKeywordTypeEvaluator(Evaluator evaluatorBase)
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
            Document doc;

            // The document is loaded with query security checks overridden so routing does not
            // depend on the rights of the session user; the override ends with the using block.
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                doc = Document.FromID(session, document.DocumentID);
            }

            // The keyword type is looked up by the evaluator's value ID, so for this evaluator
            // ValueID holds a keyword type ID rather than a document type ID.
            KeywordType keywordType = KeywordType.FromID(session.DataSourceName, _evaluator.ValueID);

            var keywords = doc.GetKeywordsOfType(keywordType).Cast<Meldanix.Common.Core.Keywords.Keyword>();

            System.Collections.Generic.IEnumerable<Meldanix.Common.Core.Keywords.Keyword> notNullKeywords = null;

            try
            {
                // Keywords whose normalized string is null or empty do not count as values, so a
                // document with one real value and one blank value does not pass.
                notNullKeywords = keywords?.Where(keyword => !string.IsNullOrEmpty(keyword?.NormalizedString));
            }
            catch (Exception e)
            {
                DiagnosticsLogger.WriteError(e);
            }

            // A null keywords sequence, or an exception while building the filter, ends in false,
            // so the document is not routed by this evaluator.
            if (notNullKeywords == null)
            {
                return false;
            }

            // Passes only when at least two non-blank values exist; exactly one value, or none,
            // gives false.
            return notNullKeywords.Count() > 1;
        }

        public override string ToString()
        {
            return string.Format("Routes documents of type {0} from {1} to {2}.", _evaluator.ValueID, SourceNodeID, TargetNodeID);
        }
    }
}
