using System;

namespace Meldanix.Core.Data
{

    /// <summary>
    /// Use our singleton registry when there's no other convenient way to requests data from an implementer of the StatementDataAccess interface.
    /// </summary>    
    public class StatementDataAccessRegistry
    {

        /// <summary>
        /// Get the singleton object.
        /// </summary>
        public static StatementDataAccessRegistry Instance
        {
            // Lazy with its default mode creates one instance even under concurrent first access.
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Enables the Object Builder construct to work since we never know the dependencies in advance.  
        /// </summary>
        private StatementDataAccessRegistry()
        {
        }


        /// <summary>
        /// To be used for registering objects that should be used instead of the default implementations.  
        /// If no factory is set than the default is used.  
        /// For a peer that will solely be doing its defined job then the default is usually acceptable and shouldn't be set.
        /// </summary>
        /// <param name="factory">The desired factory implementation.</param>
        public void InitializeFactory(IStatementDataAccessFactory factory)
        {
            // Last call wins; a null argument restores the default factory because GetService
            // falls back on null.
            _factory = factory;
        }

        /// <summary>
        /// Enables components to get implementations of the StatementDataAccess object to either use or configure. 
        /// If there was no use of the <see cref="InitializeFactory"/> method then the default will be returned.  
        /// If there was a call to <see cref="InitializeFactory"/> then the instance returned will have been created by the factory passed in.  
        /// If the <see cref="InitializeFactory"/> was called more than once then the last one executed will be used.  
        /// This is a thread-safe singleton.
        /// </summary>        
        /// <returns>An object that implements the StatementDataAccess interface.</returns>
        internal IStatementDataAccessFactory GetService()
        {
            // No factory is cached; each call without a registered one builds a new default.
            return _factory ?? new StatementDataAccessFactory();
        }


        /// <summary>
        /// Used to create and register objects that are to be returned instead of the defaults.
        /// </summary>
        private IStatementDataAccessFactory _factory;

        /// <summary>
        /// A thread safe singleton instance to avoid unnecessary default creations of <see cref="StatementDataAccessRegistry"/>.
        /// </summary>
        private static Lazy<StatementDataAccessRegistry> _instance = new Lazy<StatementDataAccessRegistry>(() => new StatementDataAccessRegistry());

    }

}
