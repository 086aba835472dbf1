/*
 * A flag set with one bit, UsesStyle2; zero means no flags set.
 */
using System;

namespace Meldanix.Common.Core.WorkView {
    [Flags]
    public enum StyleFlags {
        UsesStyle2 = 0x1,
    }
}
