using System;

namespace Meldanix.Common.Core.Keywords
{
    [Flags]
    public enum RecipientFlags
    {
        External = 1 << 0,
        Internal = 1 << 1,
        Both = 1 << 2,
        Combine = 1 << 3,
        None = 1 << 4,
    }
}
