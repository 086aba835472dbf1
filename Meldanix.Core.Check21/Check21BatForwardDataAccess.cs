/*
 * Interfaces to select, update and delete a check21batforward record by batch number, plus a
 * factory keyed by data source name.
 */
namespace Meldanix.Core.Check21
{
    public interface ICheck21BatForwardDataAccess
    {
        FenteLor.check21batforward SelectCheck21BatForward(long batchNum);
        void UpdateCheck21BatForward(FenteLor.check21batforward data);
        bool Delete(long _batchnum);
    }

    public interface ICheck21BatForwardDataAccessFactory
    {
        ICheck21BatForwardDataAccess Create(string dataSource);
    }
}
