using System.Threading;

namespace Meldanix.Common.Core.OnBaseStudio
{
    /// <summary>
    /// Tells apart the synchronization contexts that run every callback on one thread.
    /// </summary>
    public static class SynchronizationContextExtensions
    {
        /// <summary>
        /// True for a context that posts every callback to one thread (a Windows Forms or WPF UI
        /// thread); false for the thread-pool context and for no context.
        /// </summary>
        public static bool IsSingleThreadedSynchronizationContext(this SynchronizationContext context)
        {
            return context is System.Windows.Forms.WindowsFormsSynchronizationContext
                || context is System.Windows.Threading.DispatcherSynchronizationContext;
        }
    }
}
