/*
 * Interfaces to read Check21 data for one item number or for a batch number and to update it, plus
 * a data-source factory.
 */
using FenteLor;

namespace Meldanix.Core.Check21
{
    public interface ICheck21DataAccess
    {
        FenteLor.check21data SelectCheck21ForItem(long itemNum);
        Meldanix.Core.Check21.Check21DataAccessList SelectCheck21ForItems(long batchNum);
        void UpdateCheck21ForItem(FenteLor.check21data data);
    }

    public interface ICheck21DataAccessFactory
    {
        ICheck21DataAccess Create(string datasourceName);
    }
}
