using Meldanix.ADCU.Common;
using Microsoft.Extensions.Configuration;

namespace Meldanix.ADCU.ReUpgrade {
    /// <summary>
    /// Defines and maps configuration from a settings file.
    /// </summary>
    public class ReUpgradeConfiguration : DatabaseConfiguration {

        ConfigurationMapper _mapper;

        /// <summary>
        /// Reuses the upgrade key set, so both commands read the same settings names.
        /// </summary>
        public ConfigurationKeys Keys { get; } = new Upgrade.UpgradeConfigurationKeys();

        /// <summary>
        /// Parameterless for subclasses. _mapper stays null, so a subclass that does not override
        /// Map will fail there.
        /// </summary>
        protected ReUpgradeConfiguration() { }

        /// <summary>
        /// ReUpgradeEvent is not guarded and may be null. The mapper is required.
        /// </summary>
        internal ReUpgradeConfiguration(ReUpgradeEvent reUpgradeEvent, ConfigurationMapper mapper) {
            Guard.VerifyArgumentNotNull(mapper, nameof(mapper));

            ReUpgradeEvent = reUpgradeEvent;
            _mapper = mapper;
        }

        /// <summary>
        /// Virtual so subclasses can supply the event.
        /// </summary>
        public virtual ReUpgradeEvent ReUpgradeEvent { get; }

        /// <summary>
        /// Maps and validates the configuration received from the hosting entity to match configuration values
        /// required by the program to connect and upgrade the application's dataset.
        /// </summary>
        /// <param name="configuration">Configuration built by the calling instance.</param>
        public override void Map(IConfiguration configuration) {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            _mapper.Map(this, configuration);
        }

        /// <summary>
        /// The logger is passed to the mapper without a null check here.
        /// </summary>
        public static ReUpgradeConfiguration Create(ReUpgradeEvent reUpgradeEvent, LoggingAdapter logger) {
            return new ReUpgradeConfiguration(reUpgradeEvent, new ConfigurationMapper(logger));
        }

    }

}
