/*
 * Holds the application-wide system properties, configuration items and connection strings behind
 * one private lock object, and replaces them through UpdateConfiguration. Each property accessor
 * takes that lock for its single read or write. Lock() returns a LockContext built on the same
 * token, which the application factory uses around reading all three values. An update builds new
 * collections first and then, inside a single lock, assigns each part that is not null. A null
 * part leaves the current value as it was.
 */
using System.Collections.Generic;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.Default
{
    /// <summary>
    /// Represents a default implementation of the <see cref="ApplicationConfigurationService"/>.
    /// </summary>
    internal class DefaultApplicationConfigurationService : ApplicationConfigurationService
    {
        /// <inheritdoc />
        public override SystemProperties SystemProperties
        {
            get
            {
                lock (LockToken)
                {
                    return base.SystemProperties;
                }
            }
            protected set
            {
                // Monitor locks are re-entrant, so this setter can run on a thread that already
                // holds the token through UpdateConfiguration or a Lock() scope without blocking
                // itself.
                lock (LockToken)
                {
                    base.SystemProperties = value;
                }
            }
        }

        /// <inheritdoc />
        public override ConfigurationItemCollection ConfigurationItems
        {
            get
            {
                lock (LockToken)
                {
                    return base.ConfigurationItems;
                }
            }
            protected set
            {
                lock (LockToken)
                {
                    base.ConfigurationItems = value;
                }
            }
        }

        /// <inheritdoc />
        public override ConnectionStringCollection ConnectionStrings
        {
            get
            {
                lock (LockToken)
                {
                    return base.ConnectionStrings;
                }
            }
            protected set
            {
                lock (LockToken)
                {
                    base.ConnectionStrings = value;
                }
            }
        }

        private object LockToken => _lockToken;

        private bool IsDisposed { get; set; }

        private readonly object _lockToken = new object();

        /// <summary>
        /// Releases all resources used by the current instance.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> if the method call comes from a Dispose method (its value is <see langword="false"/> if it comes from a finalizer); otherwise, <see langword="false"/>.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                IsDisposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Locks the current instance.
        /// </summary>
        public LockContext Lock()
        {
            return new LockContext(LockToken);
        }

        /// <inheritdoc />
        public override void UpdateConfiguration(Update update)
        {
            // The copies are made before the lock is taken, so the lock covers only the three
            // assignments.
            var systemProperties = MaybeCreateSystemPropertiesUpdate(update.SystemProperties);
            var configurationItems = MaybeCreateConfigurationItemsUpdate(update.ConfigurationItems);
            var connectionStrings = MaybeCreateConnectionStringsUpdate(update.ConnectionStrings);

            lock (LockToken)
            {
                // All three assignments happen under one hold of the lock, so code reading inside
                // a Lock() scope gets either the old or the new set of values, not a mix.
                MaybeUpdateSystemProperties(systemProperties);
                MaybeUpdateConfigurationItems(configurationItems);
                MaybeUpdateConnectionStrings(connectionStrings);
            }
        }

        private void MaybeUpdateSystemProperties(SystemProperties? systemProperties)
        {
            if (systemProperties == null)
            {
                return;
            }

            this.SystemProperties = systemProperties;
        }

        private void MaybeUpdateConfigurationItems(ConfigurationItemCollection? configurationItems)
        {
            if (configurationItems == null)
            {
                return;
            }

            ConfigurationItems = configurationItems;
        }

        private void MaybeUpdateConnectionStrings(ConnectionStringCollection? connectionStrings)
        {
            if (connectionStrings == null)
            {
                return;
            }

            ConnectionStrings = connectionStrings;
        }

        /// <summary>
        /// System properties are passed through as they are; unlike the two collections below, no
        /// new object is built, so the stored value is the caller's own instance.
        /// </summary>
        private SystemProperties? MaybeCreateSystemPropertiesUpdate(SystemProperties? systemProperties)
        {
            return systemProperties;
        }

        private ConfigurationItemCollection? MaybeCreateConfigurationItemsUpdate(ICollection<ConfigurationItem>? configurationItems)
        {
            if (configurationItems == null)
            {
                return null;
            }

            // A new collection is built from the caller's items, so later adds or removes on the
            // caller's collection don't change the stored one; the items themselves are shared. An
            // empty input gives an empty collection, which, unlike null, does replace the current
            // items.
            var configurationItemsUpdate = new ConfigurationItemCollection();
            foreach (var item in configurationItems) { configurationItemsUpdate.Add(item); }
            return configurationItemsUpdate;
        }

        private ConnectionStringCollection? MaybeCreateConnectionStringsUpdate(ICollection<ConnectionString>? connectionStrings)
        {
            if (connectionStrings == null)
            {
                return null;
            }

            // Same rule as for configuration items: null means no change, and an empty input
            // clears the stored connection strings.
            var connectionStringsUpdate = new ConnectionStringCollection();
            foreach (var item in connectionStrings) { connectionStringsUpdate.Add(item); }
            return connectionStringsUpdate;
        }

    }
}
