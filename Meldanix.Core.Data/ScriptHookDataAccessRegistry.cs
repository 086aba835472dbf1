using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Use our singleton registry when there's no other convenient way to requests data from an implementer of the ScriptHookDataAccess interface.
    /// </summary>    
    public class ScriptHookDataAccessRegistry
    {
        /// <summary>
        /// To be used for registering objects that should be used instead of the default implementations.  
        /// If no factory is set than the default is used.  
        /// For a peer that will solely be doing its defined job then the default is usually acceptable and shouldn't be set.
        /// </summary>
        /// <param name="factory">The desired factory implementation.</param>
        public void InitializeFactory(IScriptHookDataAccessFactory factory)
        {
            // Last call wins; a null argument restores the default factory because GetService
            // falls back on null.
            _factory = factory;
        }

        /// <summary>
        /// Enables components to get implementations of the ScriptHook DataAccess object to either use or configure. 
        /// If there was no use of the <see cref="InitializeFactory"/> method then the default will be returned.  
        /// If there was a call to <see cref="InitializeFactory"/> then the instance returned will have been created by the factory passed in.  
        /// If the <see cref="InitializeFactory"/> was called more than once then the last one executed will be used.  
        /// This is a thread-safe singleton.
        /// </summary>        
        /// <returns>An object that implements the ScriptHook DataAccess interface.</returns>
        public IScriptHookDataAccessFactory GetService()
        {
            // Unlike the sibling registries this one is public, so code outside the assembly can
            // fetch the factory directly.
            return _factory ?? new ScriptHookDataAccessFactory();
        }

        #region singleton implementation

        /// <summary>
        /// Get the singleton object.
        /// </summary>
        public static ScriptHookDataAccessRegistry Instance
        {
            // Lazy with its default mode builds one instance even when several threads read
            // Instance concurrently.
            get
            {
                // Only creation is guarded; _factory itself is unsynchronized, so register before
                // concurrent use.
                return _instance.Value;
            }
        }

        /// <summary>
        /// Enables the Object Builder construct to work since we never know the dependencies in advance.  
        /// </summary>
        private ScriptHookDataAccessRegistry()
        {
        }


        /// <summary>
        /// Used to create and register objects that are to be returned instead of the defaults.
        /// </summary>
        private IScriptHookDataAccessFactory _factory;

        /// <summary>
        /// A thread safe singleton instance to avoid unnecessary default creations of <see cref="ScriptHookDataAccessRegistry"/>.
        /// </summary>
        private static Lazy<ScriptHookDataAccessRegistry> _instance = new Lazy<ScriptHookDataAccessRegistry>(() => new ScriptHookDataAccessRegistry());

        #endregion

    }

}
