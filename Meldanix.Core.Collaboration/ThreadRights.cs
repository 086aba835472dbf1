/*
 * Combinable thread right bits; Read | Reply | PostNew equals 7.
 */
using System;

namespace Meldanix.Core.Collaboration
{
    [Flags]
    public enum ThreadRights
    {
        Read = 1,
        Reply = 2,
        PostNew = 4
    }
}
