/*
 * Holds one user group's permissions on a form control as an unchangeable pair, compared by value
 * so that equal pairs match in sets and dictionaries.
 */
using System;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The permissions one user group has on a control of a form (a ufsecurity row).
    /// </summary>
    public sealed class FormControlUserGroupSecurityTuple : IEquatable<FormControlUserGroupSecurityTuple>
    {
        public FormControlUserGroupSecurityTuple(long userGroupID, Permissions permissions)
        {
            UserGroupID = userGroupID;
            Permissions = permissions;
        }

        public long UserGroupID { get; }

        public Permissions Permissions { get; }

        public bool Equals(FormControlUserGroupSecurityTuple other)
        {
            // Null gives false, and the permissions must be the same whole value, so a group
            // holding more combined flags than another is not equal to it.
            return other != null && other.UserGroupID == UserGroupID && other.Permissions == Permissions;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FormControlUserGroupSecurityTuple);
        }

        public override int GetHashCode()
        {
            // XOR of the two hashes gives equal pairs equal hashes, as Equals needs.
            return UserGroupID.GetHashCode() ^ Permissions.GetHashCode();
        }
    }
}
