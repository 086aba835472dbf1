namespace Meldanix.Core.Data
{
    using System;

    using Meldanix.Data.Legacy;

    /// <summary>
    /// Provides a static registry for an implementation of the <see cref="IExternalDatabaseConfigurationDataAccessFactory"/>.
    /// </summary>
    public class ExternalDatabaseConfigurationDataAccessRegistry
    {
        /// <summary>
        /// Thread-safe lazy singleton; nothing runs until Instance is first read.
        /// </summary>
        private static Lazy<ExternalDatabaseConfigurationDataAccessRegistry> _instance = new Lazy<ExternalDatabaseConfigurationDataAccessRegistry>(() =>
        {
            return new ExternalDatabaseConfigurationDataAccessRegistry();
        });

        private IExternalDatabaseConfigurationDataAccessFactory _factory;

        /// <summary>
        /// Initializes a new static instance of the <see cref="ExternalDatabaseConfigurationDataAccessRegistry"/> class.
        /// </summary>
        private ExternalDatabaseConfigurationDataAccessRegistry()
        {
        }

        /// <summary>
        /// Gets the singleton instance.
        /// </summary>
        public static ExternalDatabaseConfigurationDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }
        /// <summary>
        /// Initializes the static factory
        /// </summary>
        /// <param name="factory">The IExternalDatabaseConfigurationDataAccessFactory</param>
        public void InitializeFactory(IExternalDatabaseConfigurationDataAccessFactory factory)
        {
            // Setting null makes GetService build the default factory again.
            _factory = factory;
        }

        /// <summary>
        /// Gets the registered service.
        /// </summary>
        /// <returns>Returns the service if it is set. Otherwise, returns a default service.</returns>
        internal IExternalDatabaseConfigurationDataAccessFactory GetService()
        {
            // GetService is internal, so only this assembly resolves the factory; a new default is
            // made on each call.
            return _factory ?? new ExternalDatabaseConfigurationDataAccessFactory();
        }
    }

    /// <summary>
    /// Provides a default implementation for creating <see cref="IExternalDatabaseConfigurationDataAccess"/> objects.
    /// </summary>
    internal class ExternalDatabaseConfigurationDataAccessFactory : IExternalDatabaseConfigurationDataAccessFactory
    {
        /// <summary>
        /// returns data access for module
        /// </summary>
        /// <param name="dataSourceName">datasource name or empty string</param>
        /// <returns>ExternalDatabaseConfigurationDataAccess</returns>
        public IExternalDatabaseConfigurationDataAccess Create(string dataSourceName)
        {
            return new ExternalDatabaseConfigurationDataAccess(dataSourceName);
        }
    }
}
