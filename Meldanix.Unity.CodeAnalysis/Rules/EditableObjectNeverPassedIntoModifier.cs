/*
 * Flags calls that return a concrete public Editable type from the Meldanix.Unity assembly when
 * the returned object is never handed to another call or object creation. VerifyNodeInTargetType
 * narrows which invocations count. GetActionExecutionOnObjectBeforeLosingScope searches a given
 * scope for a later use of the object's variable as an argument. The constructor turns off
 * dispose-style detection and stepping into called methods, so only argument passing within the
 * scope counts as handling the object.
 */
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
    /// This rule detects whether a created editable object is never passed as an argument 
    /// into an invocation or object creation before it loses scope.
    /// </summary>
    internal sealed class EditableObjectNeverPassedIntoModifier : ActionOnCreatedObjectBeforeLosingScope
    {
        public override CodeIssueKind CodeIssueKind
        {
            get { return CodeIssueKind.Warning; }
        }

        public override string CodeIssueIdentifier
        {
            get { return "OB2004"; }
        }

        public override string IssueDescription
        {
            get { return Strings.GetString("STR_CA_CODE_ISSUE_DESC_PASS_EDITABLE_OBJECT_INTO_MODIFIER"); }
        }

        /// <summary>
        /// This rule does not check for the calling of the Commit method 
        /// in the method containing user invocations.  
        /// Therefore, it sets the isDisposingObjectAction field to false 
        /// and stepIntoInvocationMethodToDetectAction field to false to 
        /// tell the detection the status of this rule. 
        /// </summary>
        internal EditableObjectNeverPassedIntoModifier()
        {
            this.isDisposingObjectAction = false;
            this.stepIntoInvocationMethodToDetectAction = false;
        }


        public override IEnumerable<Type> SyntaxNodeTypes
        {
            get { yield return typeof(InvocationExpressionSyntax); }
        }

        /// <summary>
        /// The node is a call whose returned type must be a public, concrete editable type from the
        /// Meldanix.Unity assembly, excluding list and modifier types.
        /// </summary>
        protected override bool VerifyNodeInTargetType(SyntaxNode node, SemanticModel semanticModel)
        {
            // For an invocation node, this is the type the call returns.
            ITypeSymbol type = semanticModel.GetTypeInfo(node).Type;
            if (type != null)
            {
                // For example, a public, non-abstract EditableNote from Meldanix.Unity passes
                // these tests, while EditableNoteList or EditableNoteModifier is excluded by its
                // name suffix.
                if (type.ToString().StartsWith("Meldanix.Unity")
                    && type.Name.StartsWith("Editable") 
                    && type.ContainingAssembly.Name == "Meldanix.Unity"
                    && type.DeclaredAccessibility == Accessibility.Public
                    && !type.IsAbstract
                    && !type.Name.EndsWith("List")
                    && !type.Name.EndsWith("Modifier"))
                {
                    SyntaxNode ParentNode = Utility.getNearestMeaningfulParent(node);
                    // When the result is immediately the receiver of another call that returns the
                    // same type, as in CreateEditable().SetValue(), the inner call is skipped. The
                    // outer call, whose type is the same, is the one that can still be checked.
                    if (ParentNode != null && ParentNode.GetType() == typeof(MemberAccessExpressionSyntax)
                        && ParentNode.Parent != null && ParentNode.Parent.GetType() == typeof(InvocationExpressionSyntax)
                        && semanticModel.GetTypeInfo(ParentNode.Parent).Type == type) // The parent is the obejct itself (in which case no issue)
                    {
                        return false;
                    }
                    // A call made on an existing variable of the same type, such as
                    // editable.Clone() or editable.A().B(), is not treated as a new object.
                    if (IsThereIdentifierNameSyntaxInTargetType(node as InvocationExpressionSyntax, type, semanticModel))
                    {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Walks down the receiver chain of a call: at each member-access step it returns true if
        /// the receiver is an identifier of the target type. Otherwise it recurses into the
        /// receiver, if that is itself a call. A receiver of any other kind, such as a field access
        /// or a parenthesized expression, ends the walk with false.
        /// </summary>
        private bool IsThereIdentifierNameSyntaxInTargetType(InvocationExpressionSyntax node, ITypeSymbol expressionReturningType, SemanticModel semanticModel)
        {
            if (node == null)
            {
                return false;
            }

            // The exact type test means only plain member access is followed; conditional access
            // such as x?.M() ends the walk.
            if (node.Expression != null && node.Expression.GetType() == typeof(MemberAccessExpressionSyntax))
            {
                MemberAccessExpressionSyntax memberAccessExpression = node.Expression as MemberAccessExpressionSyntax;
                if (memberAccessExpression.Expression != null && memberAccessExpression.Expression.GetType() == typeof(IdentifierNameSyntax))
                {
                    if (semanticModel.GetTypeInfo(memberAccessExpression.Expression).Type == expressionReturningType)
                    {
                        return true;
                    }
                }
                // For a.B().C() this recurses into a.B(); if that receiver is not a call, the cast
                // yields null and the recursion returns false.
                return IsThereIdentifierNameSyntaxInTargetType(memberAccessExpression.Expression as InvocationExpressionSyntax, expressionReturningType, semanticModel);
            }
            else
            {
                return false;
            }
        }
        

        protected override SyntaxNode GetActionExecutionOnObjectBeforeLosingScope(SemanticModel semanticModel, ISymbol variableSymbol, SyntaxNode scope, SyntaxNode startoffNode = null)
        {
            // All argument lists in the scope, including nested ones, are searched in document
            // order, and the first match is returned.
            IEnumerable<ArgumentListSyntax> argumentListSyntaxes = scope.DescendantNodesAndSelf().OfType<ArgumentListSyntax>();

            foreach (ArgumentListSyntax arglist in argumentListSyntaxes)
            {
                foreach (ArgumentSyntax argu in arglist.Arguments)
                {
                    // Only a bare variable name counts, so casts, member accesses or expressions
                    // built from the variable are not seen as passing it.
                    IdentifierNameSyntax identifierName = argu.Expression as IdentifierNameSyntax;

                    if (identifierName != null)
                    {
                        ISymbol symbolInfo = semanticModel.GetSymbolInfo(identifierName).Symbol;

                        if ((variableSymbol != null && symbolInfo == variableSymbol))
                        {
                            SyntaxNode parent = arglist.Parent;
                            if (parent != null)
                            {
                                // Argument lists owned by other nodes, such as a base constructor
                                // initializer, are ignored even if the variable appears in them.
                                if (parent.GetType() == typeof(InvocationExpressionSyntax) || parent.GetType() == typeof(ObjectCreationExpressionSyntax))
                                {
                                    return parent;
                                }
                            }
                        }
                    }
                }
            }
            // Null means the object is never passed as an argument to a call or object creation in
            // the scope.
            return null;
        }
    }
}
