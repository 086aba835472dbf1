namespace Meldanix.Core.Deployment
{
    using System;

    /// <summary>
    /// Class that acts as a service locator for creating DeploymentFileDataAccess classes.
    /// </summary>
    public class DeploymentFileDataAccessRegistry
    {
        private static Lazy<DeploymentFileDataAccessRegistry> _instance =
            new Lazy<DeploymentFileDataAccessRegistry>(() =>
                new DeploymentFileDataAccessRegistry());

        private IDeploymentFileDataAccessFactory _factory;

        /// <summary>
        /// Gets the instance of the DeploymentFileDataAccessRegistry
        /// </summary>
        public static DeploymentFileDataAccessRegistry Instance
        {
            // Lazy creates a single registry on first access, and the private constructor keeps it
            // the only one.
            get { return _instance.Value; }
        }
        /// <summary>
        /// Initializes the DataAccessFactory
        /// </summary>
        /// <param name="factory">
        /// The Service object implementing IDataAccessFactory.
        /// </param>
        public void InitializeFactory(
            IDeploymentFileDataAccessFactory factory)
        {
            // Replaces the process-wide factory, for example with a test double; passing null
            // restores the default.
            _factory = factory;
        }

        /// <summary>
        /// Get the service from the registry
        /// </summary>
        /// <returns>Returns the initialized service, or the default service if not initialized</returns>
        internal IDeploymentFileDataAccessFactory GetService()
        {
            // Until a factory is registered, each call returns a new default factory.
            return _factory ?? new DeploymentFileDataAccessFactory();
        }

        /// <summary>
        /// Constructor a new DeploymentDataAccessRegistry
        /// </summary>
        private DeploymentFileDataAccessRegistry()
        {
        }
    }

    /// <summary>
    /// Default factory that creates a default DataAccessClass
    /// </summary>
    class DeploymentFileDataAccessFactory : IDeploymentFileDataAccessFactory
    {
        /// <summary>
        /// Constructor a new DataAccess.
        /// </summary>
        /// <param name="datasource">
        /// The datasource to use when executing database queries.
        /// </param>
        /// <returns>
        /// The <see cref="IDeploymentFileDataAccess"/>.
        /// </returns>
        public IDeploymentFileDataAccess Create(string datasource)
        {
            // Each call returns a new data access object bound to the given data source.
            return new DeploymentFileDataAccess(datasource);
        }
    }
}
