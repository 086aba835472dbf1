namespace Meldanix.Workflow.Services {
    /// <summary>
    /// Defines the life cycle service
    /// </summary>
    public interface ILifeCycleService {
        /// <summary>
        /// Attempts to lock the specified lifecycle
        /// </summary>
        /// <param name="session"></param>
        /// <param name="lifeCycleID"></param>
        /// <param name="lockStatus"></param>
        /// <returns>true if the lock worked</returns>
        bool TryLock(ISession session, long lifeCycleID, out LifeCycleLockStatus lockStatus);

        /// <summary>
        /// Unlocks the specified lifecycle
        /// </summary>
        /// <param name="session"></param>
        /// <param name="lifeCycleID"></param>
        void Unlock(ISession session, long lifeCycleID);

        /// <summary>
        /// Calculate if the attempted load of the specified lifecycle was legit for this session
        /// </summary>
        /// <param name="session"></param>
        /// <param name="lifeCycleID"></param>
        bool IsLockedByUser(ISession session, long lifeCycleID);

        /// <summary>
        /// Determines if the specified lifecycle is locked by ANYONE
        /// </summary>
        /// <param name="session"></param>
        /// <param name="lifeCycleID"></param>
        /// <returns></returns>
        bool IsLocked(ISession session, long lifeCycleID);

        /// <summary>
        /// Deleted lifecycles still have their original lifecycleID.
        /// </summary>
        /// <param name="dataSourceName">Datasource name.</param>
        /// <param name="lifeCycleID">A lifeCycle to retrieve it's name.</param>
        /// <returns>
        /// Returns the non-existing lifeCycle name.
        /// If not found will return empty string.
        /// </returns>
        string GetNameForDeletedLifeCycle(string dataSourceName, long lifeCycleID);
    }
}
