/*
 * Declares data-source-scoped constraint set reads, either all of them or one by ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IConstraintSetProvider : IProviderBase
    {
        ICoreObjectList<IConstraintSet> GetConstraintSets(string dataSourceName);
        IConstraintSet FromID(string dataSourceName, long id);
    }
}
