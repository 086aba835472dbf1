/*
 * Tests the expression language's evaluator: operator precedence, comments, boolean operators, the
 * IIf function, and the errors for bad tokens and unterminated comments. It also checks that the
 * workflow's extended language can be built. Most tests share one language built from the
 * registered definition provider.
 */
using Meldanix.Common.Core;
using Meldanix.Expressions;
using Meldanix.Expressions.Core.Exceptions;
using Meldanix.Expressions.Exceptions;
using Xunit;

namespace Meldanix.Tests.Expressions
{
    public class ExpressionLanguageTests
    {
        // Built as workflow's Module.GetExpressionLanguage builds it: the generators run once.
        private static readonly ILanguage Language =
            ServiceProvider.GetRequiredService<ILanguageDefinitionProvider>().CreateLanguageDefinition().CreateLanguage();

        [Fact]
        public void OperatorsConstantsAndFunctionsAreEvaluated()
        {
            IEvaluator evaluator = Language.CreateEvaluator();

            // Multiplication comes first: 2 * 3 = 6, plus 1 gives 7.
            Assert.Equal(7L, evaluator.Evaluate("1 + 2 * 3"));
            // Unary minus applies to (1 + 2) = 3, giving -3 * 3 = -9, and the block comment is
            // skipped.
            Assert.Equal(-9L, evaluator.Evaluate("-(1 + 2) * 3 /* comment */"));
            Assert.Equal(true, evaluator.Evaluate("2 >= 1 && !(1 = 2) || False"));
            // "=" tests for equality, and IIf separates its arguments with semicolons.
            Assert.Equal("yes", evaluator.Evaluate("IIf(1 < 2; \"yes\"; \"no\")"));
        }

        [Fact]
        public void TheWorkflowLanguageWithItsExtensionsIsBuilt()
        {
            ILanguage workflowLanguage = Meldanix.Workflow.Core.Module.GetExpressionLanguage();

            Assert.Equal(3L, workflowLanguage.CreateEvaluator().Evaluate("1 + 2"));
        }

        [Fact]
        public void SyntaxErrorsNameTheTokenOrTheOpenComment()
        {
            IEvaluator evaluator = Language.CreateEvaluator();

            // The error carries the unexpected token, here the "*" after "+".
            var error = Assert.Throws<ParserSyntaxErrorException>(() => evaluator.Evaluate("1 + * 2"));
            Assert.Equal("*", error.Token.Text);
            // A comment that is opened but never closed raises its own exception type.
            Assert.Throws<ParserUnterminatedCommentException>(() => evaluator.Evaluate("1 + /* 2"));
        }
    }
}
