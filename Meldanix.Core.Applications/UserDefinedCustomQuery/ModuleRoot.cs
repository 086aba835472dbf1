using System;

using Meldanix.Core.License;
using Meldanix.UserDefinedCustomQuery;
using Meldanix.UserDefinedCustomQuery.Core;
using Meldanix.UserDefinedCustomQuery.Modules;

namespace Meldanix.Core.Applications.UserDefinedCustomQuery
{
    /// <summary>
    /// Provides a way for the workstation to create an instance of the <see cref="IUserDefinedCustomQueryModule"/> interface.
    /// </summary>
    public static class ModuleRoot
    {
        /// <summary>
        /// A function capable of creating a <see cref="IUserDefinedCustomQueryModule"/> instance for the workstation server.
        /// </summary>
        public static Func<ICoreContext, IUserDefinedCustomQueryModule> CreateModule { get; set; }

        static ModuleRoot()
        {
            // The property is settable, so a host or test can swap in another factory. This static
            // constructor only sets the default.
            CreateModule = CreateUserDefinedCustomQueryModule;
        }

        static IUserDefinedCustomQueryModule CreateUserDefinedCustomQueryModule(ICoreContext coreContext)
        {
            var coreWrapper = new CoreWrapper(coreContext);
            // The license is checked each time a module is created, not once, so a license change
            // applies to the next creation.
            if (!coreWrapper.IsUserDefinedCustomQueriesLicensed())
            {
                throw new ProductNotLicensedException("UserDefinedQueries");
            }

            return new ModuleFactory(coreWrapper).UserDefinedCustomQueryModule;
        }
    }
}
