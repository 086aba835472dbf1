using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.Workflow.Tasks.Services
{
    /// <summary>
    /// Holds services by type: <see cref="Register{T}"/> stores one, <see cref="TryResolve{T}"/>
    /// finds it.
    /// </summary>
    public class ServiceLocatorImpl
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        /// <summary>Registers the service under T, replacing one registered before.</summary>
        public void Register<T>(T service) where T : class
        {
            lock (_services)
            {
                _services[typeof(T)] = service;
            }
        }

        /// <summary>Finds the service registered under T; returns false when there is none.</summary>
        public virtual bool TryResolve<T>(out T service) where T : class
        {
            object value;
            lock (_services)
            {
                _services.TryGetValue(typeof(T), out value);
            }
            service = value as T;
            return service != null;
        }
    }
}
