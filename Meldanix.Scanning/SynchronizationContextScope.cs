using System;
using System.Threading;

namespace Meldanix.Scanning
{
    /// <summary>
    /// A helper for setting the current <see cref="SynchronizationContext"/> and restoring the previous one later (in an exception-safe way).
    /// </summary>
    public static class SynchronizationContextScope
    {
        /// <summary>
        /// Set the synchronization context and restore the previous context later at the end of the <see langword="using"/> block.
        /// </summary>
        /// <param name="context">The new context.</param>
        /// <returns>An object that when disposed restores the previous context for the current thread.</returns>
        public static IDisposable Enter(SynchronizationContext context)
        {
            // The context is saved on the current thread, so dispose on that same thread for the
            // right context to be restored.
            var previousContext = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            return new ActiveDisposal(() => SynchronizationContext.SetSynchronizationContext(previousContext));
        }
    }
}
