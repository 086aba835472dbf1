/*
 * Yields user info records and the current user as a full IUser.
 */
using System.Collections.Generic;

namespace Meldanix
{
    public interface IUserProvider
    {
        IEnumerable<IUserInfo> Users { get; }
        IUser GetCurrentUser();
    }
}
