/*
 * Turns a full type name into an EventExecutor by looking the name up only in the assembly that
 * defines EventExecutor and calling the type's parameterless constructor.
 */
using System;
using System.Reflection;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.Default
{
    // Manages the creation of EventExecutor instances.
    internal class DefaultEventExecutorFactory
    {
        private static readonly Assembly EventExecutorAssembly = typeof(EventExecutor).Assembly;

        /// <summary>
        /// Creates the EventExecutor with the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        public EventExecutor CreateExecutor(string name)
        {
            TraceLogWriter.Write("Creating event executor:'{0}'", name);

            EventExecutor? eventExecutor = null;
            // Assembly.GetType returns null for an unknown name, so this method then returns null,
            // which DefaultEventExecutionContext turns into an InvalidOperationException.
            var type = EventExecutorAssembly.GetType(name);

            try
            {
                if (type != null)
                {
#pragma warning disable CA1416
                    eventExecutor = (EventExecutor)Activator.CreateInstance(type);
#pragma warning restore CA1416
                }

                return eventExecutor!;
            }
            catch
            {
                DisposeUtility.MaybeDispose(eventExecutor);
                throw;
            }
        }
    }
}
