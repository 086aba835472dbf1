using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry for the Topaz module that provides a factory to initialize
    /// and retrieve services needed by the Topaz module, such as ITopazSignatureDataAccess.
    /// </summary>
    public class TopazSignatureDataAccessRegistry
    {
        #region Private Members

        /// <summary>
        /// Factory
        /// </summary>
        private ITopazSignatureDataAccessFactory _factory;

        /// <summary>
        /// The internal lazy instance.
        /// </summary>
        private static Lazy<TopazSignatureDataAccessRegistry> _instance = new Lazy<TopazSignatureDataAccessRegistry>(() => new TopazSignatureDataAccessRegistry());

        #endregion

        #region Static Properties

        /// <summary>
        /// The singleton instance of the registry.
        /// </summary>
        public static TopazSignatureDataAccessRegistry Instance
        {
            get
            {
                // The Lazy default is thread-safe, so every caller shares one registry even if the
                // first accesses race.
                return _instance.Value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Internal constructor.
        /// </summary>
        private TopazSignatureDataAccessRegistry()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initialize the Topaz factory.
        /// </summary>
        /// <param name="factory">Factory to use.</param>
        public void InitializeFactory(ITopazSignatureDataAccessFactory factory)
        {
            // Passing null is allowed and restores the default factory on the next GetService
            // call. The field is not synchronized, so initialize before data access starts.
            _factory = factory;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Retrieve the service. If not initialized, return the internal
        /// service.
        /// </summary>
        /// <returns>Service.</returns>
        internal ITopazSignatureDataAccessFactory GetService()
        {
            // A new default factory is built on every call while no factory is set; it is never
            // stored, so a later InitializeFactory still takes effect.
            return _factory ?? new TopazSignatureDataAccessFactory();
        }

        #endregion
    }
}
