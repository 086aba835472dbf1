using Meldanix.Disconnected.Core.Sync.Managers;

namespace Meldanix.Disconnected.Core.Sync.Stages
{

    /// <summary>
    /// Synchronization stages used to broken sync up into distinct parts.
    /// </summary>
    internal abstract class SynchronizationStages
    {
        /// <summary>
        /// The Manager associated with this instance.
        /// </summary>
        internal SynchronizationManager Manager { get; private set; }

        /// <summary>
        /// Creates an instance of the <see cref="SynchronizationStages"/>
        /// class.
        /// </summary>
        /// <param name="manager">The synchronization manager.</param>
        internal SynchronizationStages(SynchronizationManager manager)
        {
            // Set once here. Every stage reads the options, connection, field application id and
            // progress events through it.
            Manager = manager;
        }
    }
}
