using Meldanix.Data.Database;
using System;

namespace Meldanix.ADCU.ReUpgrade {

    /// <summary>
    /// Used as an implementation of ReUpgradeEvent if a ReUpgradeEvent is unavailable.
    /// </summary>
    internal class NullReUpgradeEvent : ReUpgradeEvent {

        /// <summary>
        /// Null makes CheckRequiredPrivileges skip adding a schema.
        /// </summary>
        public override Schema Schema { get { return null; } }

        public override void Execute(string migrationName, ReUpgradeContext context) {
            // Throws only at Execute. All the earlier checks still run, so their errors are
            // reported first.
            throw new InvalidOperationException("ReUpgrade cannot be performed because a ReUpgradeEvent is not defined" +
                " in the loaded schema dll.");
        }

        /// <summary>
        /// Never blocks, so a missing event surfaces through Execute and not as a pending-upgrade
        /// error.
        /// </summary>
        public override bool CanExecuteReUpgrade(string lastCompletedMigrationName) { return true; }

    }

}
