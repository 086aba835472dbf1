using System;

namespace Meldanix
{
    /// <summary>
    /// AllPrivileges must be widened to OR together every new flag whenever one is added.
    /// </summary>
    [Flags]
    public enum DiscussionThreadPrivilege : long
    {
        None = 0,
        View = 1,
        AllPrivileges = View,
        /// <summary>
        /// The name Collaboration's Module gives the view privilege.
        /// </summary>
        Read = View
    }
}
