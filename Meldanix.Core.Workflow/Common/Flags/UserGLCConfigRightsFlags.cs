using System;

namespace Meldanix.Core.Workflow.Common.Flags
{
    /// <summary>
    /// Rights of a user group on a life cycle (USERGLC.CONFIGRIGHTS).
    /// </summary>
    [Flags]
    public enum UserGLCConfigRightsFlags : long
    {
        None = 0,
        Configure = 0x1,
        UserGroupAccess = 0x2,
        EnableAssign = 0x4,
        EnableModify = 0x8,
    }
}
