using System;

namespace Meldanix.Core.Unity
{
    /// <summary>
    /// Provides information about the Unity execution context.
    /// </summary>
    public static class UnityContext
    {
        /// <summary>
        /// One flag per thread: work handed off to another thread does not see this thread's
        /// automation state.
        /// </summary>
        [ThreadStatic]
        private static bool _isAutomation;

        /// <summary>
        /// Gets a value indicating whether Unity is currently executing an Automation thread.
        /// </summary>
        public static bool IsAutomation => _isAutomation;

        /// <summary>
        /// Creates the automation context.
        /// </summary>
        /// <returns>A disposable object.</returns>
        internal static IDisposable CreateAutomationContext()
        {
            return new AutomationContext();
        }

        /// <summary>
        /// An IDisposable class that defines the state of an Automation context.
        /// </summary>
        internal sealed class AutomationContext : IDisposable
        {
            private readonly bool _previousValue;

            /// <summary>
            /// Initializes a new instance of the <see cref="AutomationContext"/> class.
            /// </summary>
            internal AutomationContext()
            {
                // The earlier value is saved so that nested contexts restore it in LIFO order;
                // disposing out of order leaves the flag wrong.
                _previousValue = _isAutomation;
                _isAutomation = true;
            }

            /// <summary>
            /// Disposes this instance.
            /// </summary>
            public void Dispose()
            {
                // This must run on the thread that created the context, since the field is
                // per-thread. Disposing twice simply writes the same value again.
                _isAutomation = _previousValue;
            }
        }
    }
}
