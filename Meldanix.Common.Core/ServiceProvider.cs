using System;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Holds the program's one dependency-injection container (Microsoft.Extensions.DependencyInjection).
    /// The container is built once, on first use, from a collection that each provider initializer
    /// of the program fills at startup.
    /// </summary>
    public static class ServiceProvider
    {
        /// <summary>
        /// The static entry points that fill the collection before the container is built, in the
        /// order they run. Each is a static class with a public static Initialize method taking the
        /// collection. They are found by name in this assembly, as CoreServicesExtensions finds
        /// Meldanix.Core.Root: one that is not built in is skipped.
        /// </summary>
        private static readonly string[] _initializerTypeNames =
        {
            "Meldanix.Workflow.Core.WorkflowProviderInitializer",
            "Meldanix.Core.Configuration.ConfigurationProviderInitializer",
            "Meldanix.ContentComposer.Core.Providers.ContentComposerProviderInitializer",
            "Meldanix.Core.ReportServices.ReportingDashboardsProviderInitializer",
            "Meldanix.Core.Workview.WorkViewProviderInitializer",
            "Meldanix.Expressions.Core.ExpressionsProviderInitializer"
        };

        private static readonly object _lock = new object();
        private static volatile IServiceProvider _provider;

        /// <summary>
        /// The container. Built on first read; concurrent first reads wait for one build.
        /// </summary>
        public static IServiceProvider Provider
        {
            get
            {
                if (_provider == null)
                {
                    lock (_lock)
                    {
                        if (_provider == null)
                        {
                            _provider = Build();
                        }
                    }
                }
                return _provider;
            }
        }

        /// <summary>
        /// Resolves a service from the container; throws InvalidOperationException when none of
        /// type T is registered.
        /// </summary>
        public static T GetRequiredService<T>()
        {
            return ServiceProviderServiceExtensions.GetRequiredService<T>(Provider);
        }

        private static IServiceProvider Build()
        {
            var coll = new ServiceCollection();
            var assembly = typeof(ServiceProvider).Assembly;
            foreach (var typeName in _initializerTypeNames)
            {
                // One initializer takes ServiceCollection itself, the others IServiceCollection.
                var initialize = assembly.GetType(typeName)?
                    .GetMethods(BindingFlags.Public | BindingFlags.Static)
                    .FirstOrDefault(m => m.Name == "Initialize"
                                         && m.GetParameters().Length == 1
                                         && m.GetParameters()[0].ParameterType.IsAssignableFrom(typeof(ServiceCollection)));
                initialize?.Invoke(null, new object[] { coll });
            }
            return coll.BuildServiceProvider();
        }
    }
}
