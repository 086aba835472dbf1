/*
 * Declares one data-source-scoped query for the constraints of a filter ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IFilterConstraintProvider : IProviderBase
    {
        ICoreObjectList<IFilterConstraint> GetFilterConstraints(string dataSourceName, long filterID);
    }
}
