using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Acts as a filter for documents with a specified keyword value.
    /// </summary>
    public class KeywordConditionalEvaluatorDecorator
        : IEvaluator
    {
        private readonly Evaluator _evaluator;

        /// <summary>
        /// The type of evaluator that is handled by this decorator.
        /// </summary>
        public static EvaluatorType Type { get { return EvaluatorType.KeywordConditional; } }

        /// <summary>
        /// Ctor for the KeywordEvaluatorDecorator.
        /// </summary>
        /// <param name="evaluatorBase">Evaluator that is being decorated.</param>
        public KeywordConditionalEvaluatorDecorator(Evaluator evaluatorBase)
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

            if (!string.IsNullOrEmpty(_evaluator.Value))
            {
                // Value is "operator|argument", for example "0|100"; the first part must parse as
                // a number or Convert throws.
                string[] evaluatorStuff = _evaluator.Value.Split('|');
                string argument = string.Empty;
                KeywordConditionalOperator comparisonOperator = evaluatorStuff.Length > 0 ? (KeywordConditionalOperator) Convert.ToInt64(evaluatorStuff[0]): KeywordConditionalOperator.IsEqual;
                if (evaluatorStuff.Length == 2)
                {
                    argument = evaluatorStuff[1];
                    // An empty argument after the bar means a null check, such as "op|" with
                    // IsNull or IsNotNull.
                    if(argument == string.Empty)
                    {
                        //Now we know that the evaluator wants to make sure that a keyword value exists of a certain kind
                        //and is either null or not null while checking the conditional operator.
                        KeywordType keywordType = KeywordType.FromID(session.DataSourceName, _evaluator.ValueID);
                        //so I will just make sure the keyword exist and then test the operator.
                        if(doc.DocumentType.KeywordTypes.ContainsID(keywordType.ID))
                        {
                            var documentKeywords = doc.GetKeywordsOfType(keywordType).Cast<Meldanix.Common.Core.Keywords.Keyword>();
                            int documentKeywordCount = documentKeywords.Count();
                            if(comparisonOperator == KeywordConditionalOperator.IsNull)
                            {
                                //then the document keyword count be either 0 or 1, and if it's 1 it must be null
                                return (documentKeywordCount == 0) 
                                    || (documentKeywordCount == 1 && (documentKeywords.ElementAt(0).Value.ToString() == string.Empty));
                            }

                            else if(comparisonOperator == KeywordConditionalOperator.IsNotNull)
                            {
                                //we know there's at least one, and we know then that it must not be null.
                                return (documentKeywordCount > 0 && documentKeywords.ElementAt(0).Value.ToString() != string.Empty);
                            }
                        }
                    }
                }
                else
                {
                    // Without exactly two parts the argument is empty, so the keyword is compared
                    // against an empty value.
                    argument = string.Empty;
                }
                KeywordType metadataType = KeywordType.FromID(session.DataSourceName, _evaluator.ValueID);
                var testKeyword = (Meldanix.Common.Core.Keywords.Keyword)KeywordType.CreateKeyword(session, metadataType, argument);


                var docKeywords = doc.GetKeywordsOfType(metadataType);

                int comparisonResult = 0;

                foreach (var docKeyword in docKeywords)
                {
                    // if they're both some kind of string, do a contains instead of a strict comparison.
                    if (((Meldanix.Common.Core.Keywords.Keyword)docKeyword).KeywordType.IsAlphanumericKind && 
                        comparisonOperator == KeywordConditionalOperator.Contains)
                    {
                        // For a text keyword with Contains, any one such keyword holding the value
                        // makes the document pass.
                        if (((Meldanix.Common.Core.Keywords.Keyword)docKeyword).NormalizedString.Contains(testKeyword.NormalizedString))
                        {
                            return true;
                        }
                        continue;
                    }

                    comparisonResult = ((Meldanix.Common.Core.Keywords.Keyword)docKeyword).CompareTo(testKeyword);
                    // Any one keyword satisfying the operator makes the document pass.
                    if (CheckIfComparisonResultMatchesOperator(comparisonOperator, comparisonResult))
                    {
                        return true;
                    }
                }
            }

            // Also reached when Value is empty, so an unconfigured rule rejects every document.
            return false;
        }

        /// <summary>
        /// Takes a comparison operator and the result of the comparison of KeywordValue.CompareTo(), and determines if the comparison should 
        /// result in the document passing.
        /// </summary>
        /// <param name="comparisonOperator">The operator checked between the keyword and the supplied value.</param>
        /// <param name="comparisonResult">The result of Keyword.CompareTo().</param>
        public bool CheckIfComparisonResultMatchesOperator(KeywordConditionalOperator comparisonOperator, int comparisonResult)
        {
            // Contains, IsNull and IsNotNull have no case here, so for a non-text keyword they
            // always fail.
            switch (comparisonOperator)
            {
                case KeywordConditionalOperator.IsEqual:
                    return comparisonResult == 0;

                case KeywordConditionalOperator.GreaterThan:
                    return comparisonResult > 0;

                case KeywordConditionalOperator.GreaterThanOrEqual:
                    return comparisonResult > 0 || comparisonResult == 0;

                case KeywordConditionalOperator.LessThan:
                    return comparisonResult < 0;

                case KeywordConditionalOperator.LessThanOrEqual:
                    return comparisonResult < 0 || comparisonResult == 0;

                case KeywordConditionalOperator.IsNot:
                    return comparisonResult != 0;
            }

            return false;
        }

        /// <summary>
        /// An evaluatable description of this evaluator
        /// </summary>
        public override string ToString()
        {
            return String.Format(@"Routes documents with a keyword that satisfies the condition from {0} to {1}.", SourceNodeID,TargetNodeID);
        }
    }
}
