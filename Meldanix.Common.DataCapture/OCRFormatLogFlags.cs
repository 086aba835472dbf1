/*
 * A flags enum whose only named value is None, meaning no bits set.
 */
using System;

namespace Meldanix.Common.DataCapture
{
    [Flags]
    public enum OCRFormatLogFlags
    {
        None = 0
    }
}
