/*
 * Carries the database context and logging adapter handed to a ReUpgradeEvent. The internal
 * constructor requires both to be non-null.
 */
using Meldanix.Data;

namespace Meldanix.ADCU.ReUpgrade {
    /// <summary>
    /// Encapsulation of resources used and provided to the ReUpgradeEvent.
    /// </summary>
    public class ReUpgradeContext {

        /// <summary>
        /// Lets subclasses be created without arguments, which leaves DatabaseContext and
        /// LoggingAdapter null.
        /// </summary>
        protected ReUpgradeContext() { }

        internal ReUpgradeContext(DatabaseContext databaseContext, LoggingAdapter loggingAdapter) {
            Guard.VerifyArgumentNotNull(databaseContext, nameof(databaseContext));
            Guard.VerifyArgumentNotNull(loggingAdapter, nameof(loggingAdapter));
            DatabaseContext = databaseContext;
            LoggingAdapter = loggingAdapter;
        }

        public DatabaseContext DatabaseContext { get; }

        public LoggingAdapter LoggingAdapter { get; }

    }

}
