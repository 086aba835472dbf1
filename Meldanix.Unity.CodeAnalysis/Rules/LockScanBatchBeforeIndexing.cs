/*
 * Defines Roslyn analysis rules. Two of them ask the base LockObjectBeforeModifying to find calls
 * that need a ScanBatch lock. The first matches CreateIndexingBatch called on a ScanBatch
 * expression, with GetUnindexedDocuments as the explicitly listed call to lock. The second matches
 * CreateUnindexedDocumentModifier called on an UnindexedDocument, with ApplyChanges as the listed
 * call. It finds the batch to lock by tracing the document back through foreach headers,
 * declarations and simple assignments. MethodInvocationNotRecommended reports one issue for each
 * invocation node that a subclass's VerifyNodeInTarget accepts. Its one subclass flags
 * Diagnostics.Write or WriteIf calls whose last argument is built from a member of an exception
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Localization;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace Meldanix.Unity.CodeAnalysis.Rules
{
    /// <summary>
    /// Rule for ScanBatch indexing; the base class gets the lock and release method names, the
    /// creation check and the expression to lock from the overrides below.
    /// </summary>
    internal class LockScanBatchBeforeIndexing : LockObjectBeforeModifying
    {
        /// <summary>
        /// Protected and static so the derived modifier rule can resolve the same ScanBatch type
        /// when it traces back to the object to lock.
        /// </summary>
        static protected readonly Type _ClassTypeToLock = typeof(ScanBatch);
        /// <summary>
        /// Private, so the derived class's field of the same name does not replace it; each class's
        /// VerifyTargetClassModifierCreation reads its own list.
        /// </summary>
        static private readonly IEnumerable<String> _ClassModifierCreationMethodNames = new String[] { "CreateIndexingBatch" };

        internal LockScanBatchBeforeIndexing() : base()
        {
        }

        /// <summary>
        /// Reported as warning OB2002, with the description text looked up by resource key at each
        /// access.
        /// </summary>
        public override CodeIssueKind CodeIssueKind => CodeIssueKind.Warning;
        public override string CodeIssueIdentifier => "OB2002";
        public override string IssueDescription => Strings.GetString("STR_CA_CODE_ISSUE_DESCRIPTION_LOCK_SCANBATCH_BEFORE_INDEXING");

        protected override string ClassLockMethodName => "Lock";
        /// <summary>
        /// Either name counts as a release, so a Dispose call (for example at the end of a using
        /// block) is accepted as well as an explicit Release.
        /// </summary>
        protected override IEnumerable<string> ClassReleaseMethodNames => new string[] { "Release", "Dispose" };
        /// <summary>
        /// Iterator property, so each access yields a fresh one-element sequence.
        /// </summary>
        protected override IEnumerable<string> ExplicitlySpecifiedInvocationsOnModifierToLock
        {
            get
            {
                yield return "GetUnindexedDocuments";
            }
        }
        /// <summary>
        /// Accepts a member access only when its name is in the creation list and its receiver's
        /// static type is exactly ScanBatch; a subtype of ScanBatch does not match.
        /// </summary>
        protected override bool VerifyTargetClassModifierCreation(MemberAccessExpressionSyntax memberAccessExpression, SemanticModel semanticModel)
        {
            // Check if the expression is a method invocation
            // And if this method is CreateIndexingBatch
            String methodName = memberAccessExpression.Name.Identifier.ValueText;
            // A cheap name check before any semantic lookups, so most member accesses are rejected
            // early.
            if (!_ClassModifierCreationMethodNames.Contains(methodName))
            {
                return false;
            }

            // Make sure that the Expression is the target type
            var classType = semanticModel.Compilation.GetTypeByMetadataName(_ClassTypeToLock.FullName);
            // If ScanBatch cannot be resolved in the compilation under analysis, the rule never
            // matches.
            if (classType == null)
            {
                return false;
            }

            // GetTypeInfo returns a null Type for unresolved or erroneous expressions; these are
            // not matched.
            var typeInfo = semanticModel.GetTypeInfo(memberAccessExpression.Expression);
            if (typeInfo.Type == null)
            {
                return false;
            }

            // Symbol equality, not name equality: `batch.CreateIndexingBatch` matches only if
            // `batch` binds to the same ScanBatch symbol the compilation resolved.
            return classType == typeInfo.Type;
        }
        protected override ExpressionSyntax GetTargetObjectNeededToLock(MemberAccessExpressionSyntax invocation, SemanticModel semanticModel)
        {
            // For `batch.CreateIndexingBatch`, the receiver `batch` is itself the object to lock.
            return invocation.Expression;
        }
    }

    /// <summary>
    /// Same lock and release names as its base, but the creation call is made on an
    /// UnindexedDocument and the lock target is the ScanBatch that document came from.
    /// </summary>
    sealed internal class LockScanBatchBeforeMakingModifications : LockScanBatchBeforeIndexing
    {
        static private readonly Type _UnindexedDocumentClassType = typeof(UnindexedDocument);
        /// <summary>
        /// Used only to build the fallback expression `&lt;receiver&gt;.ScanBatch` when tracing
        /// finds no ScanBatch source.
        /// </summary>
        static private readonly String _PropertyNameScanBatch = "ScanBatch";
        static private readonly IEnumerable<String> _ClassModifierCreationMethodNames = new String[] { "CreateUnindexedDocumentModifier" };

        public override string IssueDescription => Strings.GetString("STR_CA_CODE_ISSUE_DESC_LOCK_SCANBATCH_BEFORE_MAKING_MOD");

        protected override IEnumerable<string> ExplicitlySpecifiedInvocationsOnModifierToLock
        {
            get
            {
                yield return "ApplyChanges";
            }
        }

        /// <summary>
        /// Same shape as the base check, but the receiver of CreateUnindexedDocumentModifier must
        /// be exactly UnindexedDocument.
        /// </summary>
        protected override bool VerifyTargetClassModifierCreation(MemberAccessExpressionSyntax memberAccessExpression, SemanticModel semanticModel)
        {
            String methodName = memberAccessExpression.Name.Identifier.ValueText;
            if (!_ClassModifierCreationMethodNames.Contains(methodName))
            {
                return false;
            }

            // Make sure that the Expression is the target type
            var classType = semanticModel.Compilation.GetTypeByMetadataName(_UnindexedDocumentClassType.FullName);
            if (classType == null)
            {
                return false;
            }

            var typeInfo = semanticModel.GetTypeInfo(memberAccessExpression.Expression);
            if (typeInfo.Type == null)
            {
                return false;
            }

            return classType == typeInfo.Type;
        }

        /// <summary>
        /// Returns the ScanBatch expression to lock for a `doc.CreateUnindexedDocumentModifier`
        /// access. Tracing order is: the foreach collection, then earlier declarations and
        /// assignments, then a synthesized `doc.ScanBatch`.
        /// </summary>
        protected override ExpressionSyntax GetTargetObjectNeededToLock(MemberAccessExpressionSyntax memberAccessExpression, SemanticModel semanticModel)
        {
            // Resolved again on each call; it is the type that traced expressions are compared
            // against.
            var classTypeToLock = semanticModel.Compilation.GetTypeByMetadataName(_ClassTypeToLock.FullName);

            // batch.CreateUnindexedDocumentModifier().IndexDocuments()
            // batch.GetUnindexedDocuments().Find(x).CreateUnindexedDocumentModifier().IndexDocument()
            if (memberAccessExpression.Expression is IdentifierNameSyntax variable)
            {
                // If the modifier is being initialized inside a foreach(UnindexedDocument doc in batch.GetUnindexedDocument()) scope,
                // then the lock object is the batch.
                Utility.getScopeOfVariable(semanticModel, variable,
                                           out _, out SyntaxNode localDeclarationNode);

                // Find if the variable is being defined in a foreach loop.
                if (localDeclarationNode is ForEachStatementSyntax localDeclarationInForeachLoop)
                {
                    // For `foreach (var doc in batch.GetUnindexedDocuments())`, this traces the
                    // collection expression: `batch.GetUnindexedDocuments()` has receiver `batch`
                    // of type ScanBatch, so `batch` is returned.
                    return backTraceSourceNodeInTypeWithinScope(localDeclarationInForeachLoop.Expression, classTypeToLock,
                                                                Utility.getMethodOrPropertyAccessorBodyBlockParent(localDeclarationInForeachLoop.Expression),
                                                                semanticModel);
                }
            }

            // Example: after `var d = batch.GetUnindexedDocuments().Find(x);`, tracing `d` reaches
            // that initializer. It then walks `...Find(x)`, then `batch.GetUnindexedDocuments()`,
            // and returns `batch`.
            ExpressionSyntax node = backTraceSourceNodeInTypeWithinScope(memberAccessExpression.Expression,
                                                                         classTypeToLock,
                                                                         Utility.getMethodOrPropertyAccessorBodyBlockParent(memberAccessExpression),
                                                                         semanticModel);
            if (node == null)
            {
                // WithName builds a new node that is not part of the analyzed tree:
                // `d.CreateUnindexedDocumentModifier` becomes `d.ScanBatch`.
                node = memberAccessExpression.WithName(SyntaxFactory.IdentifierName(_PropertyNameScanBatch));
            }
            return node;
        }

        // Input:
        //   expression: the node to backtrace.
        //   type: the target type.
        //   scope: the scope of where to search.
        // Output: The best expression to lock
        private ExpressionSyntax backTraceSourceNodeInTypeWithinScope(ExpressionSyntax expression,
                                                                      ITypeSymbol type,
                                                                      SyntaxNode scope,
                                                                      SemanticModel semanticModel)
        {
            // If the expression lies outside the given scope, the scope is replaced by the method
            // or accessor body that encloses the expression.
            if (!Utility.isUnderTheScope(expression, scope))
            {
                scope = Utility.getMethodOrPropertyAccessorBodyBlockParent(expression);
            }
            if (scope == null)
            {
                return null;
            }
            // Collects initializers, simple `=` assignments and the expression itself in
            // pre-order, then reverses the list. Nodes listed after the expression are then those
            // that precede it in the source, nearest first.
            List<SyntaxNode> allAssignmentExpressionsInScope = scope.DescendantNodesAndSelf().OfType<SyntaxNode>().Where(node => node.GetType() == typeof(EqualsValueClauseSyntax)
                || expression == node
                || (node.GetType() == typeof(AssignmentExpressionSyntax)
                && ((AssignmentExpressionSyntax)node).Kind() == SyntaxKind.SimpleAssignmentExpression)).Reverse().ToList();

            // If the expression is not in the list, IndexOf gives -1 and the range below starts at
            // 0, covering every collected node.
            int indexOfExpressionSyntax = allAssignmentExpressionsInScope.IndexOf(expression);
            allAssignmentExpressionsInScope = allAssignmentExpressionsInScope.GetRange(indexOfExpressionSyntax + 1, (allAssignmentExpressionsInScope.Count - indexOfExpressionSyntax - 1));
            // Only nodes before the expression are passed on, so a later assignment cannot be
            // taken as the expression's source.
            return traceSourceNodeInType(expression, type, allAssignmentExpressionsInScope, semanticModel);
        }
        // Input:
        //   expression: the node to backtrace
        //   type: the target type
        private ExpressionSyntax traceSourceNodeInType(ExpressionSyntax expression,
                                                       ITypeSymbol type,
                                                       List<SyntaxNode> allAssignmentExpressionsInScope, SemanticModel semanticModel)
        {
            // Input: The variable should be changed in scope and may end up in targetType through Assignments.
            // Pattern: variable --> Assignment One --> Assignment Two --> ... --> Assignment Last --> return one of the objects in targetType.
            // Output:  The node of the source of targetType.
            if (expression is IdentifierNameSyntax variable)
            {
                // The list runs nearest first, so the closest earlier assignment to the variable
                // is tried first; if its trace fails, older ones are tried.
                foreach (SyntaxNode node in allAssignmentExpressionsInScope)
                {
                    // Index of current node
                    int indexOfNode = allAssignmentExpressionsInScope.IndexOf(node);
                    // Match either assignment expression or: statement
                    if (node.GetType() == typeof(AssignmentExpressionSyntax))
                    {
                        // Get left expression
                        if (node is not AssignmentExpressionSyntax assignExpressionSyntax)
                        {
                            // Unreachable once the exact type test above passed; it only narrows
                            // the node to the assignment type.
                            continue;
                        }

                        if (assignExpressionSyntax.Kind() != SyntaxKind.SimpleAssignmentExpression)
                        {
                            continue;
                        }

                        // May match this identifier expression
                        if (assignExpressionSyntax.Left is not IdentifierNameSyntax leftSyntax
                            || !variable.IsEquivalentTo(leftSyntax)
                            || !(assignExpressionSyntax.Right.GetType() == typeof(InvocationExpressionSyntax) || assignExpressionSyntax.Right.GetType() == typeof(MemberAccessExpressionSyntax)))
                        {
                            // Only `variable = <invocation or member access>` is followed. The
                            // name comparison is syntactic, and other right-hand sides such as
                            // literals or casts stop this branch.
                            continue;
                        }

                        // The recursion sees only nodes older than this assignment, so tracing `a
                        // = b.X(); b = a.Y();` cannot loop back on itself.
                        List<SyntaxNode> followingAssignments = allAssignmentExpressionsInScope.GetRange(indexOfNode + 1, (allAssignmentExpressionsInScope.Count - indexOfNode - 1));
                        ExpressionSyntax results = traceSourceNodeInType(assignExpressionSyntax.Right,
                                                                         type,
                                                                         followingAssignments,
                                                                         semanticModel);
                        // A failed trace through this assignment is not final; the loop goes on to
                        // older candidates.
                        if (results == null)
                        {
                            continue;
                        }
                        return results;
                    }
                    else if (node.GetType() == typeof(EqualsValueClauseSyntax))
                    {
                        // Get left expression
                        if (node is not EqualsValueClauseSyntax valueClauseSyntax)
                        {
                            continue;
                        }
                        // Only initializers of variable declarators are considered, not parameter
                        // defaults or property initializers.
                        if (valueClauseSyntax.Parent is not VariableDeclaratorSyntax parent)
                        {
                            continue;
                        }

                        // Initializers are matched by symbol rather than by text, so a same-named
                        // declaration in another scope is skipped.
                        ISymbol fillingDataFieldSyntaxSymbol = ModelExtensions.GetSymbolInfo(semanticModel, variable).Symbol;
                        ISymbol parentSymbol = ModelExtensions.GetDeclaredSymbol(semanticModel, parent);
                        if (fillingDataFieldSyntaxSymbol == null
                            || fillingDataFieldSyntaxSymbol != parentSymbol)
                        {
                            continue;
                        }
                        var valueNode = valueClauseSyntax.Value;

                        // As with assignments, only an invocation or member access initializer is
                        // traced further.
                        if (!(valueNode.GetType() == typeof(InvocationExpressionSyntax) || valueNode.GetType() == typeof(MemberAccessExpressionSyntax)))
                        {
                            continue;
                        }

                        List<SyntaxNode> followingAssignments = allAssignmentExpressionsInScope.GetRange(indexOfNode + 1, (allAssignmentExpressionsInScope.Count - indexOfNode - 1));
                        ExpressionSyntax results = traceSourceNodeInType(valueNode, type, followingAssignments, semanticModel);
                        if (results == null)
                        {
                            continue;
                        }
                        return results;
                    }
                    else
                    {
                        // Other collected nodes, such as the expression itself, carry no
                        // assignment and are skipped.
                        continue;
                    }
                }
            }

            // A method call from a variable that has an assignment action in a different place
            // For an invocation expression, we check if its expression (specifically a memberaccess expression)
            // is the type and then trace within the expression
            if (expression is InvocationExpressionSyntax invocationExpression)
            {
                // For `a.B(...)`, `a` is checked first; the arguments are never inspected.
                if (invocationExpression.Expression is MemberAccessExpressionSyntax memberAccessExpression)
                {
                    // Check if its expression is the desired result.
                    if (semanticModel.GetTypeInfo(memberAccessExpression.Expression).Type == type)
                    {
                        // Type comparison uses the exact target symbol; when `a` has that type,
                        // `a` is the lock source.
                        return memberAccessExpression.Expression;
                    }

                    // Else continue to back trace.
                    return traceSourceNodeInType(memberAccessExpression.Expression,
                                                    type,
                                                    allAssignmentExpressionsInScope,
                                                    semanticModel);
                }
            }

            // For `a.B`, the same check is made on `a`, and otherwise tracing continues through
            // `a` with the same candidate list.
            if (expression is MemberAccessExpressionSyntax memberAccessExpr)
            {
                if (semanticModel.GetTypeInfo(memberAccessExpr.Expression).Type == type)
                {
                    return memberAccessExpr.Expression;
                }
                else
                {
                    return traceSourceNodeInType(memberAccessExpr.Expression,
                                                    type,
                                                    allAssignmentExpressionsInScope,
                                                    semanticModel);
                }
            }

            // Reached for an identifier with no traceable source, or for any other expression form
            // such as an element access.
            return null;
        }
    }

    /// <summary>
    /// Base for rules that report each matching invocation: it subscribes only to invocation nodes
    /// and reports at most one issue per invocation, spanning the whole call.
    /// </summary>
    internal abstract class MethodInvocationNotRecommended : CodeIssueProvider
    {
        override protected IEnumerable<CodeIssue> GetIssues(SyntaxNode node,
                                                             SemanticModel semanticModel,
                                                             Microsoft.CodeAnalysis.Text.SourceText srcText)
        {
            // Defensive, since only invocation node types are requested below.
            if (node is not InvocationExpressionSyntax invocationExpression)
            {
                yield break;
            }

            if (VerifyNodeInTarget(invocationExpression, semanticModel))
            {
                yield return new CodeIssue(CodeIssueKind, CodeIssueIdentifier, IssueDescription, node.Span, srcText);
            }
        }

        override public IEnumerable<System.Type> SyntaxNodeTypes
        {
            get
            {
                yield return typeof(InvocationExpressionSyntax);
            }
        }

        protected abstract bool VerifyNodeInTarget(InvocationExpressionSyntax invocationExpression, SemanticModel semanticModel);
    }

    /// <summary>
    /// Warns when a Diagnostics Write or WriteIf call is passed a value taken from an exception
    /// member, such as a message string, rather than the exception object.
    /// </summary>
    sealed internal class PassExceptionObjectToDiagnosticsWriteMethods : MethodInvocationNotRecommended
    {
        static private readonly System.Type _targetClassType = typeof(Diagnostics);
        /// <summary>
        /// Exception values are recognized through this interface; a type counts as an exception if
        /// its AllInterfaces contain it.
        /// </summary>
        static private readonly System.Type _exceptionInterface = typeof(System.Runtime.InteropServices._Exception);

        internal
            PassExceptionObjectToDiagnosticsWriteMethods() : base()
        {
        }

        override public CodeIssueKind CodeIssueKind => CodeIssueKind.Warning;
        override public string CodeIssueIdentifier => "OB2006";
        override public string IssueDescription => Strings.GetString("STR_CA_CODE_ISSUE_DESC_PASS_EX_OBJ_TO_DIAGNOSTICS_WRITES");

        /// <summary>
        /// Returns true when the last argument contains a member access on an exception-typed
        /// receiver, directly or through a local's initializer or an earlier assignment to that
        /// local.
        /// </summary>
        protected override bool VerifyNodeInTarget(InvocationExpressionSyntax invocationExpression, SemanticModel semanticModel)
        {
            if (invocationExpression.Expression is not MemberAccessExpressionSyntax memberAccessExpression)
            {
                return false;
            }

            // Only these two method names are checked; other write methods on the same class are
            // not flagged.
            if ((memberAccessExpression.Name.Identifier.ValueText != "Write") && (memberAccessExpression.Name.Identifier.ValueText != "WriteIf"))
            {
                return false;
            }

            ITypeSymbol typeInfo = ModelExtensions.GetTypeInfo(semanticModel,
                                                            memberAccessExpression.Expression).Type;
            if (typeInfo == null)
            {
                return false;
            }

            var classType = semanticModel.Compilation.GetTypeByMetadataName(_targetClassType.FullName);
            // The receiver must have exactly the Diagnostics type, so calls through a variable of
            // another type or a subclass are ignored.
            if (classType == null || classType != typeInfo)
            {
                return false;
            }

            // Only the last argument is checked. An empty argument list yields no argument, so a
            // Write call with no arguments returns false here.
            ArgumentSyntax argumentSyntax = invocationExpression.ArgumentList.Arguments.LastOrDefault();
            if (argumentSyntax == null || argumentSyntax.Expression == null)
            {
                return false;
            }

            INamedTypeSymbol exceptionInterfaceTypeSymbol = semanticModel.Compilation.GetTypeByMetadataName(_exceptionInterface.FullName);
            // `?.` makes the result null when the argument's type is unknown, and null != false,
            // so unknown types return false. Arguments that are themselves exceptions are also not
            // flagged; only derived values continue past this check.
            if (ModelExtensions.GetTypeInfo(semanticModel, argumentSyntax.Expression).Type?.AllInterfaces.Contains(exceptionInterfaceTypeSymbol) != false)
            {
                return false;
            }

            // Try to filter invocations with `Exception`
            if (containsExceptionObjectAsCaller(semanticModel, argumentSyntax.Expression, exceptionInterfaceTypeSymbol))
            {
                return true;
            }

            // Indirect cases are followed only when the argument is a plain variable name.
            if (argumentSyntax.Expression is not IdentifierNameSyntax owningObjectSymbolSyntax)
            {
                return false;
            }

            ISymbol variableSymbol = ModelExtensions.GetSymbolInfo(semanticModel,
                                                            owningObjectSymbolSyntax).Symbol;
            if (variableSymbol == null)
            {
                return false;
            }

            SyntaxNode node = null;
            LocalDeclarationStatementSyntax localDeclarationNode = null;
            // Chooses the region to search for assignments. For a local it is the block holding
            // its declaration or the statement that declares it; for fields, parameters and other
            // symbols it is the enclosing method body.
            switch (variableSymbol.Kind)
            {
                case SymbolKind.Local:
                    {
                        foreach (SyntaxReference syntaxReference in variableSymbol.DeclaringSyntaxReferences)
                        {
                            SyntaxNode nodeOuter = syntaxReference.GetSyntax();
                            if (nodeOuter is VariableDeclaratorSyntax variableDeclaratorSyntax && variableDeclaratorSyntax.Initializer != null)
                            {
                                EqualsValueClauseSyntax equalsValueClauseSyntax = variableDeclaratorSyntax.Initializer;
                                // Example: `string m = ex.Message; Diagnostics.Write(lvl, m);` is
                                // flagged here by the initializer alone.
                                if (equalsValueClauseSyntax != null && containsExceptionObjectAsCaller(semanticModel, equalsValueClauseSyntax.Value, exceptionInterfaceTypeSymbol))
                                {
                                    return true;
                                }
                            }

                            SyntaxNode statement = Utility.getNearestStatementParent(nodeOuter);
                            if (statement != null)
                            {
                                // For a declaration statement whose enclosing block contains the
                                // argument, the scan starts at that declaration within the block;
                                // the first matching declaring reference wins.
                                if (statement.GetType() == typeof(LocalDeclarationStatementSyntax) && Utility.isUnderTheScope(owningObjectSymbolSyntax, statement.Parent))
                                {
                                    localDeclarationNode = statement as LocalDeclarationStatementSyntax;
                                    node = statement.Parent;
                                    break;
                                }
                                else if (Utility.isUnderTheScope(owningObjectSymbolSyntax, statement))
                                {
                                    // Covers locals declared by a statement that itself encloses
                                    // the use, such as a using or for statement.
                                    node = statement;
                                    break;
                                }
                            }
                        }

                        if (node == null)
                        {
                            // No matching declaring statement was found, so the whole method body
                            // is searched.
                            node = Utility.getMethodBodyBlockParent((SyntaxNode)owningObjectSymbolSyntax);
                        }
                    }
                    break;

                default:
                    {
                        node = Utility.getMethodBodyBlockParent((SyntaxNode)owningObjectSymbolSyntax);
                    }
                    break;
            }

            if (node == null)
            {
                return false;
            }

            SyntaxNode invocationStatementNode = Utility.getNearestStatementParent(invocationExpression);

            // With a known declaration, statements before it are skipped; otherwise the scan
            // starts at the first statement in the region.
            bool isInLater = localDeclarationNode == null;
            // If the Write call is outside the chosen region, no assignment search is done.
            if (Utility.isUnderTheScope(invocationStatementNode, node))
            {
                // check all assignment under the scope
                IEnumerable<SyntaxNode> statements = node.DescendantNodes().OfType<StatementSyntax>().Where(statement => statement.Kind() != SyntaxKind.Block);
                foreach (StatementSyntax statementSyntax in statements)
                {
                    // if we have reach the statement of where we find some exception assignment
                    if (!isInLater)
                    {
                        if (statementSyntax != localDeclarationNode)
                        {
                            continue;
                        }
                        else
                        {
                            isInLater = true;
                        }
                    }

                    // if we have reach the invocation, break
                    if (statementSyntax == invocationStatementNode)
                    {
                        // Assignments at or after the Write call cannot affect the value passed,
                        // so scanning stops here.
                        break;
                    }
                    foreach (AssignmentExpressionSyntax assignmentExpressionSyntax in statementSyntax.DescendantNodesAndSelf().OfType<AssignmentExpressionSyntax>().Where(assignExpressionSyntax => assignExpressionSyntax.Kind() == SyntaxKind.SimpleAssignmentExpression && assignExpressionSyntax.Left is IdentifierNameSyntax))
                    {
                        ISymbol leftSymbol = ModelExtensions.GetSymbolInfo(semanticModel,
                                                                           assignmentExpressionSyntax.Left).Symbol;
                        // Matched by symbol, so an assignment to a different variable with the
                        // same name is ignored.
                        if (leftSymbol == null || leftSymbol != variableSymbol)
                        {
                            continue;
                        }

                        // Example: `string m = ""; m = ex.ToString(); Diagnostics.Write(lvl, m);`
                        // is flagged at this assignment.
                        if (containsExceptionObjectAsCaller(semanticModel, assignmentExpressionSyntax.Right, exceptionInterfaceTypeSymbol))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Scans member accesses in the expression, in pre-order starting with the expression
        /// itself, and returns true when one has a receiver whose type implements the exception
        /// interface.
        /// </summary>
        static private bool containsExceptionObjectAsCaller(SemanticModel semanticModel,
                                                            ExpressionSyntax expression,
                                                            INamedTypeSymbol exceptionInterfaceTypeSymbol)
        {
            IEnumerable<MemberAccessExpressionSyntax> allMemberAccess = expression.DescendantNodesAndSelf().OfType<MemberAccessExpressionSyntax>();
            // If the interface is absent from the compilation, nothing can match.
            if (exceptionInterfaceTypeSymbol == null)
            {
                return false;
            }

            foreach (MemberAccessExpressionSyntax memberAccessExpressionSyntax in allMemberAccess)
            {
                ITypeSymbol outerExpressionType = ModelExtensions.GetTypeInfo(semanticModel,
                                                                              memberAccessExpressionSyntax.Expression).Type;
                if (outerExpressionType == null)
                {
                    // The scan stops at the first receiver with an unknown type, so later member
                    // accesses in the same expression are not examined.
                    break;
                }

                if (outerExpressionType.AllInterfaces.Contains(exceptionInterfaceTypeSymbol))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
