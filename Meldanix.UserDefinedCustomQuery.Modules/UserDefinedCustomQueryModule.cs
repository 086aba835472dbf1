using Meldanix.UserDefinedCustomQuery.Models;

namespace Meldanix.UserDefinedCustomQuery.Modules
{
    /// <summary>
    /// Default implementation of the <see cref="IUserDefinedCustomQueryModule"/>
    /// </summary>
    public class UserDefinedCustomQueryModule : IUserDefinedCustomQueryModule
    {
        /// <summary>
        /// Set once by the constructor and never null afterwards, because the constructor rejects a
        /// null factory.
        /// </summary>
        private IModuleFactory _factory;
        private IQueryModule _queryModule;

        /// <summary>
        /// Provides access to objects used to communicate with other Meldanix.Core API modules.
        /// </summary>
        public ICoreWrapper Core { get; private set; }

        /// <summary>
        /// Provides access to objects used to perform <see cref="IQuery"/> operations.
        /// </summary>
        public IQueryModule Query
        {
            get
            {
                // Lazy creation: the factory delegate runs on first access only, and later reads
                // return the same instance. There is no locking, so two threads reading first at
                // the same time can each invoke the factory.
                if (_queryModule == null)
                {
                    // CreateQueryModule is a delegate property, so this invokes whatever function
                    // the factory returns; a null delegate would throw here rather than in the
                    // constructor.
                    _queryModule = _factory.CreateQueryModule();
                }

                return _queryModule;
            }
        }

        /// <summary>
        /// Create a new instance of <see cref="UserDefinedCustomQueryModule"/> using the defined <see cref="IModuleFactory"/> and <see cref="ICoreWrapper"/>
        /// </summary>
        /// <param name="moduleFactory">Instance of an <see cref="IModuleFactory"/> to configure this instance of <see cref="UserDefinedCustomQueryModule"/></param>
        /// <param name="coreWrapper">Instance of a <see cref="ICoreWrapper"/> to be used for <see cref="Core"/></param>
        public UserDefinedCustomQueryModule(IModuleFactory moduleFactory, ICoreWrapper coreWrapper)
        {
            // Both dependencies are checked up front, so Query and Core never hand out a null
            // factory or wrapper.
            Guard.VerifyArgumentNotNull(moduleFactory, nameof(moduleFactory));
            Guard.VerifyArgumentNotNull(coreWrapper, nameof(coreWrapper));
            _factory = moduleFactory;
            Core = coreWrapper;
        }
    }
}
