using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure {
    /// <summary>
    /// This class houses Meldanix data calls for custom batch processor configurations
    /// </summary>
    public class CustomBatchProcessConfigContext : ICustomBatchProcessConfigContext {

        /// <summary>
        /// Shared by all calls on this instance.
        /// </summary>
        private DatabaseContext _context;

        internal CustomBatchProcessConfigContext(DatabaseContext context) {
            _context = context;
        }

        public static ICustomBatchProcessConfigContext Create(string dataSourceName) {
            // Each call opens its own DatabaseContext over the named data source.
            return Create(new DatabaseContext(dataSourceName));
        }

        public static ICustomBatchProcessConfigContext Create(DatabaseContext context) {
            return new CustomBatchProcessConfigContext(context);
        }

        public IEnumerable<sqbatchcustom> GetCustomProcessConfigsByIDInOrder(long nodeID) {
            // Rows come back ordered by SEQNUM ascending, so callers can run the steps in
            // sequence. The mapping is deferred, so each row is converted only when the result is
            // enumerated.
            return _context.Execute(_getProcessorsByStatusStepNumInOrder, nodeID).Select(x => x.GetDataObject<sqbatchcustom>());
        }

        /// <summary>
        /// Deletes custom process configs by the step ID
        /// </summary>
        public void DeleteCustomProcessConfigsByStatusStepID(long nodeID) {
            // Removes every row for this StatusStepNum in one statement; a step with no rows
            // deletes nothing and does not fail.
            _context.Execute(_deleteProcessorByStatusStepNum, nodeID);
        }

        /// <summary>
        /// Insert into the sqbatchcustom table
        /// </summary>
        public void InsertCustomProcessConfigs(IEnumerable<sqbatchcustom> sqbatchcustoms) {
            // Rows are written as given with no duplicate check, so callers replacing a step's
            // configuration should delete its rows first.
            _context.BulkInsert(sqbatchcustoms);
        }

        /// <summary>
        /// Checks the db to see if Add Docs to WF is configured for the given Custom Processor step
        /// </summary>
        public bool IsAddToWorkflowConfiguredForCustomProcessStep(long customProcessStepID, long addDocsToWorkflow) {
            // Matching is on both the step ID and the process type, so any row for this step with
            // that type returns true; rows with other types are ignored.
            return _context.Execute(_isAddToWorkflowConfiguredForCustomProcessStep, customProcessStepID, addDocsToWorkflow).FirstOrDefault() != null;
        }

        #region Static Queries
        /// <summary>
        /// Custom Processor Query used to get all Custom Processor records for a given StatusStepNum in the order specified
        /// </summary>
        /// <remarks>Parameters: StatusStepNum</remarks>
        private static IQuery _getProcessorsByStatusStepNumInOrder = Select.From<sqbatchcustom>().Where.Column(sqbatchcustom.Columns.STATUSSTEPNUM).Equals.Value.OrderAscendingBy.Column(sqbatchcustom.Columns.SEQNUM).EndQuery;

        /// <summary>
        /// Modifier query used to Delete Custom Processor records for a given StatusStepNum
        /// </summary>
        /// <remarks>Parameters: StatusStepNum</remarks>
        private static IModifierQuery<sqbatchcustom> _deleteProcessorByStatusStepNum = Delete<sqbatchcustom>.Where.Column(sqbatchcustom.Columns.STATUSSTEPNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Query used to check if an Add Docs to WF is on configured to run right after the Custom Processor by StatusStepNum
        /// </summary>
        /// <remarks>Parameters: StatusStepNum, ProcessType</remarks>
        private static IQuery _isAddToWorkflowConfiguredForCustomProcessStep = Select.From<sqbatchcustom>().Where.Column(sqbatchcustom.Columns.STATUSSTEPNUM).Equals.Value.And.Column(sqbatchcustom.Columns.PROCESSTYPE).Equals.Value.EndQuery;
        #endregion Static Queries

    }
}
