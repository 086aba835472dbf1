using System.Collections.Generic;

using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Stores the custom steps configured for each batch process step.
    /// </summary>
    public interface ICustomBatchProcessConfigContext
    {
        /// <summary>
        /// Query the database and return the custom batch process steps the for the given Batch Process Step Id
        /// </summary>
        /// <param name="nodeID"></param>
        /// <returns></returns>
        IEnumerable<sqbatchcustom> GetCustomProcessConfigsByIDInOrder(long nodeID);

        /// <summary>
        /// Deletes the records for the given batch process step in the sqbatchcustom table.
        /// </summary>
        /// <param name="nodeID">The id of the batch process step to delete records for.</param>
        void DeleteCustomProcessConfigsByStatusStepID(long nodeID);

        /// <summary>
        /// Inserts the given records into the sqbatchcustom table.
        /// </summary>
        /// <param name="sqbatchcustoms">The records to be inserted into the sqbatchcustom table.</param>
        void InsertCustomProcessConfigs(IEnumerable<sqbatchcustom> sqbatchcustoms);

        /// <summary>
        /// Checks whether the given custom step has the add to workflow setting; the value for that
        /// setting is passed in by the caller.
        /// </summary>
        bool IsAddToWorkflowConfiguredForCustomProcessStep(long customProcessStepID, long addDocsToWorkflow);
    }
}
