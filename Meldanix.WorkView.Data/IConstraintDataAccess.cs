/*
 * Declares one read returning the constraints of a data source.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IConstraintDataAccess
    {
        ICoreObjectList<IConstraint> GetConstraints(string dataSourceName);
    }
}
