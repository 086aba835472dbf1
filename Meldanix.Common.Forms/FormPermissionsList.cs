using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// What a user may do with the controls of a form revision, by control key: the permissions
    /// of all the user's groups together.
    /// </summary>
    public class FormPermissionsList : Dictionary<string, Permissions>
    {
        public FormPermissionsList()
            : base(ControlBase.IDComparer)
        {
        }

        /// <summary>
        /// Adds the permissions to those held for the control; a control first named with
        /// <see cref="Permissions.None"/> holds none until a group grants some.
        /// </summary>
        public void AppendPermissions(string controlID, Permissions permissions)
        {
            Permissions held;
            TryGetValue(controlID, out held);
            this[controlID] = held | permissions;
        }
    }
}
