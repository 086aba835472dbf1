/*
 * Declares one public read returning the constraint sets of a data source.
 */
namespace Meldanix.WorkView.Data
{
    public interface IConstraintSetDataAccess
    {
        ICoreObjectList<IConstraintSet> GetConstraintSets(string dataSourceName);
    }
}
