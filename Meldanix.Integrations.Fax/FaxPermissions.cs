using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Integrations.Fax
{
    /// <summary>
    /// The users and groups a fax rule applies to.
    /// </summary>
    public class FaxPermissions
    {
        public List<PermissionObject> Permitted { get; } = new List<PermissionObject>();

        /// <summary>
        /// Whether the rule applies to a user (a permission object with its group as parent): an
        /// entry with empty ID and parent permits all users, a group entry (empty parent) permits
        /// its members, and a user entry permits that user.
        /// </summary>
        public bool HasPermission(PermissionObject user)
        {
            return Permitted.Any(p =>
                string.IsNullOrEmpty(p.ParentID)
                    ? string.IsNullOrEmpty(p.ID) || p.ID == user.ParentID
                    : p.ID == user.ID);
        }
    }
}
