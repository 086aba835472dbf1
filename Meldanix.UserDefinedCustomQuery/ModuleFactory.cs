using System;
using Meldanix.UserDefinedCustomQuery.Modules;

namespace Meldanix.UserDefinedCustomQuery
{
    /// <summary>
    /// Manages the creation of UDCQ modules.
    /// </summary>
    public class ModuleFactory : IModuleFactory
    {
        /// <summary>
        /// The top-level module is created once per factory and then shared. Every query module
        /// this factory makes receives this same instance.
        /// </summary>
        private readonly IUserDefinedCustomQueryModule _module;

        /// <inheritdoc />
        public IUserDefinedCustomQueryModule UserDefinedCustomQueryModule => _module;

        /// <inheritdoc />
        public Func<IQueryModule> CreateQueryModule { get; private set; }

        /// <summary>
        /// Initialize the instance.
        /// </summary>
        /// <param name="coreWrapper">The core wrapper to use for core operations.</param>
        public ModuleFactory(ICoreWrapper coreWrapper)
        {
            // The argument is checked before anything else runs, so a null wrapper fails before
            // any module is built.
            Guard.VerifyArgumentNotNull(coreWrapper, nameof(coreWrapper));
            // The delegate is assigned before the module is constructed. This is because the
            // factory passes itself to that constructor, and the constructor may read
            // CreateQueryModule.
            CreateQueryModule = createQueryModule;
            // The factory is handed to the module while its own constructor is still running. The
            // only member not yet assigned at that point is this same _module field.
            _module = new UserDefinedCustomQueryModule(this, coreWrapper);
        }

        /// <summary>
        /// Create a new query module.
        /// </summary>
        /// <returns>A new query module.</returns>
        private IQueryModule createQueryModule()
        {
            // Each call builds a new QueryModule, so callers never share query module state. Each
            // one is tied to the single top-level module and to the shared logger.
            return new QueryModule(UserDefinedCustomQueryModule, Meldanix.Logging.Logger.ILogger);
        }
    }
}
