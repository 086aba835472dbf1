/*
 * Reads the check21 data for an item, the check21 configuration and the endorsement records for an
 * item, and finds bank-of-first-deposit endorsements for a given bank type.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.IRD
{
    public interface IIRDDataAccess
    {
        check21data SelectCheck21ForItem(long itemNum);
        check21config SelectCheck21ConfigData();
        check21endorse GetTruncationEndorsement(long itemnum);
        DataObjectList<check21endorse> GetSubsequentEndorsements(long itemnum);
        DataObjectList<check21endorse> GetBankOfFirstDeposit(long itemnum, Meldanix.Common.Core.IRDBankType type);
    }
}
