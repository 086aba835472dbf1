/*
 * Builds the configuration for an upgrade run. Create runs the migration loader's upgrade-event
 * setup against a fresh MigrationEventBuilder and then registers every event and option that
 * builder produced. Map later fills settings from an IConfiguration through the
 * ConfigurationMapper built with the given logger.
 */
using Meldanix.ADCU.Common;
using Meldanix.ADCU.Migration;
using Microsoft.Extensions.Configuration;

namespace Meldanix.ADCU.Upgrade {
    public sealed class UpgradeConfiguration : MigrationConfiguration {

        ConfigurationMapper _mapper;

        public static UpgradeConfiguration Create(MigrationLoader migrationLoader, LoggingAdapter logger) {
            Guard.VerifyArgumentNotNull(migrationLoader, nameof(migrationLoader));
            Guard.VerifyArgumentNotNull(logger, nameof(logger));

            // The configuration is built before the loader is consulted, so the events and options
            // below are added to this instance rather than passed to the constructor.
            var configuration = new UpgradeConfiguration(migrationLoader, new ConfigurationMapper(logger));

            var migrationBuilder = new MigrationEventBuilder();
            // The loader fills the builder here, and only afterwards are its events and options
            // read back. Reading them earlier would return whatever the builder held before
            // configuration.
            migrationLoader.ConfigureUpgradeEvents(migrationBuilder);
            foreach (var migrationEvent in migrationBuilder.GetMigrationEvents()) {
                configuration.RegisterMigrationEvent(migrationEvent);
            }
            // Options are registered after all events, in the order the builder returns them.
            foreach (var migrationOptions in migrationBuilder.GetMigrationOptions()) {
                configuration.AddMigrationOption(migrationOptions);
            }

            return configuration;
        }

        public UpgradeConfigurationKeys Keys { get; } = new UpgradeConfigurationKeys();

        internal UpgradeConfiguration(MigrationLoader migrationLoader, ConfigurationMapper mapper) {
            Guard.VerifyArgumentNotNull(migrationLoader, nameof(migrationLoader));
            Guard.VerifyArgumentNotNull(mapper, nameof(mapper));

            MigrationLoader = migrationLoader;
            _mapper = mapper;
        }

        internal MigrationLoader MigrationLoader { get; }

        /// <summary>
        /// Delegates all key lookup and validation to the ConfigurationMapper given at
        /// construction, passing this instance as the target.
        /// </summary>
        public override void Map(IConfiguration configuration) {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            _mapper.Map(this, configuration);
        }

    }

}
