using System.Collections.Generic;
using FenteLor;

namespace Meldanix.Workflow.Cca.Data
{
    /// <summary>
    /// Defines data access functions to analyze workflow objects for unusual values
    /// </summary>
    internal interface ISystemTaskAnalyzerDataAccess
    {
        #region System Task

        /// <summary>
        /// Returns the <see cref="tasklist"/> data for the specified system task
        /// </summary>
        tasklist GetSystemTask( long systemTaskId );

        #endregion

        #region System Task Task lists

        /// <summary>
        /// Returns the <see cref="tasklist"/> rows of the specified system task
        /// </summary>
        IReadOnlyDictionary<long, tasklist> GetTaskLists( long systemTaskId );

        /// <summary>
        /// Returns the <see cref="tasklistxtask"/> rows for each task list of the specified system task
        /// </summary>
        IReadOnlyDictionary<long, tasklistxtask[]> GetTaskListLinks( long systemTaskId );

        #endregion

        #region System Task Actions

        /// <summary>
        /// Returns the <see cref="action"/> rows of the specified system task
        /// </summary>
        IReadOnlyDictionary<long, action> GetActions( long systemTaskId );

        #endregion

        #region System Task Rules

        /// <summary>
        /// Returns the <see cref="ruletable"/> rows of the specified system task
        /// </summary>
        IReadOnlyDictionary<long, ruletable> GetRules( long systemTaskId );

        #endregion
    }
}
