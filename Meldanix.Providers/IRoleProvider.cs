/*
 * Returns a data source's roles: all of them, one by ID, or those of a user ID.
 */
using System.Collections.Generic;

namespace Meldanix.Providers
{
    public interface IRoleProvider
    {
        ICoreObjectList<IRole> GetRoles(string dataSourceName);

        IRole GetRole(string dataSourceName, long id);

        IEnumerable<IRole> GetRolesForUser(string datasourceName, long userID);
    }
}
