/*
 * Checks that Evaluate reads -5 as one negative operand, so "-5 < 3" parses and comes out true.
 */
using Meldanix.Core;
using Xunit;

namespace Meldanix.Tests.Core
{
    public class StatementConditionEvaluatorTests
    {
        [Fact]
        public void AnUnquotedNegativeNumberIsOneOperand()
        {
            bool result = false;

            Assert.True(new StatementConditionEvaluator().Evaluate("-5 < 3", ref result));
            Assert.True(result);
        }
    }
}
