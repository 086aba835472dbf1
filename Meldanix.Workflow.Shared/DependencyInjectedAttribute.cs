using System;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Shared
{
    /// <summary>
    /// Marks a class as the implementation of a service, to be registered for the given service
    /// type with the given lifetime. A class that serves several service types carries one
    /// attribute for each.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class DependencyInjectedAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="lifetime">lifetime of the registered service</param>
        /// <param name="serviceType">service type the marked class is registered for</param>
        public DependencyInjectedAttribute(ServiceLifetime lifetime, Type serviceType)
        {
            this.Lifetime = lifetime;
            this.ServiceType = serviceType;
        }

        /// <summary>
        /// gets the lifetime of the registered service
        /// </summary>
        public ServiceLifetime Lifetime { get; private set; }

        /// <summary>
        /// gets the service type the marked class is registered for
        /// </summary>
        public Type ServiceType { get; private set; }
    }
}
