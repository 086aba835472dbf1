/*
 * Declares data-source-scoped constraint reads: all of them, one by ID, or those belonging to one
 * constraint set ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IConstraintProvider : IProviderBase
    {
        ICoreObjectList<IConstraint> GetConstraints(string dataSourceName);
        IConstraint FromID(string dataSourceName, long id);
        ICoreObjectList<IConstraint> GetConstraintsForSet(string dataSourceName, long constraintSetId);
    }
}
