/*
 * Visits every syntax node of a tree and gives each to every rule whose node type list contains
 * that node's runtime type, collecting their issues into one list that ReportAnalysisResult wraps
 * in an AnalysisResult.
 */
using Microsoft.CodeAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity.CodeAnalysis
{
    class SyntaxTreeWalker : SyntaxWalker
    {
        private readonly IEnumerable<CodeIssueProvider> ruleSet;

        private System.Collections.Generic.List<CodeIssue> codeIssues = new System.Collections.Generic.List<CodeIssue>();

        private SemanticModel semanticModel;

        private Microsoft.CodeAnalysis.Text.SourceText srcText;

        /// <summary>
        /// Node depth visits only syntax nodes, never tokens or trivia.
        /// </summary>
        internal SyntaxTreeWalker(IEnumerable<CodeIssueProvider> ruleset, SemanticModel semanticModel, Microsoft.CodeAnalysis.Text.SourceText srcText)
            : base(Microsoft.CodeAnalysis.SyntaxWalkerDepth.Node)
        {
            ruleSet = ruleset;
            this.semanticModel = semanticModel;
            this.srcText = srcText;
        }

        public override void Visit(Microsoft.CodeAnalysis.SyntaxNode node)
        {
            // Children are visited before the rules run here, so issues from descendants come
            // before those of their ancestors.
            base.Visit(node);

            foreach (CodeIssueProvider rule in ruleSet)
            {
                if (rule.SyntaxNodeTypes.Contains(node.GetType()))
                {
                    codeIssues.AddRange(rule.GetIssuesWithSuppressCheck(node, semanticModel, srcText));
                }
            }
        }

        internal AnalysisResult ReportAnalysisResult()
        {
            return new AnalysisResult(codeIssues);
        }
    }
}
