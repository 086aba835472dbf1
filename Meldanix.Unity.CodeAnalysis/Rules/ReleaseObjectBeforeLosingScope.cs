/*
 * Supplies the checks for warning rule OB2003, which is about DocumentLock and BatchLock objects
 * being released before they lose scope. VerifyNodeInTargetType decides which nodes are checked,
 * and the scan overload decides whether a release was found. The scan walks invocations, `=`
 * assignments and using statements in source order. It accepts a direct Release or dispose call on
 * the variable, or a using statement that disposes it. It also recurses into the body of any
 * source method the variable is passed to, and a shared list of visited parameters keeps that
 * recursion finite.
 */
using Meldanix.Localization;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Meldanix.Unity.CodeAnalysis.Rules
{
    internal sealed class ReleaseObjectBeforeLosingScope : ActionOnCreatedObjectBeforeLosingScope
    {
        /// <summary>
        /// Localized text looked up by its resource key once, when the type is first initialized.
        /// </summary>
        internal static readonly string WARNING_MASSAGE_CONSIDERING_DISPOSE_IN_FINALLY_BLOCK =
            Strings.GetString("STR_CA_CODE_ISSUE_DESC_CONSIDER_DISPOSE_IN_FINALLY_BLOCK");

        /// <summary>
        /// Only these two types count; each one is resolved by Type.FullName in the analysed
        /// compilation and compared by symbol identity.
        /// </summary>
        private static readonly IEnumerable<Type> TargetClassTypes = new[] { typeof(DocumentLock), typeof(BatchLock) };
        private static readonly Type IDisposableType = typeof(IDisposable);

        /// <summary>
        /// The method name counted as a release; the scan also accepts DISPOSE_METHOD_NAME because
        /// isDisposingObjectAction is set.
        /// </summary>
        private string TargetActionName => "Release";

        public override CodeIssueKind CodeIssueKind => CodeIssueKind.Warning;

        public override string CodeIssueIdentifier => "OB2003";

        public override string IssueDescription => Strings.GetString("STR_CA_CODE_ISSUE_DESC_RELEASE_LOCK_BEFORE_LOSING_SCOPE");

        internal ReleaseObjectBeforeLosingScope() : base()
        {
            // Lets the scan count a using statement that disposes the variable, and a call by
            // DISPOSE_METHOD_NAME, as a release.
            isDisposingObjectAction = true;
            stepIntoInvocationMethodToDetectAction = true;
        }

        /// <summary>
        /// True only when the node's type implements IDisposable and is exactly DocumentLock or
        /// BatchLock; a type derived from either does not match, because the test is symbol
        /// identity and not assignability.
        /// </summary>
        protected override bool VerifyNodeInTargetType(SyntaxNode node, SemanticModel semanticModel)
        {
            ITypeSymbol t = semanticModel.GetTypeInfo(node).Type;
            if (t == null || !IsIDisposibleType(t, semanticModel))
            {
                return false;
            }

            foreach (var type in TargetClassTypes)
            {
                var targetTypeSymbol = semanticModel.Compilation.GetTypeByMetadataName(type.FullName);
                // The object casts force reference comparison; both symbols come from the same
                // compilation.
                if (targetTypeSymbol != null && (object)targetTypeSymbol == (object)t)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Check if given type is or implements/inherits IDisposible interface.
        /// </summary>
        private bool IsIDisposibleType(ITypeSymbol expressionReturningType, SemanticModel semanticModel)
        {
            // If the compilation cannot resolve System.IDisposable, no type passes, so
            // VerifyNodeInTargetType is false for every node.
            var iDisposibleType = semanticModel.Compilation.GetTypeByMetadataName(IDisposableType.FullName);
            if (iDisposibleType == null)
            {
                return false;
            }

            // AllInterfaces covers interfaces inherited through base types and other interfaces,
            // not only those declared directly.
            return expressionReturningType.AllInterfaces.Contains(iDisposibleType);
        }

        protected override SyntaxNode GetActionExecutionOnObjectBeforeLosingScope(
            SemanticModel semanticModel,
            ISymbol variableSymbol,
            SyntaxNode scope,
            SyntaxNode startoffNode = null)
        {
            // A fresh list for each top-level search, so a parameter visited in an earlier
            // analysis is not skipped here.
            List<IParameterSymbol> methodParametersHasBeenChecked = new List<IParameterSymbol>();

            return GetActionExecutionOnObjectBeforeLosingScope(
                semanticModel,
                variableSymbol,
                scope,
                startoffNode,
                ref methodParametersHasBeenChecked);
        }

        /// <summary>
        /// Recursively searches for calls to "Release" on the given variable that are about to lose scope.
        /// If it is possible that Release is called in a class, this method will look at the source for that class.
        /// </summary>
        /// <param name="semanticModel">Semantic model for the scope in which we are searching for calls to "Release."</param>
        /// <param name="variableSymbol">Symbol for the variable on which to search for calls to Release.</param>
        /// <param name="scope">Scope to check for calls to "Release."</param>
        /// <param name="startoffNode">Search for "Release" calls after this node.</param>
        /// <param name="methodParametersHasBeenChecked">All the parameters, passed into this method, those have been checked in the previous run.</param>
        /// <returns>Found "Release" on given variable that is about to lose scope, or null if it was not called or not found.</returns>
        private SyntaxNode GetActionExecutionOnObjectBeforeLosingScope(
            SemanticModel semanticModel,
            ISymbol variableSymbol,
            SyntaxNode scope,
            SyntaxNode startoffNode,
            ref List<IParameterSymbol> methodParametersHasBeenChecked)
        {
            // The latest using statement found disposing the variable; once it is set, reaching a
            // node outside it ends the scan with that using as the result.
            UsingStatementSyntax disposableObjectOutOfScopeSyntaxNode = null;

            if (scope is UsingStatementSyntax usingStatementSyntaxNode &&
                isDisposingObjectAction &&
                Utility.isUsingStatementDisposingObject(variableSymbol, usingStatementSyntaxNode, semanticModel))
            {
                disposableObjectOutOfScopeSyntaxNode = usingStatementSyntaxNode;
            }

            // DescendantNodesAndSelf is pre-order, so the list follows source order with a parent
            // before its children. The exact type tests exclude subclasses, and only plain `=`
            // assignments are kept, so `+=` never resets the search.
            List<SyntaxNode> validInvocationExpressionsOrAssignments = scope.DescendantNodesAndSelf().OfType<SyntaxNode>().Where(expression =>
                expression.GetType() == typeof(InvocationExpressionSyntax) || (expression.GetType() == typeof(AssignmentExpressionSyntax) && expression.Kind() == Microsoft.CodeAnalysis.CSharp.SyntaxKind.SimpleAssignmentExpression) || expression.GetType() == typeof(UsingStatementSyntax)
            ).ToList();

            // If a start node is specified, limit invocations location to the part after start node.
            // Index of -1 means start node isn't in the scope.
            if (startoffNode != null)
            {
                int indexOfStartoffNode = validInvocationExpressionsOrAssignments.IndexOf(startoffNode);

                if (indexOfStartoffNode != -1)
                {
                    // Example: for a list [A, B, C, D] with startoffNode B at index 1, GetRange(2,
                    // 4 - 1 - 1) keeps [C, D].
                    validInvocationExpressionsOrAssignments = validInvocationExpressionsOrAssignments.GetRange(indexOfStartoffNode + 1, validInvocationExpressionsOrAssignments.Count - indexOfStartoffNode - 1);
                }
            }

            foreach (var expression in validInvocationExpressionsOrAssignments)
            {
                // If we have already started a using statement disposing variable,
                // and we come across an expression that is not in that using statement disposable object,
                // then return the result.
                if (disposableObjectOutOfScopeSyntaxNode != null && !Utility.isUnderTheScope(expression, disposableObjectOutOfScopeSyntaxNode))
                {
                    return disposableObjectOutOfScopeSyntaxNode;
                }

                if (expression is UsingStatementSyntax usingStatement &&
                    isDisposingObjectAction &&
                    Utility.isUsingStatementDisposingObject(variableSymbol, usingStatement, semanticModel))
                {
                    disposableObjectOutOfScopeSyntaxNode = usingStatement;
                }

                if (expression is InvocationExpressionSyntax syntaxNode)
                {
                    if (syntaxNode.Expression is MemberAccessExpressionSyntax memberAccess)
                    {
                        string memberName = memberAccess.Name.Identifier.ValueText;
                        // `lockObj.Release()` matches, but `this.lockObj.Release()` does not,
                        // because the receiver must be a bare identifier.
                        if (memberName == TargetActionName ||
                            (isDisposingObjectAction && memberName == DISPOSE_METHOD_NAME))
                        {
                            if (memberAccess.Expression is IdentifierNameSyntax identifierExpression)
                            {
                                ISymbol identifierSymbol = semanticModel.GetSymbolInfo(identifierExpression).Symbol;
                                if (variableSymbol != null && (object)identifierSymbol == (object)variableSymbol)
                                {
                                    return syntaxNode;
                                }
                            }
                        }
                    }

                    // If this invocation passes our lock to a local method, check the local method.
                    foreach (var argument in syntaxNode.ArgumentList.Arguments)
                    {
                        if (argument.Expression == null) continue;

                        // Takes the first identifier whose nearest meaningful parent, as
                        // Utility.getNearestMeaningfulParent judges it, is the argument itself, so
                        // identifiers nested deeper inside the argument expression are ignored.
                        IdentifierNameSyntax identifierExpression = argument.DescendantNodes().OfType<IdentifierNameSyntax>().Where(identifierName =>
                        {
                            SyntaxNode nearestMeaningfulParent = Utility.getNearestMeaningfulParent(identifierName);

                            return nearestMeaningfulParent == argument;
                        }).FirstOrDefault();

                        if (identifierExpression != null)
                        {
                            ISymbol identifierSymbol = semanticModel.GetSymbolInfo(identifierExpression).Symbol;

                            if (variableSymbol != null && (object)identifierSymbol == (object)variableSymbol)
                            {
                                IMethodSymbol methodSymbol = semanticModel.GetSymbolInfo(syntaxNode).Symbol as IMethodSymbol;

                                if (methodSymbol != null && Utility.TryGetCorrespondingParameter(
                                    semanticModel,
                                    argument,
                                    syntaxNode,
                                    out IParameterSymbol parameter) && !methodParametersHasBeenChecked.Contains(parameter))
                                {
                                    // The parameter is recorded before recursing, so a method that
                                    // passes the lock back to itself is not entered again. Because
                                    // the list is shared across branches, a second call that
                                    // passes the variable to the same parameter is not scanned
                                    // again.
                                    methodParametersHasBeenChecked.Add(parameter);

                                    foreach (var syntaxReference in methodSymbol.DeclaringSyntaxReferences)
                                    {
                                        // Only declarations with a block body are scanned.
                                        // Expression-bodied members give no result, and so do
                                        // methods from metadata, which have no syntax references.
                                        if (syntaxReference.GetSyntax() is BaseMethodDeclarationSyntax method && method.Body != null)
                                        {
                                            // A semantic model is bound to one syntax tree, so a
                                            // callee declared in another file needs its own model
                                            // from the compilation.
                                            SemanticModel methodSemanticModel = method.SyntaxTree == semanticModel.SyntaxTree
                                                ? semanticModel
                                                : semanticModel.Compilation.GetSemanticModel(method.SyntaxTree);
                                            // Scans the callee's whole body (null start node) with
                                            // the parameter standing for the variable; a release
                                            // found there is returned as this call's result.
                                            SyntaxNode found = GetActionExecutionOnObjectBeforeLosingScope(
                                                methodSemanticModel,
                                                parameter,
                                                method.Body,
                                                null,
                                                ref methodParametersHasBeenChecked);

                                            if (found != null)
                                            {
                                                return found;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (expression is AssignmentExpressionSyntax assignment)
                {
                    if (assignment.Left is IdentifierNameSyntax assigmentLeftIdentifier)
                    {
                        var assigmentLeftIdentifierSymbol = semanticModel.GetSymbolInfo(assigmentLeftIdentifier).Symbol;
                        if (assigmentLeftIdentifierSymbol != null && (object)assigmentLeftIdentifierSymbol == (object)variableSymbol)
                        {
                            // Reassigning the variable ends the search with no release found for
                            // the value it held before.
                            return null;
                        }
                    }
                }
            }

            // The scan ended while still inside the disposing using, so that using still counts as
            // the release.
            if (disposableObjectOutOfScopeSyntaxNode != null)
            {
                return disposableObjectOutOfScopeSyntaxNode;
            }

            return null;
        }
    }
}
