namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// Looks up partials by id or by the item they belong to.
    /// </summary>
    public interface IPartialProvider : IProviderBase
    {
        IPartial GetPartialByID(string dataSourceName, long partialID);
        ICoreObjectList<IPartial> GetPartials(string dataSourceName);
        IPartial FromSource(string dataSourceName, long objectKey, ObjectType objectType);
    }
}
