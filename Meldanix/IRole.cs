/*
 * A role, indexable by ID and name, that lists its members as IUser objects or as IUserInfo
 * records.
 */
namespace Meldanix
{
    public interface IRole
        : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        ICoreObjectList<IUser> GetUsers();

        ICoreObjectList<IUserInfo> GetUsersInfo();
    }
}
