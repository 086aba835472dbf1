using System;
using System.Collections.Generic;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Core.Tasks
{
    /// <summary>
    /// Caches the typed task execution interface built for each task configuration type.
    /// </summary>
    internal static class TaskTypeExecutionTypedConfigurationHelper
    {
        /// <summary>
        /// Every lookup and the Add run under the lock, so a read never overlaps an Add and the same
        /// key is never added twice.
        /// </summary>
        private static readonly object _slock = new object();
        private static readonly Type TYPE_ITaskTypeExecution_WithGenericArg = typeof(ITaskTypeExecution<>);
        private static readonly Dictionary<Type, Type> _configTypeToTypedITaskExecutionIface = new Dictionary<Type, Type>();

        /// <summary>
        /// Returns ITaskTypeExecution&lt;T&gt; closed over configurationType, e.g. a configuration
        /// type C yields ITaskTypeExecution&lt;C&gt;, built once and then served from the cache.
        /// </summary>
        public static Type GetITaskExecutionIface(Type configurationType)
        {
            Guard.VerifyArgumentNotNull(configurationType, nameof(configurationType));

            Type iface;
            lock (_slock)
            {
                if (!_configTypeToTypedITaskExecutionIface.TryGetValue(configurationType, out iface))
                {
                    iface = TYPE_ITaskTypeExecution_WithGenericArg.MakeGenericType(configurationType);
                    _configTypeToTypedITaskExecutionIface.Add(configurationType, iface);
                }
            }

            return iface;
        }
    }
}
