/*
 * Flag bits for a stored value set, where Deleted marks a removed set.
 */
using System;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue
{
    [Flags]
    public enum ValueSetFlags : long
    {
        None = 0L,
        Deleted = 1L
    }
}
