using System;

namespace Meldanix.OnBaseApps.Controls
{
    /// <summary>
    /// Interface for the Action Configuration
    /// </summary>
    public interface IActionConfiguration
    {
        /// <summary>
        /// Type of Action
        /// </summary>
        string Type { get; }
    }
}
