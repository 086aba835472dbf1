/*
 * Declares sub-filter constraint reads for a data source, and insert, update and delete that take
 * the constraint object alone.
 */
namespace Meldanix.WorkView.Data
{
    internal interface ISubFilterConstraintDataAccess
    {
        ICoreObjectList<ISubFilterConstraint> GetSubFilterConstraints(string dataSourceName);
        void InsertSubFilterConstraint(ISubFilterConstraint iSubFilterConstraint);
        void UpdateSubFilterConstraint(ISubFilterConstraint iSubFilterConstraint);
        void DeleteSubFilterConstraint(ISubFilterConstraint iSubFilterConstraint);
    }
}
