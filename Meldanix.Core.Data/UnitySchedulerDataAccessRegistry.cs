using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry for the Unity Scheduler Data Access classes.
    /// </summary>
    public class UnitySchedulerDataAccessRegistry
    {
        private static Lazy<UnitySchedulerDataAccessRegistry> _instance = new Lazy<UnitySchedulerDataAccessRegistry>(
            () => new UnitySchedulerDataAccessRegistry());

        private IUnitySchedulerDataAccessFactory _factory;

        /// <summary>
        /// The singleton instance of the UnitySchedulerDataAccessRegistry.
        /// </summary>
        public static UnitySchedulerDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Private constructor for singleton.
        /// </summary>
        private UnitySchedulerDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initialize the factory to be used by this class.
        /// </summary>
        public void InitializeFactory(IUnitySchedulerDataAccessFactory factory)
        {
            // Passing null restores the default factory for later GetService calls.
            _factory = factory;
        }

        /// <summary>
        /// Gets the factory to generate instances of <see cref="IUnitySchedulerDataAccess"/>.
        /// </summary>
        public IUnitySchedulerDataAccessFactory GetService()
        {
            // Without an initialized factory, each call returns a fresh default factory; setting
            // one later takes effect on the next call.
            return _factory ?? new UnitySchedulerDataAccessFactory();
        }
    }
}
