/*
 * Roslyn syntax-tree helpers for code analyzers, all static and stateless. Most of them climb a
 * node's Parent chain to reach an enclosing statement, member, method or accessor body, or using
 * statement. Two of them resolve which local, field or property a node writes to and return the
 * region of syntax where that variable is visible. The nodes passed in must come from the tree the
 * caller's SemanticModel was built for, since symbols are looked up through it.
 * Argument-to-parameter matching relies on canBeImplicitlyConvertedTo, which covers only identity,
 * base classes and interfaces.
 */
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System.Linq;

namespace Meldanix.Unity.CodeAnalysis
{
    internal static class Utility
    {
        /// <summary>
        /// Tests the node itself before its ancestors, so a statement passed in is returned
        /// unchanged. Returns null when no ancestor is a statement, as for a field initializer or a
        /// parameter default.
        /// </summary>
        internal static SyntaxNode getNearestStatementParent(SyntaxNode node)
        {
            while (node != null)
            {
                if (node is StatementSyntax)
                {
                    return (StatementSyntax)node;
                }

                node = node.Parent;
            }

            return null;
        }

        /// <summary>
        /// Ancestor-or-self test: true when scope is the node or any node above it, compared by
        /// reference, so both must belong to the same tree. A null scope is never matched.
        /// </summary>
        internal static bool isUnderTheScope(SyntaxNode node, SyntaxNode scope)
        {
            if (scope != null)
            {
                while (node != null)
                {
                    if (node == scope)
                    {
                        return true;
                    }

                    node = node.Parent;
                }
            }

            return false;
        }

        /// <summary>
        /// Starts at the parent, so a method declaration passed in does not match itself. Local
        /// functions, lambdas and property declarations are not BaseMethodDeclarationSyntax and are
        /// climbed past, so inside a property accessor this reaches the top of the tree and returns
        /// null. The returned Body is null for expression-bodied or abstract methods.
        /// </summary>
        internal static BlockSyntax getMethodBodyBlockParent(SyntaxNode node)
        {
            node = node.Parent;

            while (node != null)
            {
                if (node is BaseMethodDeclarationSyntax)
                {
                    return ((BaseMethodDeclarationSyntax)node).Body;
                }

                node = node.Parent;
            }

            return null;
        }

        /// <summary>
        /// Same climb as getMethodBodyBlockParent, but it also stops at the nearest
        /// get/set/init/add/remove accessor. An auto-accessor or expression-bodied accessor yields
        /// a null Body rather than the outer method's body.
        /// </summary>
        internal static BlockSyntax getMethodOrPropertyAccessorBodyBlockParent(SyntaxNode node)
        {
            node = node.Parent;

            while (node != null)
            {
                if (node is BaseMethodDeclarationSyntax)
                {
                    return ((BaseMethodDeclarationSyntax)node).Body;
                }
                else if (node is AccessorDeclarationSyntax) {
                    return ((AccessorDeclarationSyntax)node).Body;
                }

                node = node.Parent;
            }

            return null;
        }

        /// <summary>
        /// Includes the node itself. Type and namespace declarations also derive from
        /// MemberDeclarationSyntax, so a local's declarator reaches its method, while a field's
        /// declarator reaches its FieldDeclarationSyntax.
        /// </summary>
        internal static SyntaxNode getNearestMemberDeclarationParent(SyntaxNode node)
        {
            while (node != null)
            {
                if (node is MemberDeclarationSyntax)
                {
                    return (MemberDeclarationSyntax)node;
                }

                node = node.Parent;
            }

            return null;
        }

