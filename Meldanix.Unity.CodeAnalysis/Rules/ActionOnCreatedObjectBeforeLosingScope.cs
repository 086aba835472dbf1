/*
 * Reports created objects (from new, a call or a cast) that leave their scope without a required
 * action, such as Dispose, being taken on them. GetIssues sorts cases by where the value lands:
 * discarded, returned, passed as an argument, assigned, declared or iterated. For a variable, it
 * then walks the non-block statements of a search scope in order and asks the subclass's
 * GetActionExecutionOnObjectBeforeLosingScope for the action, noting along the way whether the
 * variable is returned. Subclasses decide which types count through VerifyNodeInTargetType, and
 * they set the two protected flags that turn on the disposal checks and the lookup inside called
 * methods.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.Text;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Meldanix.Unity.CodeAnalysis.Rules
{
    /// <summary>
    /// A subclass supplies the type test and the action search, and sets isDisposingObjectAction
    /// and stepIntoInvocationMethodToDetectAction, which GetIssues reads and which default to
    /// false.
    /// </summary>
    abstract class ActionOnCreatedObjectBeforeLosingScope : CodeIssueProvider
    {
        protected static readonly string DISPOSE_METHOD_NAME = "Dispose";
        /// <summary>
        /// When true, an enclosing using statement counts as the action, a reassignment ends the
        /// search, and an action found inside a try block must also appear in a finally block.
        /// </summary>
        protected bool isDisposingObjectAction;
        /// <summary>
        /// When true, an object passed directly as an argument is looked up in the callee's source
        /// body; when false, such arguments are never reported.
        /// </summary>
        protected bool stepIntoInvocationMethodToDetectAction;
        /// <summary>
        /// Decides whether a node gives an object of the tracked type; it is also applied to
        /// foreach types and to return and yield expressions.
        /// </summary>
        protected abstract bool VerifyNodeInTargetType(SyntaxNode node, SemanticModel semanticModel);
        /// <summary>
        /// Returns the node where the action is taken on variableSymbol within scope, or null;
        /// startoffNode is the node that received the object, and only the main statement walk
        /// passes it.
        /// </summary>
        protected abstract SyntaxNode GetActionExecutionOnObjectBeforeLosingScope(SemanticModel semanticModel, ISymbol variableSymbol, SyntaxNode scope, SyntaxNode startoffNode = null);
        /// <summary>
        /// The node kinds this provider registers for, each of which can produce an object
        /// reference.
        /// </summary>
        public override IEnumerable<Type> SyntaxNodeTypes
        {
            get
            {
                return new[]
                {
                    typeof(InvocationExpressionSyntax),
                    typeof(ObjectCreationExpressionSyntax),
                    typeof(CastExpressionSyntax)
                };
            }
        }
        
        /// <summary>
        /// Most branches end either silently or with one issue at node's span; only the finally
        /// check reports at the action's span instead.
        /// </summary>
        protected override IEnumerable<CodeIssue> GetIssues(SyntaxNode node, SemanticModel semanticModel, SourceText srcText)
        {
            if (VerifyNodeInTargetType(node, semanticModel) == false)
            {
                yield break;
            }

            // The parent decides what happens to the value; with no parent there is nothing to
            // sort, so no issue.
            var nearestMeaningfulParent = Utility.getNearestMeaningfulParent(node);
            if (nearestMeaningfulParent == null)
            {
                yield break;
            }

            // Returned or yielded values pass to the caller, which takes over the action.
            if (nearestMeaningfulParent.GetType() == typeof(ReturnStatementSyntax) ||
                nearestMeaningfulParent.GetType() == typeof(YieldStatementSyntax))
            {
                yield break;
            }

            // As a standalone statement, e.g. "new Foo();", the result is discarded, so nothing
            // can ever act on it.
            if (nearestMeaningfulParent.GetType() == typeof(ExpressionStatementSyntax))
            {
                yield return new CodeIssue(CodeIssueKind, CodeIssueIdentifier, IssueDescription, node.Span, srcText);
                yield break;
            }

            // A using statement disposes its resource itself, so the disposal rule is met.
            if (nearestMeaningfulParent.GetType() == typeof(UsingStatementSyntax) && isDisposingObjectAction == true)
            {
                yield break;
            }

            // Requires the shape argument, then argument list, then owner, so Parent.Parent below
            // is the call or creation receiving the argument.
            if (nearestMeaningfulParent is ArgumentSyntax objectAsArg &&
                objectAsArg.Parent != null && objectAsArg.Parent.Kind() == SyntaxKind.ArgumentList &&
                objectAsArg.Parent.Parent != null)
            {
                if (nearestMeaningfulParent.Parent.Parent is InvocationExpressionSyntax invocationPassedInto &&
                    stepIntoInvocationMethodToDetectAction == true)
                {
                    // If no action is found in the callee body, or the callee has no source body,
                    // as for a method from a referenced assembly, the object is reported.
                    var foundActionExecutionOnVariable = getActionExecutionOnObjectBeforeLosingScopeWithinMethodSteppedIn(semanticModel, objectAsArg, invocationPassedInto);
                    if (foundActionExecutionOnVariable == null)
                    {
                        yield return new CodeIssue(CodeIssueKind, CodeIssueIdentifier, IssueDescription, node.Span, srcText);
                    }
                }
                // Arguments to object creations, and any argument when stepping is off, end here
                // without an issue.
                yield break;
            }

            ISymbol variableSymbol = null;
            SyntaxNode parentStatement = null;
            SyntaxNode scope = null;
            if (nearestMeaningfulParent.GetType() == typeof(AssignmentExpressionSyntax))
            {
                var assignmentExpression = nearestMeaningfulParent as AssignmentExpressionSyntax;
                // Compound assignments such as "+=" are ignored.
                if (assignmentExpression.Kind() != SyntaxKind.SimpleAssignmentExpression)
                {
                    yield break;
                }
                // Utility resolves the assigned variable's symbol and the scope to search;
                // associatedObject is not used here.
                scope = Utility.getScopeOfVarAssignedTo(semanticModel, assignmentExpression, out variableSymbol, out SyntaxNode associatedObject);
            }
            else if (nearestMeaningfulParent.GetType() == typeof(EqualsValueClauseSyntax))
            {
                var variableDeclarator = nearestMeaningfulParent.Parent as VariableDeclaratorSyntax;
                if (variableDeclarator == null)
                {
                    yield break;
                }
                // For "Foo x = new Foo();", the declarator gives the symbol x.
                variableSymbol = semanticModel.GetDeclaredSymbol(variableDeclarator);
                parentStatement = Utility.getNearestStatementParent(nearestMeaningfulParent);
                if (parentStatement == null)
                {
                    yield break;
                }
                // because "for (var x = 0;...)" doesn't fall under ForStatementSyntax
                if (parentStatement.GetType() == typeof(ForStatementSyntax))
                {
                    scope = parentStatement;
                }
                else if (parentStatement.GetType() == typeof(UsingStatementSyntax))
                {
                    // A variable declared in a using header lives only inside the using statement,
                    // so the statement itself is the scope.
                    scope = parentStatement;
                }
                else
                {
                    // An ordinary local declaration lives in the enclosing block, so the
                    // statement's parent is the scope.
                    scope = parentStatement.Parent;
                }
            }
            else if (nearestMeaningfulParent.GetType() == typeof(ForEachStatementSyntax))
            {
                var forEachStatement = nearestMeaningfulParent as ForEachStatementSyntax;
                // in foreach the type name binding is not part of the collection, therefore not SyntaxKind.IdentifierNameSyntax
                if (VerifyNodeInTargetType(forEachStatement.Type, semanticModel) == false)
                {
                    yield return new CodeIssue(CodeIssueKind, CodeIssueIdentifier, IssueDescription, node.Span, srcText);
                    yield break;
                }

                // The loop variable is the tracked symbol, and only the loop body is its scope.
                variableSymbol = semanticModel.GetDeclaredSymbol(forEachStatement);
                scope = forEachStatement.Statement;
            }
            else
            {
                // Any other parent leaves no variable to track, so the object is reported.
                yield return new CodeIssue(CodeIssueKind, CodeIssueIdentifier, IssueDescription, node.Span, srcText);
                yield break;
            }

            // Without a resolved scope or symbol the analysis cannot go on and stays silent.
            if (scope == null || variableSymbol == null)
            {
                yield break;
            }

            // Only the declaration branch has already found the statement; the assignment and
            // foreach branches look it up here.
            if (parentStatement == null)
            {
                parentStatement = Utility.getNearestStatementParent(nearestMeaningfulParent);
                if (parentStatement == null)
                {
                    yield break;
                }
            }

            // A return or yield return of a tracked-type expression hands the object to the
            // caller, so no issue.
            if (parentStatement is ReturnStatementSyntax rst &&
                VerifyNodeInTargetType(rst.Expression, semanticModel))
            {
                yield break;
            }

            if (parentStatement is YieldStatementSyntax yst &&
                VerifyNodeInTargetType(yst.Expression, semanticModel))
            {
                yield break;
            }

            // The body of the enclosing method or property accessor bounds the search.
            var currentMethodBlock = Utility.getMethodOrPropertyAccessorBodyBlockParent(nearestMeaningfulParent);

            SyntaxNode searchScope = currentMethodBlock;
            // Switches to the variable's own scope when Utility.isUnderTheScope holds for the pair
            // (scope, method body); otherwise the method body is searched.
            if (Utility.isUnderTheScope(scope, searchScope))
            {
                searchScope = scope;
            }

            // found starts as Utility.isUnderTheScope(searchScope, parentStatement); when true,
            // every statement from the start of the search scope is checked, otherwise the walk
            // skips ahead to parentStatement.
            bool found = Utility.isUnderTheScope(searchScope, parentStatement);
            if (isDisposingObjectAction == true)
            {
                // An enclosing using that disposes this variable becomes the whole search scope,
                // searched from its start.
                UsingStatementSyntax parentUsingStatement = Utility.getNearestUsingStatementParentDisposingGivenObject(nearestMeaningfulParent, variableSymbol, semanticModel);
                if (parentUsingStatement != null)
                {
                    searchScope = parentUsingStatement;
                    found = true;
                }
            }

            SyntaxNode foundActionExecutionStatement = null;
            bool foundReturnStatement = false;
            // A pre-order traversal yields statements in source order; blocks are dropped because
            // their inner statements are visited anyway.
            var searchStatements = searchScope.DescendantNodesAndSelf().OfType<StatementSyntax>()
                .Where(statement => statement.Kind() != SyntaxKind.Block);
            foreach (var statement in searchStatements)
            {
                // Once parentStatement is reached, found stays true, so every later statement is
                // checked.
                if (found == false)
                {
                    if (statement != parentStatement)
                    {
                        continue;
                    }
                    found = true;
                }

                // The first statement holding the action ends the walk, and that node is kept for
                // the finally check below.
                foundActionExecutionStatement = GetActionExecutionOnObjectBeforeLosingScope(semanticModel, variableSymbol, statement, nearestMeaningfulParent);
                if (foundActionExecutionStatement != null)
                {
                    break;
                }

                // if variable returned as part of return or yield return of some method, other method may take responsibility to release it eventually
                if (isDisposingObjectAction == true &&
                    Utility.isVariableReAssignedWithinScope(semanticModel, variableSymbol, statement, nearestMeaningfulParent as AssignmentExpressionSyntax))
                {
                    // A reassignment replaces the tracked object, so the walk stops here with no
                    // action found.
                    break;
                }

                // A return does not stop the walk, since a later action can still be found, but a
                // return alone is enough to suppress the issue.
                if (foundReturnStatement == false && isVariableBeingReturned(semanticModel, statement, variableSymbol))
                {
                    foundReturnStatement = true;
                }
            }

            // Example: "var s = new S(); try { s.Use(); s.Dispose(); } catch {}" finds Dispose in
            // a try block whose try has no finally, so a warning is raised at the Dispose call
            // instead of an issue at node.
            if (foundActionExecutionStatement != null && isDisposingObjectAction == true)
            {
                // found dispose statement, but dispose should be called outside of try block as a finally statement
                var parentTryStatements = getAllParentTryStatementsWithNodeInTryblock(foundActionExecutionStatement);
                if (parentTryStatements.Any())
                {
                    bool foundDisposeInFinallyStatement = false;
                    foreach (var tryStatement in parentTryStatements)
                    {
                        // One enclosing try whose finally block also holds the action is enough,
                        // even though the action in the try block stays.
                        if (tryStatement.Finally != null &&
                            GetActionExecutionOnObjectBeforeLosingScope(semanticModel, variableSymbol, tryStatement.Finally) != null)
                        {
                            foundDisposeInFinallyStatement = true;
                            break;
                        }
                    }
                    if (foundDisposeInFinallyStatement == false)
                    {
                        yield return new CodeIssue(CodeIssueKind.Warning, CodeIssueIdentifier,
                                            ReleaseObjectBeforeLosingScope.WARNING_MASSAGE_CONSIDERING_DISPOSE_IN_FINALLY_BLOCK, foundActionExecutionStatement.Span, srcText);
                        yield break;
                    }
                }
            }

            // Neither an action nor a return of the variable was found.
            if (foundActionExecutionStatement == null && foundReturnStatement == false)
            {
                if (variableSymbol.Kind == SymbolKind.Field || variableSymbol.Kind == SymbolKind.Property)
                {
                    // if property or field search through class methods, may be Dispose is specified in the other method
                    var methodDeclarationsInScope = scope.DescendantNodes().OfType<BaseMethodDeclarationSyntax>()
                                                         .Where(methodDeclaration => (methodDeclaration.Body != null) && (methodDeclaration.Body != currentMethodBlock));
                    // For fields and properties, every other method body under scope is searched
                    // as well, since another member may take the action; methods without a block
                    // Body are skipped.
                    foreach (var methodDeclaration in methodDeclarationsInScope)
                    {
                        foundActionExecutionStatement = GetActionExecutionOnObjectBeforeLosingScope(semanticModel, variableSymbol, methodDeclaration.Body);
                        if (foundActionExecutionStatement != null)
                        {
                            break;
                        }
                    }
                    if (foundActionExecutionStatement == null)
                    {
                        yield return new CodeIssue(CodeIssueKind, CodeIssueIdentifier, IssueDescription, node.Span, srcText);
                        yield break;
                    }
                }
                else
                {
                    // A local cannot be reached from other methods, so the object is reported.
                    yield return new CodeIssue(CodeIssueKind, CodeIssueIdentifier, IssueDescription, node.Span, srcText);
                    yield break;
                }
            }
        }
        /// <summary>
        /// Maps the argument to the callee's parameter and asks the subclass for the action on that
        /// parameter in the body of each source declaration; returns the first node found, or null.
        /// </summary>
        private SyntaxNode getActionExecutionOnObjectBeforeLosingScopeWithinMethodSteppedIn(SemanticModel semanticModel, ArgumentSyntax objectAsArg, InvocationExpressionSyntax invocationPassedInto)
        {
            var methodSymbol = semanticModel.GetSymbolInfo(invocationPassedInto).Symbol as IMethodSymbol;
            if (methodSymbol != null &&
                Utility.TryGetCorrespondingParameter(semanticModel, objectAsArg, invocationPassedInto, out IParameterSymbol parameterSymbol))
            {
                foreach (var declarationSR in methodSymbol.DeclaringSyntaxReferences)
                {
                    if (declarationSR.GetSyntax() is BaseMethodDeclarationSyntax calleeMethodDeclaration &&
                        calleeMethodDeclaration.Body != null)
                    {
                        // A semantic model is bound to one syntax tree, so a callee declared in
                        // another tree needs its own model from the compilation.
                        var calleeSemanticModel = calleeMethodDeclaration.SyntaxTree == semanticModel.SyntaxTree
                            ? semanticModel
                            : semanticModel.Compilation.GetSemanticModel(calleeMethodDeclaration.SyntaxTree);
                        var foundActionExecutionStatement = GetActionExecutionOnObjectBeforeLosingScope(calleeSemanticModel, parameterSymbol, calleeMethodDeclaration.Body);
                        if (foundActionExecutionStatement != null)
                        {
                            // its possible that callee is taking responsibility
                            return foundActionExecutionStatement;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Walks up from node to the first member declaration, collecting each try statement whose
        /// try block contains node, innermost first; a null node gives an empty list.
        /// </summary>
        private List<TryStatementSyntax> getAllParentTryStatementsWithNodeInTryblock(SyntaxNode node)
        {
            List<TryStatementSyntax> parentTyrStatements = new List<TryStatementSyntax>();
            if (node == null)
            {
                return parentTyrStatements;
            }
            var currentNode = node;
            while (currentNode.Parent != null)
            {
                var block = currentNode as BlockSyntax;
                // Only a block directly under a TryStatementSyntax is a try block; catch and
                // finally blocks sit under their clause nodes.
                if (block != null && block.Parent.GetType() == typeof(TryStatementSyntax))
                {
                    parentTyrStatements.Add(block.Parent as TryStatementSyntax);
                }

                // Stops at the first member declaration above node.
                if (currentNode is MemberDeclarationSyntax)
                {
                    break;
                }
                currentNode = currentNode.Parent;
            }
            return parentTyrStatements;
        }
        /// <summary>
        /// True when statement, or any statement inside it, returns a tracked-type expression where
        /// an identifier bound to variableSymbol has that return as its nearest meaningful parent,
        /// e.g. "return x;" for variable x.
        /// </summary>
        private bool isVariableBeingReturned(SemanticModel semanticModel, StatementSyntax statement, ISymbol variableSymbol)
        {
            // search in scope for return statement returning variableSymbol
            var returnStatements = statement.DescendantNodesAndSelf().OfType<ReturnStatementSyntax>().Where(st => st.GetType() == typeof(ReturnStatementSyntax));
            foreach (ReturnStatementSyntax returnSt in returnStatements)
            {
                if (returnSt.Expression != null && VerifyNodeInTargetType(returnSt.Expression, semanticModel))
                {
                    // Only identifiers whose nearest meaningful parent is this return statement
                    // count; identifiers tied to some other parent inside the expression are
                    // ignored.
                    var idNamesOfInterest = returnSt.Expression.DescendantNodesAndSelf()
                                                .OfType<IdentifierNameSyntax>()
                                                .Where(identifierName => Utility.getNearestMeaningfulParent(identifierName) == returnSt);
                    foreach (var identifierName in idNamesOfInterest)
                    {
                        var associatedVariableSymbol = semanticModel.GetSymbolInfo(identifierName).Symbol;
                        if (variableSymbol != null && associatedVariableSymbol == variableSymbol)
                        {
                            return true;
                        }
                    }
                }
            }

            // The same test for yield statements; "yield break" has no expression and is skipped.
            var yReturnStatements = statement.DescendantNodesAndSelf().OfType<YieldStatementSyntax>().Where(st => st.GetType() == typeof(YieldStatementSyntax));
            foreach (YieldStatementSyntax returnSt in yReturnStatements)
            {
                if (returnSt.Expression != null && VerifyNodeInTargetType(returnSt.Expression, semanticModel))
                {
                    var idNamesOfInterest = returnSt.Expression.DescendantNodesAndSelf()
                                                .OfType<IdentifierNameSyntax>()
                                                .Where(identifierName => Utility.getNearestMeaningfulParent(identifierName) == returnSt);
                    foreach (var identifierName in idNamesOfInterest)
                    {
                        var associatedVariableSymbol = semanticModel.GetSymbolInfo(identifierName).Symbol;
                        if (variableSymbol != null && associatedVariableSymbol == variableSymbol)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
