/*
 * Bit flags for products: None is 0 and AP is bit 1.
 */
using System;

namespace Meldanix.Common.DataCapture
{
    [Flags]
    public enum ConfigurationProductFlag
    {
        None = 0,
        AP = 1
    }
}