        /// <summary>
        /// Skips wrappers that only pass a value through, so callers see the construct that
        /// consumes it. For `x = (flag ? Create() : null)`, starting at Create(), the conditional
        /// is skipped because Create() is a branch, the parentheses are skipped, and the assignment
        /// is returned. For `Create() ? a : b` the conditional itself is returned, because the node
        /// lies in its Condition.
        /// </summary>
        internal static SyntaxNode getNearestMeaningfulParent(SyntaxNode node)
        {
            if (node == null)
            {
                return node;
            }

            SyntaxNode meaningful_parent = node.Parent;
            // Exact type comparison. The Condition test always uses the original node, so with
            // nested conditionals each level is judged by whether the starting node sits in that
            // level's condition.
            while (meaningful_parent != null &&
                (meaningful_parent.GetType() == typeof(ParenthesizedExpressionSyntax) ||
                (meaningful_parent.GetType() == typeof(ConditionalExpressionSyntax) && !isUnderTheScope(node, ((ConditionalExpressionSyntax)meaningful_parent).Condition))))
            {
                meaningful_parent = meaningful_parent.Parent;
            }
            return meaningful_parent;
        }

        /// <summary>
        /// Finds the variable that receives an invocation's result, through
        /// getNearestMeaningfulParent, so parentheses and conditional branches between them are
        /// ignored. It handles `v = Call()` and `var v = Call()`; anything else yields null.
        /// </summary>
        internal static ISymbol getVariableSetToInvocation(InvocationExpressionSyntax invocationExpression, SemanticModel semanticModel)
        {
            SyntaxNode parent = getNearestMeaningfulParent(invocationExpression);

            if (parent == null)
            {
                return null;
            }

            ISymbol variableSymbol = null;
            if (parent is AssignmentExpressionSyntax)
            {
                AssignmentExpressionSyntax assignmentExpression = (AssignmentExpressionSyntax)parent;
                // Compound forms such as `+=` or `??=` do not store the call's result alone, so
                // they give null.
                if (assignmentExpression.Kind() != SyntaxKind.SimpleAssignmentExpression)
                {
                    return null;
                }

                // Only a bare identifier on the left is resolved. `this.f = Call()` or `a.b =
                // Call()` return null.
                IdentifierNameSyntax varIdentifier = assignmentExpression.Left as IdentifierNameSyntax;
                if (varIdentifier != null)
                {
                    variableSymbol = semanticModel.GetSymbolInfo(varIdentifier).Symbol;
                }
            }
            else if (parent is EqualsValueClauseSyntax)
            {
                SyntaxNode grandParent = parent.Parent;
                // An EqualsValueClause can also belong to a parameter default or a property
                // initializer. Those grandparents are not declarators, so null is returned for
                // them.
                if (grandParent is VariableDeclaratorSyntax) { 
                    variableSymbol = semanticModel.GetDeclaredSymbol((VariableDeclaratorSyntax)grandParent);
                }
            }
            else
            {
                return null;
            }
            return variableSymbol;
        }

