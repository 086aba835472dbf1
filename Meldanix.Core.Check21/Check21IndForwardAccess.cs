/*
 * Interfaces to select, update and insert a check21indforward record keyed by item number, plus a
 * factory that opens one per data source name.
 */
namespace Meldanix.Core.Check21
{
    public interface ICheck21IndForwardAccess
    {
        FenteLor.check21indforward SelectCheck21IndForward(long itemNum);
        void UpdateCheck21IndForward(FenteLor.check21indforward data);
        bool Insert(FenteLor.check21indforward check21IndForward);
    }

    public interface ICheck21IndForwardAccessFactory
    {
        ICheck21IndForwardAccess Create(string datasourceName);
    }
}
