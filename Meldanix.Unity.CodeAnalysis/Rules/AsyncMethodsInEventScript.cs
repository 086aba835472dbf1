/*
 * Flags async methods whose name matches a member of an interface that the enclosing class
 * implements, when that interface itself extends an interface named like IUnityEvent. GetIssues
 * first checks the async modifier, then VerifyNodeInTarget resolves the containing class's symbol
 * and walks its interfaces. Names are compared as simple strings throughout, so namespaces and
 * signatures play no part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Text;
using Meldanix.Localization;

namespace Meldanix.Unity.CodeAnalysis.Rules
{
    class AsyncMethodsInEventScript : CodeIssueProvider
    {
        /// <summary>
        /// Only the simple type name is kept, so any interface with this name matches, whatever its
        /// namespace.
        /// </summary>
        private static readonly string unityEvent = typeof(IUnityEvent).Name;

        public override CodeIssueKind CodeIssueKind
        {
            get { return CodeIssueKind.Warning; }
        }

        public override string CodeIssueIdentifier
        {
            get { return "OB2007"; }
        }

        public override string IssueDescription
        {
            get { return Strings.GetString("STR_CA_CODE_ISSUE_DESC_ASYNC_ONEXECUTE_METHOD"); }
        }

        public override IEnumerable<Type> SyntaxNodeTypes
        {
            get { yield return typeof(MethodDeclarationSyntax); }
        }

        protected override IEnumerable<CodeIssue> GetIssues(SyntaxNode node, SemanticModel semanticModel, SourceText srcText)
        {
            var method = node as MethodDeclarationSyntax;
            if (method.Modifiers.Any(m => m.IsKind(SyntaxKind.AsyncKeyword)))
            {
                if (VerifyNodeInTarget(method, semanticModel))
                {
                    yield return new CodeIssue(CodeIssueKind, CodeIssueIdentifier, IssueDescription, node.Span, srcText);
                }
            }
        }

        private bool VerifyNodeInTarget(MethodDeclarationSyntax method, SemanticModel semanticModel)
        {
            // Only a method declared directly in a class is considered; methods in structs,
            // interfaces or records return false here.
            var ClassNode = method.Parent as ClassDeclarationSyntax;
            if (ClassNode == null)
            {
                return false;
            }
            var typedefinition = semanticModel.GetDeclaredSymbol(ClassNode);
            if (typedefinition == null)
            {
                return false;
            }

            foreach (var namedtype in typedefinition.AllInterfaces)
            {
                // An interface's AllInterfaces lists its bases but not itself, so a class
                // implementing the event interface directly does not match; an interface deriving
                // from it does.
                if (namedtype.AllInterfaces.Any<INamedTypeSymbol>(i => i.Name.Equals(unityEvent)))
                {
                    // Only the name is compared, so every overload with that name is flagged, e.g.
                    // an async OnExecute(int) beside an interface's OnExecute().
                    if (namedtype.MemberNames.Contains(method.Identifier.ToString()))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
