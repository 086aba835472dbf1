using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Meldanix.Localization;
using Microsoft.CodeAnalysis.Text;

namespace Meldanix.Unity.CodeAnalysis.Rules
{
    /// <summary>
    /// This rule detects that making modification to certain object without locking it may create
    /// concurrency issue.
    /// </summary>
    internal abstract class LockObjectBeforeModifying : CodeIssueProvider
    {
        private static readonly string PROPERTY_NAME_STATUS = "Status";
        private static readonly string WARNING_DISCRIPTION = Strings.GetString("STR_CA_CODE_ISSUE_DESC_CHECK_LOCK_STATUS_BEFORE_MAKING_MOD");

        #region Abstract Methods and Properties

        /// <summary>
        /// Returns the name of method that is used to lock the object.
        /// </summary>
        protected abstract string ClassLockMethodName { get; }

        /// <summary>
        /// Returns names of methods that is used to release the lock on the object.
        /// </summary>
        protected abstract IEnumerable<string> ClassReleaseMethodNames { get; }

        /// <summary>
        /// Returns modifier methods names whose actions need to be cached by lock. If it returns
        /// null, all modifier methods are cached.
        /// </summary>
        protected abstract IEnumerable<string> ExplicitlySpecifiedInvocationsOnModifierToLock { get; }

        /// <summary>
        /// Determines whether a method call expression is a modifier invocation.
        /// </summary>
        /// <param name="memberAccessExpression">The expression to examine.</param>
        /// <param name="semanticModel">The semantic model used to look up symbols.</param>
        /// <returns>True if it is the target method.</returns>
        protected abstract bool VerifyTargetClassModifierCreation(MemberAccessExpressionSyntax memberAccessExpression, SemanticModel semanticModel);

        /// <summary>
        /// Returns the expression that needs to be locked
        /// </summary>
        /// <param name="invocation">The expression that is currently being modified.</param>
        /// <param name="semanticModel">The semantic model used to get symbol information.</param>
        /// <returns>The expression that needs to be locked.</returns>
        protected abstract ExpressionSyntax GetTargetObjectNeededToLock(MemberAccessExpressionSyntax invocation, SemanticModel semanticModel);

        #endregion        

