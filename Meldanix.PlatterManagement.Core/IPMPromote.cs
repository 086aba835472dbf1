using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Part of the platter management promote methodology
    /// This interface is for extensions / additions made to the base classes.
    /// </summary>
    internal interface IPMPromote : IPromote
    {
        /// <summary>
        /// Performs the promote operation
        /// </summary>
        /// <param name="diskgroup">The diskgroup that this promote operation is for</param>
        void DoPromote(Diskgroup diskgroup);

        /// <summary>
        /// Creates a new path for a new platter to be created
        /// </summary>
        /// <param name="diskgroupId">The diskgroup id for the diskgroup that is being promoted</param>
        /// <param name="logicalPlatterId">The new logical platter number for the platter that is being created</param>
        /// <param name="copyNum">The copy number for the platter that is being created</param>
        /// <param name="newPath">The new path for the new platter</param>
        /// <returns>True if the retrieval succeeds, false otherwise</returns>
        bool GetPlatterPrepathedString(long diskgroupId, long logicalPlatterId, long copyNum, out string newPath);

        /// <summary>
        /// Creates a new platter
        /// </summary>
        /// <param name="platter">Platter to create</param>
        void CreatePlatter(PhysicalPlatter platter);
    }
}
