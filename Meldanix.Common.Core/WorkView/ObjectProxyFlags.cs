/*
 * A flag set whose only named flag, Empty, is 1; zero has no name.
 */
using System;

namespace Meldanix.Common.Core.WorkView {
    [Flags]
    public enum ObjectProxyFlags {
        Empty = 0x1,
    }
}