        /// <summary>
        /// Returns the syntax region in which the variable written by a simple assignment is
        /// visible, and reports the variable's symbol and, where found, its declaring statement or
        /// member. Locals, fields and auto-properties are handled. Parameters, events and
        /// unresolved names give a null scope. Any unmatched case falls back to the enclosing
        /// method body, which itself may be null.
        /// </summary>
        internal static SyntaxNode getScopeOfVarAssignedTo(SemanticModel semanticModel, AssignmentExpressionSyntax simpleAssignment, out ISymbol variableSymbol, out SyntaxNode declaringStatementOrMemberDelcaration)
        {
            variableSymbol = null;
            declaringStatementOrMemberDelcaration = null;
            IdentifierNameSyntax varIdentifier = simpleAssignment.Left as IdentifierNameSyntax;

            if (varIdentifier == null)
            {
                return null;
            }
            
            variableSymbol = semanticModel.GetSymbolInfo(varIdentifier).Symbol;
            SyntaxNode scopeOfVariable = null;
            
            if (variableSymbol != null)
            {
                if (variableSymbol.Kind == SymbolKind.Local)
                {
                    // A local's declaring reference is its declarator or designation, so its
                    // nearest statement is the statement that introduces it.
                    foreach (SyntaxReference syntaxReference in variableSymbol.DeclaringSyntaxReferences)
                    {
                        SyntaxNode declaredSyntax = getNearestStatementParent(syntaxReference.GetSyntax());
                        // Set on every pass, not only on a match, so after the loop it holds the
                        // last declaring statement examined.
                        declaringStatementOrMemberDelcaration = declaredSyntax;

                        if (declaredSyntax != null)
                        {
                            // For `var s = ...;` the visible region is the block holding the
                            // declaration. A local introduced by another statement, such as a
                            // using, for or foreach header, is visible only inside that statement,
                            // so the statement itself becomes the scope.
                            if (declaredSyntax.GetType() == typeof(LocalDeclarationStatementSyntax)
                                && isUnderTheScope(simpleAssignment, declaredSyntax.Parent))
                            {
                                scopeOfVariable = declaredSyntax.Parent;
                                break;
                            }
                            else if (isUnderTheScope(simpleAssignment, declaredSyntax))
                            {
                                scopeOfVariable = declaredSyntax;
                                break;
                            }
                        }
                    }

                    if (scopeOfVariable == null)
                    {
                        scopeOfVariable = getMethodBodyBlockParent(simpleAssignment);
                    }
                }
                else if (variableSymbol.Kind == SymbolKind.Field)
                {
                    foreach (SyntaxReference syntaxReference in variableSymbol.DeclaringSyntaxReferences)
                    {
                        // A field's declarator climbs to its FieldDeclarationSyntax, whose parent
                        // is the type declaration. An assignment in another partial part of the
                        // type fails the containment test and falls back to the method body.
                        SyntaxNode declaredMember = getNearestMemberDeclarationParent(syntaxReference.GetSyntax());

                        if (declaredMember != null && declaredMember.GetType() == typeof(FieldDeclarationSyntax)
                            && isUnderTheScope(simpleAssignment, declaredMember.Parent))
                        {
                            declaringStatementOrMemberDelcaration = declaredMember;
                            scopeOfVariable = declaredMember.Parent;
                            break;
                        }
                    }

                    if (scopeOfVariable == null)
                    {
                        scopeOfVariable = getMethodBodyBlockParent(simpleAssignment);
                    }
                }
                else if (variableSymbol.Kind == SymbolKind.Property)
                {
                    foreach (SyntaxReference syntaxReference in variableSymbol.DeclaringSyntaxReferences)
                    {
                        SyntaxNode declaredMember = getNearestMemberDeclarationParent(syntaxReference.GetSyntax());

                        if (declaredMember != null && declaredMember.GetType() == typeof(PropertyDeclarationSyntax)
                            && isUnderTheScope(simpleAssignment, declaredMember.Parent))
                        {
                            // Only a setter with no body is treated as backing storage. A property
                            // with a written setter runs code instead of holding state, so it gets
                            // the method-body fallback.
                            foreach (AccessorDeclarationSyntax accessor in ((PropertyDeclarationSyntax)declaredMember).AccessorList.Accessors)
                            {
                                if (accessor.Kind() == SyntaxKind.SetAccessorDeclaration && accessor.Body == null) // "public Stream Stream { get; set; }"
                                {
                                    scopeOfVariable = declaredMember.Parent;
                                    break;
                                }
                            }
                        }
                    }

                    if (scopeOfVariable == null)
                    {
                        scopeOfVariable = getMethodBodyBlockParent(simpleAssignment);
                    }
                }
                else
                {
                    scopeOfVariable = null;
                }
            }
            else
            {
                scopeOfVariable = null;
            }

            return scopeOfVariable;
        }

