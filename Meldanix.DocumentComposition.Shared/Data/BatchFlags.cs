/*
 * Bit flags for batch processing options, combinable with bitwise OR.
 */
#region Using Directives

using System;

#endregion // Using Directives

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Flags regarding Batch Processing Options
    /// </summary>
    [Flags]
    public enum BatchFlags
    {
        /// <summary>
        /// The lowest value is 0x08 and there is no zero member, so a cleared value prints as "0".
        /// </summary>
        InheritKeywords = 0x08,
        CreateRevisionIfPossible = 0x10,
        UseSessionPropertyBag = 0x20,
        UseScopedPropertyBag = 0x40,
        UsePersistentWorkItemPropertyBag = 0x80
    }
}
