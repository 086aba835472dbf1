using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Expressions.Core
{
    //****************************************************************************
    /// <summary>
    /// Class that initializes the expressions provider Dependency Injection.
    /// </summary>
    public static class ExpressionsProviderInitializer
    {
        /// <summary>
        /// Initializes the dependency injection.
        /// </summary>
        /// <param name="coll">The service collection for connect.</param>
        public static void Initialize( IServiceCollection coll )
        {
            // Delegates to the startup extension, so both entry points register the same set of
            // services.
            ExpressionsStartup.AddExpressionsServices( coll );
        }
    }
}
