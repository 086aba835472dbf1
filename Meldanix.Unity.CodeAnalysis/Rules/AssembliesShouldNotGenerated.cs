/*
 * Flags as warning OB2005, with a localized description, any invocation whose result type is
 * System.CodeDom.Compiler.CompilerResults, that is, a call that yields compiled-assembly results
 * at run time.
 */
using System;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Reflection.Emit;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Meldanix.Unity.CodeAnalysis.Rules
{
    internal sealed class AssembliesShouldNotGenerated : MethodInvocationNotRecommended
    {
        private static readonly Type _targetClassType = typeof(CompilerResults);

        public override string CodeIssueIdentifier
        {
            get
            {
                return "OB2005";
            }
        }

        public override string IssueDescription
        {
            get
            {
                return Localization.Strings.GetString("STR_CA_CODE_ISSUE_DESC_ASSEMBLIES_SHOULD_NOT_GENERATED");
            }
        }

        public override CodeIssueKind CodeIssueKind
        {
            get
            {
                return Unity.CodeAnalysis.CodeIssueKind.Warning;
            }
        }

        internal AssembliesShouldNotGenerated()
        { }

        protected override bool VerifyNodeInTarget(InvocationExpressionSyntax invocationExpression, SemanticModel semanticModel)
        {
            // For an invocation this is the call's return type; when it is null, nothing is
            // flagged.
            var classType = semanticModel.GetTypeInfo(invocationExpression).Type;
            if (classType == null)
            {
                return false;
            }

            // Looks up the type by its full metadata name; this gives null, and so no match, when
            // the compilation cannot resolve it.
            var classNameSymbol = semanticModel.Compilation.GetTypeByMetadataName(_targetClassType.FullName);
            if (classNameSymbol == null) { return false; }

            // Compares symbols from the same compilation to decide the match.
            if (classType != classNameSymbol)
            {
                return false;
            }

            return true;
        }
    }
}