        /// <summary>
        /// Same resolution as getScopeOfVarAssignedTo, but it starts from any identifier, read or
        /// written, and tests that identifier's position against each candidate scope. A null
        /// identifier gives null scope and symbol.
        /// </summary>
        internal static SyntaxNode getScopeOfVariable(SemanticModel semanticModel, IdentifierNameSyntax varIdentifier, out ISymbol variableSymbol, out SyntaxNode declaringStatementOrMemberDelcaration)
        {
            variableSymbol = null;
            declaringStatementOrMemberDelcaration = null;
            if(varIdentifier == null)
            {
                return null;
            }

            variableSymbol = semanticModel.GetSymbolInfo(varIdentifier).Symbol;
            SyntaxNode scopeOfVariable = null;

            if (variableSymbol != null)
            {
                if (variableSymbol.Kind == SymbolKind.Local)
                {
                    foreach (SyntaxReference syntaxReference in variableSymbol.DeclaringSyntaxReferences)
                    {
                        SyntaxNode declaredSyntax = getNearestStatementParent(syntaxReference.GetSyntax());
                        declaringStatementOrMemberDelcaration = declaredSyntax;

                        if (declaredSyntax != null)
                        {
                            if (declaredSyntax.GetType() == typeof(LocalDeclarationStatementSyntax)
                                && isUnderTheScope(varIdentifier, declaredSyntax.Parent))
                            {
                                scopeOfVariable = declaredSyntax.Parent;
                                break;
                            }
                            else if (isUnderTheScope(varIdentifier, declaredSyntax))
                            {
                                scopeOfVariable = declaredSyntax;
                                break;
                            }
                        }
                    }

                    if (scopeOfVariable == null)
                    {
                        scopeOfVariable = getMethodBodyBlockParent(varIdentifier);
                    }
                }
                else if (variableSymbol.Kind == SymbolKind.Field)
                {
                    foreach (SyntaxReference syntaxReference in variableSymbol.DeclaringSyntaxReferences)
                    {
                        SyntaxNode declaredMember = getNearestMemberDeclarationParent(syntaxReference.GetSyntax());

                        if (declaredMember != null && declaredMember.GetType() == typeof(FieldDeclarationSyntax)
                            && isUnderTheScope(varIdentifier, declaredMember.Parent))
                        {
                            declaringStatementOrMemberDelcaration = declaredMember;
                            scopeOfVariable = declaredMember.Parent;
                            break;
                        }
                    }

                    if (scopeOfVariable == null)
                    {
                        scopeOfVariable = getMethodBodyBlockParent(varIdentifier);
                    }
                }
                else if (variableSymbol.Kind == SymbolKind.Property)
                {
                    foreach (SyntaxReference syntaxReference in variableSymbol.DeclaringSyntaxReferences)
                    {
                        SyntaxNode declaredMember = getNearestMemberDeclarationParent(syntaxReference.GetSyntax());

                        if (declaredMember != null && declaredMember.GetType() == typeof(PropertyDeclarationSyntax)
                            && isUnderTheScope(varIdentifier, declaredMember.Parent)
                            && ((PropertyDeclarationSyntax)declaredMember).AccessorList != null)
                        {
                            foreach (AccessorDeclarationSyntax accessor in ((PropertyDeclarationSyntax)declaredMember).AccessorList.Accessors)
                            {
                                if (accessor.Kind() == SyntaxKind.SetAccessorDeclaration && accessor.Body == null) // "public Stream Stream { get; set; }"
                                {
                                    scopeOfVariable = declaredMember.Parent;
                                    break;
                                }
                            }
                        }
                    }

                    if (scopeOfVariable == null)
                    {
                        scopeOfVariable = getMethodBodyBlockParent(varIdentifier);
                    }
                }
                else
                {
                    scopeOfVariable = null;
                }
            }
            else
            {
                scopeOfVariable = null;
            }

            return scopeOfVariable;
        }

