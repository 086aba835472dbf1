using System;

namespace Meldanix.Entity
{
    /// <summary>
    /// Kinds of a transient entity field (EntityField.TransientFlags, column istransient). The bits
    /// 0x20, 0x40, 0x80 and 0x10000 of that value are EntityField's own field flags.
    /// </summary>
    [Flags]
    public enum TransientFlags : long
    {
        GroupExpand = 0x1,
        GroupSpecial = 0x2,
        SQLExpression = 0x4
    }
}
