namespace Meldanix
{
    /// <summary>
    /// A user group, found by its ID or name.
    /// </summary>
    public interface IUserGroupInfo : ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
    }
}