        /// <summary>
        /// Scans the enclosing method body in source order; at most one issue of each kind is
        /// reported per modifier creation.
        /// </summary>
        protected override IEnumerable<CodeIssue> GetIssues(SyntaxNode node, SemanticModel semanticModel, SourceText srcText)
        {
            //Step 1: check whether the node is a method invocation
            InvocationExpressionSyntax invocation = node as InvocationExpressionSyntax;
            // Assumes the node is an invocation as declared by SyntaxNodeTypes; any other node
            // type would throw here.
            MemberAccessExpressionSyntax memberAccessExpression = invocation.Expression as MemberAccessExpressionSyntax;

            if (memberAccessExpression == null)
            {
                yield break;
            }

            //Step 1 cont.  verify that we are dealing with one of our targeted modifiers.
            if (!VerifyTargetClassModifierCreation(memberAccessExpression, semanticModel))
            {
                yield break;
            }

            ExpressionSyntax targetObjectExpression = GetTargetObjectNeededToLock(memberAccessExpression, semanticModel);
            if (targetObjectExpression == null)
            {
                yield break;
            }

            //If the target object is being assigned to a local variable, it enables us to not search for an invocation that is directly on the target object.
            ISymbol variableSetToInvocation = Utility.getVariableSetToInvocation(invocation, semanticModel);

            // What Node is the current method contained in?  We don't want to go too far up the tree.
            BlockSyntax root = Utility.getMethodBodyBlockParent(invocation);
            // Calls outside a method body block, such as in expression-bodied members or field
            // initializers, are not checked.
            if (root == null)
            {
                yield break;
            }

            //This flag determines whether an invocation called LockDocument was called on the target object
            bool LockCalled = false;
            List<ISymbol> lockedVariables = new List<ISymbol>();

            // This flag determines whether no warning about checking the lock status is needed
            bool noLocking = true;

            // This property holds the defined variable symbol that invokes the lock method
            ISymbol lockingVariableSymbol = null;

            // These flags are used to detect whether to emit warning message in case the modifier can't find any explicit locking
            bool DocLockAndUnlockOutsideUsingStatementFound = false;
            TextSpan definedWarning = new TextSpan();
            //These flags are used to determine whether the modifer was accessed before locking (other than in the using statement)
            bool issue = false;
            TextSpan issueSpan = new TextSpan();

            // --- We need to check the using statements as part of a preceding using statement.
            Stack<UsingStatementSyntax> usingStatements = new Stack<UsingStatementSyntax>();

            //we iterate through every relevant node in the method to find usage of modifiers, other using statements and manual locking
            foreach (SyntaxNode expression in (((IEnumerable<SyntaxNode>)root.DescendantNodes()).OfType<SyntaxNode>().Where(expression =>
                expression.GetType() == typeof(UsingStatementSyntax) ||
                expression.GetType() == typeof(MemberAccessExpressionSyntax) && expression.Parent != null &&
                (expression.Parent.GetType() == typeof(InvocationExpressionSyntax) || expression.Parent.GetType() == typeof(BinaryExpressionSyntax) && ((MemberAccessExpressionSyntax)expression).Name.Identifier.ValueText == PROPERTY_NAME_STATUS))))
            {
                // --- Do we need to pop the preceding using statement?
                if (usingStatements.Any())
                    if (!Utility.isUnderTheScope(expression, usingStatements.Peek()))
                    {
                        // This clears the lock even if it was taken by a manual call before the
                        // using, so only the innermost using scope is tracked.
                        LockCalled = false;
                        usingStatements.Pop();
                    }

                //If the expression is of type "using" we'll need to check whether the "using" is there for locking
                UsingStatementSyntax usingStatement = expression as UsingStatementSyntax;
                if (usingStatement != null)
                {
                    if (isUsingStatementLocking(usingStatement, targetObjectExpression, semanticModel))
                        usingStatements.Push(usingStatement);
                    else if (lockedVariables.Any(x => //else the "using" will check whether it relates to any locked variable (meaning it can be used to Dispose of a Lock)
                        usingStatement.Expression != null &&
                        usingStatement.Expression.GetType() == typeof(IdentifierNameSyntax) &&
                        Utility.isUsingStatementDisposingObject(x, usingStatement, semanticModel)))
                        usingStatements.Push(usingStatement);
                    continue;
                }

                MemberAccessExpressionSyntax memberAccessSyntax = expression as MemberAccessExpressionSyntax;
                if (memberAccessSyntax == null)
                    continue;

                ExpressionSyntax expressionSyntax = memberAccessSyntax.Expression;
                string expressionName = memberAccessSyntax.Name.Identifier.ValueText;

                InvocationExpressionSyntax parentInvocationSyntax = memberAccessSyntax.Parent as InvocationExpressionSyntax;

                if (parentInvocationSyntax != null)
                {
                    // Is this the modifier creation itself?
                    if (parentInvocationSyntax == invocation)
                    {
                        // Creating the modifier with no active lock is reported at once and ends
                        // the scan.
                        if (!LockCalled)
                        {
                            // --- If we are working on this Document outside of a using statement, we can flag this immediately as a warning.
                            issue = true;
                            issueSpan = parentInvocationSyntax.Span;
                            break;
                        }
                        // Covered by a manual lock whose Status has not been checked, so the
                        // weaker status warning is recorded once.
                        if (!(DocLockAndUnlockOutsideUsingStatementFound || noLocking))
                        {
                            DocLockAndUnlockOutsideUsingStatementFound = true;
                            definedWarning = parentInvocationSyntax.Span;
                        }
                        continue;
                    }

                    // The receiver must be syntactically equivalent to the target, so
                    // doc.LockDocument() matches doc but not another expression yielding the same
                    // object.
                    if (targetObjectExpression.IsEquivalentTo(expressionSyntax, true) && expressionName == ClassLockMethodName)
                    {
                        // --- Now go ahead and set our flag.  Lock called on Object
                        LockCalled = true;
                        lockingVariableSymbol = Utility.getVariableSetToInvocation(parentInvocationSyntax, semanticModel);
                        if (lockingVariableSymbol != null)
                            lockedVariables.Add(lockingVariableSymbol);

                        // A lock after the status warning is already recorded leaves noLocking
                        // unchanged.
                        if (!DocLockAndUnlockOutsideUsingStatementFound)
                            noLocking = false;
                    }

                    if (!(expressionSyntax is IdentifierNameSyntax expressionIdentifier))
                    {
                        continue;
                    }
                    //..otherwise we do one last check if this is the variable we are looking for
                    ISymbol symbolInfo = semanticModel.GetSymbolInfo(expressionIdentifier).Symbol;
                    // Later calls on the stored modifier variable also need an active lock.
                    if (variableSetToInvocation != null && symbolInfo == variableSetToInvocation)
                    {
                        if (ExplicitlySpecifiedInvocationsOnModifierToLock == null || ExplicitlySpecifiedInvocationsOnModifierToLock.Contains(expressionName))
                        {
                            if (!LockCalled)
                            {
                                // --- If we are working on this Document outside of a using statement, we can flag this immediately as a warning.
                                issue = true;
                                issueSpan = parentInvocationSyntax.Span;
                                break;
                            }
                            else if (!(DocLockAndUnlockOutsideUsingStatementFound || noLocking))
                            {
                                DocLockAndUnlockOutsideUsingStatementFound = true;
                                definedWarning = parentInvocationSyntax.Span;
                            }
                        }
                    }

                    // Calling Release or Dispose on the stored lock variable ends the lock for
                    // later nodes.
                    if (LockCalled && lockedVariables.Contains(symbolInfo) && ClassReleaseMethodNames.Contains(expressionName))
                        LockCalled = false;
                }
                else if (!DocLockAndUnlockOutsideUsingStatementFound)
                {
                    // If the lock status is checked on the locking variable, no warning is needed.
                    if (!(expressionSyntax is IdentifierNameSyntax expressionIdentifier) || lockingVariableSymbol == null)
                    {
                        continue;
                    }
                    ISymbol symbolInfo = semanticModel.GetSymbolInfo(expressionIdentifier).Symbol;
                    if (lockingVariableSymbol != null && lockingVariableSymbol == symbolInfo)
                        noLocking = true;
                }


                // --- Stop as soon as an issue has been found
                if (issue)
                    break;
            }
            // Both warnings may be returned, but an issue normally ends the scan before a status
            // warning is recorded for the same use.
            if (DocLockAndUnlockOutsideUsingStatementFound)
            {
                yield return new CodeIssue(CodeIssueKind.Warning, CodeIssueIdentifier, WARNING_DISCRIPTION, definedWarning, srcText);
            }

            if (issue)
            {
                yield return new CodeIssue(CodeIssueKind, CodeIssueIdentifier, IssueDescription, issueSpan, srcText);
            }
        }

