#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    /// <summary>
    /// Specifies the behaviors of WorkView Screens
    /// </summary>
    public enum ComponentScreenBehaviors : long
    {
        /// <summary>
        /// Zero means no screen behaviour; Default is bit 0x1 and is not the zero value.
        /// </summary>
        None = 0,
        Default = 0x1,
        // The name the configuration repository's data access reads this bit under.
        IsDefault = Default,
        // The names 120's configuration items give these values.
        DefaultScreen = Default,
    }
}
