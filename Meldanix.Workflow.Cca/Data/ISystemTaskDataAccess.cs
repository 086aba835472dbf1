using System.Collections.Generic;
using System.Data.Common;
using FenteLor;

namespace Meldanix.Workflow.Cca.Data
{
    /// <summary>
    /// Defines data access functions for building and working with system tasks
    /// </summary>
    internal interface ISystemTaskDataAccess
    {
        #region System Task Creation

        /// <summary>
        /// Allocates a new system task ID for creating a new system task. 
        /// </summary>
        long AllocateSystemTaskId();

        /// <summary>
        /// Given a <see cref="tasklist"/> data object, build a <see cref="SystemTask"/> data object.
        /// </summary>
        SystemTask CreateSystemTask( tasklist dataObject, IEnumerable<tasklistprops> dbProps, workitemtypextasklist dbItemType );

        #endregion

        #region System Task Collection Retrieval

        /// <summary>
        /// Retrieves the <see cref="SystemTask"/> object identified by the specified ID.
        /// If no System Task is found, returns null.
        /// </summary>
        SystemTask GetSystemTaskById( long id );

        /// <summary>
        /// Returns true if a system task exists with the specified name.
        /// </summary>
        bool IsSystemTaskNameInUse( string name );

        #endregion

        #region SystemTask Deletion

        /// <summary>
        /// Deletes the System Task identified by the specified ID
        /// </summary>
        void Delete( long id );

        /// <summary>
        /// Deletes the System Task identified by the specified ID with the given transaction
        /// </summary>
        void Delete( DbTransaction transaction, long id );

        #endregion
    }
}