        public override IEnumerable<Type> SyntaxNodeTypes
        {
            get { yield return typeof(InvocationExpressionSyntax); }
        }

        /// <summary>
        /// Determines whether a using statement is locking on the target object.
        /// </summary>
        /// <param name="usingStatement"></param>
        /// <param name="objectExpression">Object needed to lock</param>
        /// <param name="semanticModel">The semantic model used to look up symbols.</param>
        /// <returns>True if locking</returns>
        private bool isUsingStatementLocking(UsingStatementSyntax usingStatement, ExpressionSyntax objectExpression, SemanticModel semanticModel)
        {
            if (usingStatement.Declaration != null)
            {
                foreach (VariableDeclaratorSyntax variableDeclarationSyntax in usingStatement.Declaration.Variables)
                {
                    if (variableDeclarationSyntax.Initializer != null)
                    {
                        if (variableDeclarationSyntax.Initializer.Value is InvocationExpressionSyntax invocationSyntax)
                        {
                            // The receiver is matched syntactically against the target expression,
                            // not by symbol.
                            if (invocationSyntax.Expression is MemberAccessExpressionSyntax memberSyntax
                                && memberSyntax.Expression.IsEquivalentTo(objectExpression, true)
                                && memberSyntax.Name.Identifier.ValueText == ClassLockMethodName)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            else if (usingStatement.Expression != null)
            {
                if (usingStatement.Expression is AssignmentExpressionSyntax assignmentSyntax)
                {
                    if (assignmentSyntax.Kind() != SyntaxKind.SimpleAssignmentExpression)
                        return false;

                    var invocationSyntax = assignmentSyntax.Right as InvocationExpressionSyntax;
                    if (invocationSyntax == null)
                        return false;
                    MemberAccessExpressionSyntax memAccessExpression = invocationSyntax.Expression as MemberAccessExpressionSyntax;
                    if (memAccessExpression != null && memAccessExpression.Expression.IsEquivalentTo(objectExpression, true)
                        && memAccessExpression.Name.Identifier.ValueText == ClassLockMethodName)
                    {
                        return true;
                    }
                }
                else
                {
                    var usingStatementInvocationSyntax = usingStatement.Expression as InvocationExpressionSyntax;
                    if (usingStatementInvocationSyntax == null)
                        return false;

                    MemberAccessExpressionSyntax memberAccessExpression = usingStatementInvocationSyntax.Expression as MemberAccessExpressionSyntax;
                    if (memberAccessExpression != null && memberAccessExpression.Expression.IsEquivalentTo(objectExpression, true)
                        && memberAccessExpression.Name.Identifier.ValueText == ClassLockMethodName)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
