/*
 * Finds a user by ID, or by name and user type, optionally with a nullable institution ID.
 */
namespace Meldanix.Providers
{
    public interface IUserProvider
    {
        IUser GetUser(string dataSourceName, long id);

        IUser GetUser(string dataSourceName, string name, UserType type);

        IUser GetUser(string dataSourceName, string name, UserType type, long? institutionID);
    }
}
