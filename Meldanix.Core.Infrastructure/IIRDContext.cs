/*
 * Declares reads of check21data for an item, the check21config settings and check21endorse
 * records. There is one truncation endorsement, plus sequences for subsequent endorsements and
 * bank of first deposit, each filtered by an int argument.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IIRDContext
    {
        check21data SelectCheck21ForItem(long itemNum);
        check21config SelectCheck21ConfigData();
        check21endorse GetTruncationEndorsement(long itemnum, string y);
        IEnumerable<check21endorse> GetSubsequentEndorsements(long itemnum, int standard);
        IEnumerable<check21endorse> GetBankOfFirstDeposit(long itemnum, int type);
    }
}
