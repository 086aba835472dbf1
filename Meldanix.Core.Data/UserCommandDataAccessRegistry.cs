using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry for the User Command Data Access Factories.
    /// </summary>
    public class UserCommandDataAccessRegistry
    {
        private static Lazy<UserCommandDataAccessRegistry> _instance = new Lazy<UserCommandDataAccessRegistry>(
            () => new UserCommandDataAccessRegistry());

        private IUserCommandDataAccessFactory _factory;

        /// <summary>
        /// The singleton instance of the UserCommandDataAccessRegistry.
        /// </summary>
        public static UserCommandDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Private constructor for singleton.
        /// </summary>
        private UserCommandDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initialize the factory to be used by this class.
        /// </summary>
        public void InitializeFactory(IUserCommandDataAccessFactory factory)
        {
            // Passing null restores the default factory; the last value set wins for all later
            // callers.
            _factory = factory;
        }

        internal IUserCommandDataAccessFactory GetService()
        {
            // Without an initialized factory, each call builds a new default factory, so a factory
            // set later applies to the next call.
            return _factory ?? new UserCommandDataAccessFactory();
        }
    }
}
