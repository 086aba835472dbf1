/*
 * Flags calls written as receiver.Transition(...) when the receiver's type is exactly ScanBatch
 * and the call sits inside a class that implements an interface named like
 * IScanQueueCustomProcessingScript. VerifyNodeInTarget requires a member-access call, then checks
 * the enclosing class, the receiver type and finally the method name. The class is found by
 * walking up the syntax tree from the call, and the receiver type is matched against the ScanBatch
 * symbol resolved from the current compilation.
 */
using Meldanix.Localization;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System.Linq;

namespace Meldanix.Unity.CodeAnalysis.Rules
{
    /// <summary>
    /// This rule detects whether ScanBatch.Transition method being called in a scan queue custom 
    /// processing script.
    /// </summary>
    internal sealed class CanNotTransitionBatchInCustomProcessingScript : MethodInvocationNotRecommended
    {
        /// <summary>
        /// The full name is needed because GetTypeByMetadataName looks types up by
        /// namespace-qualified metadata name.
        /// </summary>
        private static readonly string ScanBatchName = typeof(ScanBatch).FullName;
        /// <summary>
        /// Only the simple name is compared against the class's interfaces, so the namespace is
        /// ignored.
        /// </summary>
        private static readonly string CustomProcessScript = typeof(IScanQueueCustomProcessingScript).Name;
        public override CodeIssueKind CodeIssueKind
        {
            get { return CodeIssueKind.Warning; }
        }

        public override string CodeIssueIdentifier
        {
            get { return "OB2008"; }
        }

        public override string IssueDescription
        {
            get { return Strings.GetString("STR_CA_CODE_ISSUE_DESC_TRANSITIONING_BATCH_NOT_ALLOWED"); }
        }

        protected override bool VerifyNodeInTarget(InvocationExpressionSyntax invocationExpression, SemanticModel semanticModel)
        {

            // Calls without an explicit receiver, such as a bare Transition(), are not member
            // accesses and are never flagged.
            if (!(invocationExpression.Expression is MemberAccessExpressionSyntax expression))
            {
                return false;
            }

            // The && chain stops at the first false check, so the later semantic-model lookups run
            // only for calls inside a matching class.
            return IsCustomProcessingScript(expression, semanticModel)
                   && IsScanBatch(expression, semanticModel)
                   && IsCallingTransition(expression);
        }

        private bool IsCallingTransition(MemberAccessExpressionSyntax expression)
        {
            // ValueText drops the verbatim prefix, so @Transition also matches.
            return expression.Name.Identifier.ValueText.Equals("Transition");
        }

        private bool IsScanBatch(MemberAccessExpressionSyntax expression, SemanticModel semanticModel)
        {
            // The receiver's type is treated as null if it is not a named type, such as an array
            // or type parameter.
            var currentTypeInfo = semanticModel.GetTypeInfo(expression.Expression).Type as INamedTypeSymbol;
            // If the compilation does not reference ScanBatch, this is null and the rule reports
            // nothing.
            var scanType = semanticModel.Compilation.GetTypeByMetadataName(ScanBatchName);
            // Symbols are compared for identity, so a receiver typed as a class derived from
            // ScanBatch does not match.
            return currentTypeInfo != null && scanType != null && currentTypeInfo == scanType;
        }

        private bool IsCustomProcessingScript(MemberAccessExpressionSyntax expression, SemanticModel semanticModel)
        {
            ClassDeclarationSyntax classNode = GetClassNode(expression);
            if (classNode == null)
            {
                return false;
            }

            var typedefinition = semanticModel.GetDeclaredSymbol(classNode);

            // AllInterfaces includes interfaces inherited through base classes and base
            // interfaces, so indirect implementations also count.
            return typedefinition != null && typedefinition.AllInterfaces.Any(i => i.Name.Equals(CustomProcessScript));
        }

        private ClassDeclarationSyntax GetClassNode(SyntaxNode expression)
        {
            // The walk stops at the innermost enclosing class, so a call inside a nested class
            // depends only on that nested class's interfaces; null means no class encloses the
            // call.
            while(expression != null && !(expression is ClassDeclarationSyntax))
            {
                expression = expression.Parent;
            }
            return expression as ClassDeclarationSyntax;
        }
    }
}
