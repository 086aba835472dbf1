/*
 * Base for analysis rules: each rule gives an identifier, description, kind and the syntax node
 * types it inspects, and implements GetIssues. The walker calls GetIssuesWithSuppressCheck, which
 * reads the attributes on the node's enclosing method and class, and returns no issues if a
 * suppress attribute names this rule or ALL; otherwise it calls GetIssues. Matching is by resolved
 * type symbol, so the analyzed code must resolve the attribute and the RuleNames enum under the
 * same full names used here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Text;

namespace Meldanix.Unity.CodeAnalysis
{
    abstract class CodeIssueProvider
    {
        public abstract string CodeIssueIdentifier { get; }

        public abstract string IssueDescription { get; }

        public abstract CodeIssueKind CodeIssueKind { get; }

        /// <summary>
        /// The walker compares these with node.GetType() for equality, so only concrete node
        /// classes match; a base type listed here never does.
        /// </summary>
        public abstract IEnumerable<Type> SyntaxNodeTypes { get; }

        private static readonly string SUPPRESS_RULE_ATTRIBUTE_NAME = typeof(SuppressRuleAttribute).FullName;
        private static readonly string RULE_NAMES_ENUM_NAME = typeof(RuleNames).FullName;

        public IEnumerable<CodeIssue> GetIssuesWithSuppressCheck(SyntaxNode node, SemanticModel semanticModel, SourceText srcText)
        {
            var currentNode = node;
            BaseMethodDeclarationSyntax methodNode = null;
            ClassDeclarationSyntax classNode = null;

            // Climbs to the first enclosing class; methodNode is overwritten at each method
            // declaration passed, and struct or other type declarations do not stop the climb.
            while (currentNode != null)
            {
                if (currentNode is BaseMethodDeclarationSyntax)
                {
                    methodNode = currentNode as BaseMethodDeclarationSyntax;
                }
                else if (currentNode.Kind() == SyntaxKind.ClassDeclaration)
                {
                    classNode = currentNode as ClassDeclarationSyntax;
                    break; // there is no more info to gather at this point, so break
                }
                currentNode = currentNode.Parent;
            }

            IEnumerable<AttributeSyntax> attributes = new List<AttributeSyntax>();

            if (classNode != null)
            {
                attributes = classNode.AttributeLists.SelectMany(aList => aList.Attributes);
            }

            if (methodNode != null)
            {
                attributes =
                    attributes.Union(methodNode.AttributeLists.SelectMany(aList => aList.Attributes));
            }

            ITypeSymbol suppressRuleAttributeType = semanticModel.Compilation.GetTypeByMetadataName(SUPPRESS_RULE_ATTRIBUTE_NAME);
            ITypeSymbol ruleNamesType = semanticModel.Compilation.GetTypeByMetadataName(RULE_NAMES_ENUM_NAME);

            foreach (var attribute in attributes)
            {
                var attributeTypeInfo = semanticModel.GetTypeInfo(attribute);
                if (attributeTypeInfo.Type == suppressRuleAttributeType)
                {
                    // Only a first argument written as Type.Member, such as RuleNames.Something,
                    // is considered; any other argument shape is ignored.
                    var memberAccess = attribute.ArgumentList?.Arguments.FirstOrDefault()?.Expression as MemberAccessExpressionSyntax;
                    if (memberAccess != null && 
                        memberAccess.Kind() == SyntaxKind.SimpleMemberAccessExpression && 
                        memberAccess.Expression != null)
                    {
                        var memberAccessType = semanticModel.GetTypeInfo(memberAccess.Expression);
                        if (memberAccessType.Type == ruleNamesType)
                        {
                            // Suppresses on a member named ALL in any letter case, or one whose
                            // name starts with this rule's identifier, so an identifier "AB" would
                            // also match a member "AB2".
                            if (!memberAccess.Name.Identifier.ValueText.Equals("ALL", StringComparison.OrdinalIgnoreCase)
                                && !memberAccess.Name.Identifier.ValueText.StartsWith(CodeIssueIdentifier))
                            {
                                continue;
                            }
                            else
                            {
                                // Only this rule is silenced for this node; other rules still run
                                // on it.
                                return new List<CodeIssue>();
                            }
                        }
                    }
                }
            }

            return GetIssues(node, semanticModel, srcText);
        }

        protected abstract IEnumerable<CodeIssue> GetIssues(SyntaxNode node, SemanticModel semanticModel, SourceText srcText);
    }
}
