/*
 * A user group, indexable by ID and name, that lists its members for a given session as IUser
 * objects or as IUserInfo records.
 */
namespace Meldanix
{
    public interface IUserGroup
        : ICoreObject, ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        ICoreObjectList<IUser> GetUsers(ISession session);

        ICoreObjectList<IUserInfo> GetUsersInfo(ISession session);
    }
}
