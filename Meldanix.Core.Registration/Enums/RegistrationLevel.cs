/*
 * Flags for where a registration applies. Global is 0, which is the no-flags value.
 */
using System;
using Meldanix.Types;

namespace Meldanix.Core.Registration.Enums
{
    [Flags]
    public enum RegistrationLevel : long
    {
        Global = 0,
        Datasource = 0x1,
    }
}
