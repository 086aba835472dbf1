namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// Looks up the constraints of a sub filter.
    /// </summary>
    public interface ISubFilterConstraintProvider : IProviderBase
    {
        ICoreObjectList<ISubFilterConstraint> GetSubFilterConstraints(string dataSourceName, long subFilterID);
    }
}
