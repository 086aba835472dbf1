/*
 * Declares lookups of user security attributes. Each lookup comes in two forms, one keyed by data
 * source name and one by session. The user group name lookup comes only in the session form.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// The members of UserSecurityAttributeProvider that its callers use.
    /// </summary>
    public interface IUserSecurityAttributeProvider : IProviderBase
    {
        ICoreObjectList<IUserSecurityAttribute> GetUserSecurityAttributes(string dataSourceName);
        /// <summary>
        /// Narrows the list to the attributes of one user group, given by its number.
        /// </summary>
        ICoreObjectList<IUserSecurityAttribute> GetUserSecurityAttributes(string dataSourceName, long userGroupNum);
        IUserSecurityAttribute FromID(string dataSourceName, long userSecurityAttributeId);
        ICoreObjectList<IUserSecurityAttribute> GetUserSecurityAttributes(ISession session);
        ICoreObjectList<IUserSecurityAttribute> GetUserSecurityAttributes(ISession session, long userGroupNum);
        IUserSecurityAttribute FromID(ISession session, long userSecurityAttributeId);
        /// <summary>
        /// Resolves the group name from an attribute object that was already fetched, not from an
        /// id.
        /// </summary>
        string GetUserGroupName(ISession session, IUserSecurityAttribute userSecAttr);
    }
}