        /// <summary>
        /// Walks up from the node itself and returns the innermost using statement whose resource
        /// is objectSymbol. A C# 8 `using var x = ...;` declaration is a
        /// LocalDeclarationStatementSyntax, not a UsingStatementSyntax, so it is never found here.
        /// </summary>
        internal static UsingStatementSyntax getNearestUsingStatementParentDisposingGivenObject(SyntaxNode node, ISymbol objectSymbol, SemanticModel semanticModel)
        {
            while (node != null)
            {
                if (node is UsingStatementSyntax && isUsingStatementDisposingObject(objectSymbol, (UsingStatementSyntax)node, semanticModel))
                {
                    return (UsingStatementSyntax)node;
                }
                node = node.Parent;
            }

            return null;
        }

        /// <summary>
        /// Recognises the three using-statement forms: `using (var a = ..., b = ...)`, matched if
        /// any declarator is the symbol; `using (x)`; and `using (x = Create())`. A null
        /// objectSymbol never matches in any form.
        /// </summary>
        internal static bool isUsingStatementDisposingObject(ISymbol objectSymbol, UsingStatementSyntax usingStatement, SemanticModel semanticModel)
        {
            if (usingStatement.Declaration != null)
            {
                foreach (VariableDeclaratorSyntax declarator in usingStatement.Declaration.Variables)
                {
                    ISymbol declaredSymbol = semanticModel.GetDeclaredSymbol(declarator);
                    if (objectSymbol != null && declaredSymbol == objectSymbol)
                    {
                        return true;
                    }
                }
            }
            else if (usingStatement.Expression != null)
            {
                IdentifierNameSyntax varIdentifier = usingStatement.Expression as IdentifierNameSyntax;

                if (varIdentifier == null)
                {
                    AssignmentExpressionSyntax assignmentExpression = usingStatement.Expression as AssignmentExpressionSyntax;
                    if (assignmentExpression != null)
                    {
                        // A compound assignment as the resource is rejected outright, without
                        // looking at its left side.
                        if (assignmentExpression.Kind() != SyntaxKind.SimpleAssignmentExpression)
                        {
                            return false;
                        }

                        varIdentifier = assignmentExpression.Left as IdentifierNameSyntax;
                    }
                }

                if (varIdentifier != null)
                {
                    ISymbol variableSymbol = semanticModel.GetSymbolInfo(varIdentifier).Symbol;
                    if (variableSymbol != null && variableSymbol == objectSymbol)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when the variable is the target of a simple `name = value` assignment anywhere
        /// under scope, including nested lambdas. Member-access targets such as `this.x = ...` are
        /// not collected.
        /// </summary>
        internal static bool isVariableReAssignedWithinScope(SemanticModel semanticModel, ISymbol variableSymbol, StatementSyntax scope, AssignmentExpressionSyntax startoffNode = null)
        {
            // DescendantNodesAndSelf yields nodes in document order, so list position reflects
            // source order.
            var assignmentExpressions = scope.DescendantNodesAndSelf().OfType<AssignmentExpressionSyntax>().Where(assignExpressionSyntax => assignExpressionSyntax.Kind() == SyntaxKind.SimpleAssignmentExpression
                         && assignExpressionSyntax.Left is IdentifierNameSyntax)
                        .ToList();

            if(startoffNode != null)
            {
                // Restricts the check to assignments after startoffNode. With [a = 1, x =
                // Create(), x = null] and startoffNode at index 1, GetRange(2, 1) leaves [x =
                // null], which returns true for x. If startoffNode is not in the list, every
                // assignment is checked.
                int nodeIndex = assignmentExpressions.IndexOf(startoffNode);

                if(nodeIndex != -1)
                {
                    assignmentExpressions = assignmentExpressions.GetRange(nodeIndex + 1, (assignmentExpressions.Count - nodeIndex) - 1);
                }
            }

            foreach (var assignmentExpression in assignmentExpressions)
            {
                ISymbol assignVariableSymbol = semanticModel.GetSymbolInfo(assignmentExpression.Left).Symbol;
                if (assignVariableSymbol != null && assignVariableSymbol == variableSymbol)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps an argument to the parameter it binds to. Named arguments resolve through their
        /// name. Positional ones try the same-index parameter first and then fall back to type
        /// matching. Returns false when the call does not bind to a method with parameters or the
        /// argument is not in this call.
        /// </summary>
        internal static bool TryGetCorrespondingParameter(SemanticModel semanticModel, ArgumentSyntax invocArg, InvocationExpressionSyntax invoc, out IParameterSymbol parameterSymbol)
        {
            parameterSymbol = null;
            if (invocArg == null || invoc == null)
            {
                return false;
            }

            IMethodSymbol symbol = semanticModel.GetSymbolInfo(invoc).Symbol as IMethodSymbol;
            if (symbol == null || symbol.Parameters.Count() == 0)
            {
                return false;
            }

            if (invocArg.NameColon != null && invocArg.NameColon.Name != null)
            {
                parameterSymbol = semanticModel.GetSymbolInfo(invocArg.NameColon.Name).Symbol as IParameterSymbol;
                return true;
            }

            // IndexOf compares nodes by reference, so invocArg must be a node of this invocation's
            // argument list.
            int index = invoc.ArgumentList.Arguments.IndexOf(invocArg);
            if (index == -1)
            {
                return false;
            }

            // Extra positional arguments of a params call all belong to the last parameter.
            if (index >= symbol.Parameters.Length)
            {
                parameterSymbol = symbol.Parameters[symbol.Parameters.Length - 1];
                return true;
            }

            // The same-index parameter is accepted only if the argument's type fits it under
            // canBeImplicitlyConvertedTo. A params element, or a numeric conversion that check
            // does not model, goes on to the fallback.
            parameterSymbol = symbol.Parameters[index];

            var argType = semanticModel.GetTypeInfo(invocArg.Expression).Type;
            if (canBeImplicitlyConvertedTo(argType, parameterSymbol.Type))
            {
                return true;
            }

            // Candidates are the parameters, in declaration order, whose type the argument's type
            // fits.
            var matchingParameters = symbol.Parameters.Where(p => canBeImplicitlyConvertedTo(argType, p.Type)).ToList();
            
            if(matchingParameters.Count() == 0)
            {
                parameterSymbol = null;
                return false;
            }

            // Walks all arguments in order and advances to the next candidate each time an
            // argument fits the current one, stopping at invocArg or at the last candidate. With
            // candidates [p0, p1], an earlier fitting argument takes p0, so a later fitting
            // invocArg maps to p1. Arguments with no type never fit and do not advance.
            int matchingParameterIndex = 0;
            foreach (var argument in invoc.ArgumentList.Arguments)
            {
                var type = semanticModel.GetTypeInfo(argument.Expression).Type;

                if (canBeImplicitlyConvertedTo(type, matchingParameters[matchingParameterIndex].Type))
                {
                    if(argument == invocArg || matchingParameterIndex == matchingParameters.Count() - 1)
                    {
                        break;
                    }
                    matchingParameterIndex++;
                }
            }
            parameterSymbol = matchingParameters[matchingParameterIndex];
            return true;
        }

        /// <summary>
        /// This does not handle generic types, only interfaces and base classes
        /// </summary>
        internal static bool canBeImplicitlyConvertedTo(ITypeSymbol type, ITypeSymbol superType)
        {
            // An expression with no type, such as a null literal or a lambda, is not matched.
            if (type == null)
            {
                return false;
            }

            // Identity is tested by reference on the symbols.
            if(type == superType)
            {
                return true;
            }
            else if(superType.TypeKind == TypeKind.Interface)
            {
                // AllInterfaces includes inherited interfaces, so FileStream matches IDisposable
                // through Stream.
                return type.AllInterfaces.Contains(superType);
            }
            else
            {
                // Recurses up the base-class chain. FileStream to Stream matches on the first
                // step, and the walk ends with false after object, whose BaseType is null.
                return (type.BaseType != null) && canBeImplicitlyConvertedTo(type.BaseType, superType);
            }
        }
    }
}
