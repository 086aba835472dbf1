using System;

namespace Meldanix.Workflow.Shared.WAM
{
    //NOTE: Needs to be kept in sync with the Server Side DB
    /// <summary>
    /// Enum to specify what family of user rule this row represents
    /// 0 = all users
    /// 1 = current user
    /// </summary>
    public enum UserTypeEnum
    {
        // Do not change
        AllUsers = 0,
        /// <summary>
        /// Values must match the server database, so existing numbers must not be renumbered or
        /// reused.
        /// </summary>
        CurrentUser = 1,
        // The replace approval status action's names: every approver on the item, or only the
        // session's user.
        Group = AllUsers,
        User = CurrentUser,
    }
}
