/*
 * Combinable WorkView object rights; all three together equal 7.
 */
using System;

namespace Meldanix.Core.Collaboration
{
    [Flags]
    public enum WorkviewRights
    {
        AddObject = 1,
        ViewObject = 2,
        RemoveObject = 4
    }
}
