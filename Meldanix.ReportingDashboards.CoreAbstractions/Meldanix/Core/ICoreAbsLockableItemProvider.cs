namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// This interface is used to grab an instance of the lockable item implementations
    /// </summary>
    public interface ICoreAbsLockableItemProvider
    {
        /// <summary>
        /// Creates an <see cref="ICoreAbsLockableItem"/> object.
        /// </summary>
        /// <param name="session">Session by which to create this lockable item.</param>
        /// <param name="lockable">
        /// The <see cref="ICoreAbsLockable"/> object on which to base this
        /// this <see cref="ICoreAbsLockableItem"/> object.
        /// </param>
        ICoreAbsLockableItem CreateLockableItem(ISession session, ICoreAbsLockable lockable);
    }
}
