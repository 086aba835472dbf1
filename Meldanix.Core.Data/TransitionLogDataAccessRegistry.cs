using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry for the Transition Log Data Access classes.
    /// </summary>
    public class TransitionLogDataAccessRegistry
    {
        /// <summary>
        /// Lazy builds the single instance on first access, and the default mode makes that
        /// creation thread-safe.
        /// </summary>
        private static Lazy<TransitionLogDataAccessRegistry> _instance = new Lazy<TransitionLogDataAccessRegistry>(
            () => new TransitionLogDataAccessRegistry());

        private ITransitionLogDataAccessFactory _factory;

        /// <summary>
        /// The singleton instance of the TransitionLogDataAccessRegistry.
        /// </summary>
        public static TransitionLogDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Private constructor for singleton.
        /// </summary>
        private TransitionLogDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initialize the factory to be used by this class.
        /// </summary>
        public void InitializeFactory(ITransitionLogDataAccessFactory factory)
        {
            // Passing null restores the default factory, and a later call replaces the earlier
            // factory for all later GetService calls.
            _factory = factory;
        }

        internal ITransitionLogDataAccessFactory GetService()
        {
            // With no factory initialized, every call builds a new default factory, so nothing is
            // cached and a factory set later takes effect on the next call.
            return _factory ?? new TransitionLogDataAccessFactory();
        }
    }
}
