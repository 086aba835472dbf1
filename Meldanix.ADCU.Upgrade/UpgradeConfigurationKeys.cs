using Meldanix.ADCU.Common;

namespace Meldanix.ADCU.Upgrade {

    /// <summary>
    /// Configuration keys with possible property names used in a settings file.
    /// </summary>
    public class UpgradeConfigurationKeys : ConfigurationKeys {

        /// <summary>
        /// Internal constructor, so only this assembly creates key sets.
        /// </summary>
        internal UpgradeConfigurationKeys() : base() { }

    }

}
