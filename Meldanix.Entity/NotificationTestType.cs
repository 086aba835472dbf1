/*
 * Bit flags selecting notification tests, grouped into change kinds, script and filter checks, and
 * attribute checks.
 */
using System;

namespace Meldanix.Entity
{
    [Flags]
    public enum NotificationTestType
    {
        /// <summary>
        /// Zero, so HasFlag(Always) is true for every value.
        /// </summary>
        Always  =       0x00,
        WasNew  =       0x01,
        WasChanged =    0x02,
        WasDeleted =    0x04,

        TestWithScript =        0x08,
        TestWithScriptWhenChanged = 0x010,
        TestObjectAgainstFilter = 0x020,
        FilterForDependentObjects = 0x40,
        TestFilterCount = 0x080,

        TestAttributeValue  = 0x00000100,
        TestAttributeValueChangedTo = 0x00000200,
        TestAttributeValueChanged = 0x00000400,

    }
}
