using Meldanix.Data.Database;

namespace Meldanix.ADCU.ReUpgrade {

    /// <summary>
    /// Abstract class for ReUpgradeEvent to roll back the database to the prior released version.
    /// ReUpgradeEvent can be provided by the customizing entity but not required.
    /// </summary>
    public abstract class ReUpgradeEvent {

        /// <summary>
        /// The event comes from the loaded schema dll. NullReUpgradeEvent stands in when there is
        /// none.
        /// </summary>
        protected ReUpgradeEvent() { }

        public abstract void Execute(string migrationName, ReUpgradeContext context);

        /// <summary>
        /// Returning false makes DatabaseReUpgrade refuse and ask for an Upgrade first.
        /// </summary>
        public abstract bool CanExecuteReUpgrade(string lastCompletedMigrationName);

        /// <summary>
        /// May be null. Then the privileges check runs without a schema.
        /// </summary>
        public abstract Schema Schema { get; }

    }

}
