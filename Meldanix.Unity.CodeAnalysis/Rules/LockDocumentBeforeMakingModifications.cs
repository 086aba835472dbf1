using Meldanix.Localization;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis.Text;

namespace Meldanix.Unity.CodeAnalysis.Rules
{
    /// <summary>
    /// This rule detects that Document.LockDocument should be called before MeldanixNoteModifier, KeywordModifier 
    /// or DocumentPropertiesModifier are accessed.
    /// </summary>
    internal sealed class LockDocumentBeforeMakingModifications : LockObjectBeforeModifying
    {
        private static readonly Type _ClassTypeToLock = typeof(Document);
        /// <summary>
        /// Only these factory method names start the check; other Document methods never trigger
        /// the rule.
        /// </summary>
        private static readonly IEnumerable<string> _ClassModifierCreationMethodNames = new string[]
        { "CreateKeywordModifier",
          "CreateDocumentPropertiesModifier",
          "CreateNoteModifier"};

        /// <summary>
        /// The constructor of LockDocumentBeforeMakingModifications
        /// </summary>
        internal LockDocumentBeforeMakingModifications()
            : base() { }

        public override CodeIssueKind CodeIssueKind
        {
            get { return CodeIssueKind.Warning; }
        }

        public override string CodeIssueIdentifier
        {
            get { return "OB2001"; }
        }

        public override string IssueDescription
        {
            get { return Strings.GetString("STR_CA_CODE_ISSUE_DESC_LOCK_DOC_BEFORE_MAKING_MOD"); }
        }

        protected override string ClassLockMethodName
        {
            get { return "LockDocument"; }
        }

        protected override IEnumerable<string> ClassReleaseMethodNames
        {
            // Either name ends the lock when called on a variable that holds the lock's result.
            get { return new string[] { "Release", "Dispose" }; }
        }

        /// <summary>
        /// Returns null, so that every invocation on the modifier has to be covered by the lock.
        /// </summary>
        protected override IEnumerable<string> ExplicitlySpecifiedInvocationsOnModifierToLock
        {
            get { return null; }
        }

        /// <summary>
        /// Because only certain Document modifier methods trigger this rule to take effect, this method 
        /// can be used to verify that the invocation corresponds to the target method.
        /// </summary>
        /// <param name="memberAccessExpression">The expression to be tested.</param>
        /// <param name="semanticModel">The semantic model used to get type information.</param>
        /// <returns>Whether or not the the invocation is one of target invocations.</returns>
        protected override bool VerifyTargetClassModifierCreation(MemberAccessExpressionSyntax memberAccessExpression, SemanticModel semanticModel)
        {
            string modifierCreatorString = memberAccessExpression.Name.Identifier.ValueText;

            if (!_ClassModifierCreationMethodNames.Contains(modifierCreatorString))
            {
                return false;
            }

            // When the compilation cannot resolve Document, the rule reports nothing.
            INamedTypeSymbol symbol = semanticModel.Compilation.GetTypeByMetadataName(_ClassTypeToLock.FullName);
            if (symbol == null)
            {
                return false;
            }

            ITypeSymbol objectType = semanticModel.GetTypeInfo(memberAccessExpression.Expression).Type;

            if (objectType == null)
            {
                return false;
            }

            // Exact symbol match, so calls on a subtype of Document are not flagged.
            return objectType == symbol;
        }

        /// <summary>
        /// Returns the expression to be locked.
        /// </summary>
        /// <param name="invocation">The expression that is currently being modified.</param>
        /// <param name="semanticModel">The semantic model used to get symbol information.</param>
        /// <returns>The expression to be locked.</returns>
        protected override ExpressionSyntax GetTargetObjectNeededToLock(MemberAccessExpressionSyntax invocation, SemanticModel semanticModel)
        {
            // The receiver of the factory call, e.g. doc in doc.CreateNoteModifier(), is the
            // object whose lock is searched for.
            return invocation.Expression;
        }
    }
}
