using System.Collections.Generic;


namespace Meldanix.OnBaseApps
{
    /// <summary>
    /// Defines an object to hold ProductConfiguration objects indexed by ConfigId.
    /// </summary>
    public interface IOBAConfigApplicationCollection
    {
        /// <summary>
        /// A collection of product configurations. May contain all available.
        /// </summary>
        IEnumerable<IOBAConfigApplication> Items { get; set; }
    }

    /// <summary>
    /// Defines an OBA configuration setting.
    /// </summary>
    public interface IOBAConfigApplication
    {
        /// <summary>
        /// Configuration ID
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// Configuration's system name
        /// </summary>
        string SystemName { get; set; }


        /// <summary>
        /// The ID of the screen that should be launch when the application launches.
        /// </summary>
        string BootstrapScreen { get; set; }

        /// <summary>
        /// The configured screens
        /// </summary>
        IEnumerable<IOBAConfigScreen> Screens { get; set; }
    }

    /// <summary>
    /// Defines an OBA configuration setting.
    /// </summary>
    public interface IOBAConfigScreen
    {
        /// <summary>
        /// Configuration ID
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// Configuration's system name
        /// </summary>
        string SystemName { get; set; }
    }
}
