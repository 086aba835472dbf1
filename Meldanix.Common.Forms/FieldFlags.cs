/*
 * Bit flags for a form field; Required is another name for FieldRequired.
 */
using System;

namespace Meldanix.Common.Forms
{
    [Flags]
    public enum FieldFlags
    {
        None = 0,
        FieldRequired = 1,
        Required = FieldRequired
    }
}
