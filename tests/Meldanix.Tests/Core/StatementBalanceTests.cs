/*
 * Checks that ExtractBalanceInfo reads a transaction-type line that lists two trancodes, 100 and
 * 200, and that the resulting single type matches both of them.
 */
using Meldanix.Core;
using Xunit;

namespace Meldanix.Tests.Core
{
    public class StatementBalanceTests
    {
        [Fact]
        public void EveryTrancodeOfATransactionTypeMatches()
        {
            var descriptor = new StatementBalanceDescriptor();

            Assert.True(descriptor.ExtractBalanceInfo("DEBIT,R1,DATE,AMOUNT,CODE,100,200", 44));

            StatementTransactionType type = Assert.Single(descriptor.TransactionTypeList);
            Assert.True(type.CompareTrancodeValue("100"));
            Assert.True(type.CompareTrancodeValue("200"));
        }
    }
}
