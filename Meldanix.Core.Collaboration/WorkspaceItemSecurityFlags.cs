/*
 * Item security flags; View is zero, so HasFlag(View) always returns true.
 */
using System;

namespace Meldanix.Core.Collaboration
{
    [Flags]
    public enum WorkspaceItemSecurityFlags
    {
        View = 0,
        Modify = 1
    }
}
