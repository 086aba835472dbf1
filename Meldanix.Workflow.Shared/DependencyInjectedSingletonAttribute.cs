using System;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Shared
{
    /// <summary>
    /// Marks a class as the implementation of a service registered as a singleton.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class DependencyInjectedSingletonAttribute : DependencyInjectedAttribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serviceType">service type the marked class is registered for</param>
        public DependencyInjectedSingletonAttribute(Type serviceType)
            : base(ServiceLifetime.Singleton, serviceType)
        {
        }
    }
}
