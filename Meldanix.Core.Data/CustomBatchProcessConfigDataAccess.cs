using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Scanning;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using DataAccessBase = Meldanix.Data.Legacy.DataAccessBase;
using StaticQueryExt = Meldanix.Data.Legacy.StaticQueryExt;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Provides a way to return an Plugin Implementation of the ICustomBatchProcessDataProvider interface.
    /// </summary>
    public class CustomBatchProcessConfigDataAccessRegistry
    {
        private static Lazy<CustomBatchProcessConfigDataAccessRegistry> _instance = new Lazy<CustomBatchProcessConfigDataAccessRegistry>(() => { return new CustomBatchProcessConfigDataAccessRegistry(); });
        private ICustomBatchProcessConfigDataAccessFactory _factory;

        /// <summary>
        /// Gets the static instance of this registry.
        /// </summary>
        /// <returns>The <see cref="CustomBatchProcessConfigDataAccessRegistry">CustomBatchProcessDataProviderRegistry</see> instance</returns>
        public static CustomBatchProcessConfigDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        /// <summary>
        /// Private Constructor to ensure no public creation
        /// </summary>
        private CustomBatchProcessConfigDataAccessRegistry()
        {
        }

        /// <summary>
        /// INTERNAL USE ONLY
        /// Sets the factory that will be used for all custom batch data provider creation.
        /// </summary>
        /// <param name="factory">the factory to set</param>
        public void InitializeFactory(ICustomBatchProcessConfigDataAccessFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// Falls back to a new default factory on each call while none is set, so callers never
        /// receive null and need no initialization.
        /// </summary>
        public ICustomBatchProcessConfigDataAccessFactory GetService()
        {
            return _factory ?? new CustomBatchProcessConfigDataAccessFactory();
        }
    }

    // This is the default factory that will be used unless the property was initalized... See registry above
    internal class CustomBatchProcessConfigDataAccessFactory : ICustomBatchProcessConfigDataAccessFactory
    {
        public ICustomBatchProcessConfigDataAccess Create(Session session)
        {
            return new CustomBatchProcessConfigDataAccess(session);
        }
    }

    /// <summary>
    /// Reads, replaces and checks the custom processing steps stored per status step, tying each
    /// data operation to the given session.
    /// </summary>
    public class CustomBatchProcessConfigDataAccess : DataAccessBase, ICustomBatchProcessConfigDataAccess
    {
        private Session _session;

        #region Queries

        /// <summary>
        /// Sequence number ordering is what makes the returned list "in order"; steps sharing a
        /// sequence number come back in no defined order.
        /// </summary>
        private static IQuery _getProcessorsByStatusStepNumInOrder =
            Select.From<sqbatchcustom>().Where.Column(sqbatchcustom.Columns.STATUSSTEPNUM).Equals.Value.OrderAscendingBy
                .Column(sqbatchcustom.Columns.SEQNUM)
                .EndQuery;

        /// <summary>
        /// Removes every configuration at the status step in one statement, whatever its process
        /// type.
        /// </summary>
        private static IModifierQuery _deleteProcessorByStatusStepNum = Meldanix.Data.Delete<sqbatchcustom>.Where
            .Column(sqbatchcustom.Columns.STATUSSTEPNUM)
            .Equals.Value.EndQuery;

        /// <summary>
        /// The process type is fixed into the query, so only the status step is supplied at call
        /// time.
        /// </summary>
        private static IQuery _isAddToWorkflowConfiguredForCustomProcessStep =
            Select.From<sqbatchcustom>()
                .Where.Column(sqbatchcustom.Columns.STATUSSTEPNUM).Equals.Value
                .And.Column(sqbatchcustom.Columns.PROCESSTYPE).Equals.ConstantValue(Meldanix.Core.Batch.Routing.CustomProcessType.AddDocsToWorkflow)
            .EndQuery;

        #endregion

        /// <summary>
        /// The session supplies the data source name, so a null session fails here before the field
        /// is set.
        /// </summary>
        public CustomBatchProcessConfigDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        #region ICustomBatchProcessConfigDataAccess Members

        /// <summary>
        /// Gets the process configurations at the given status step.
        /// </summary>
        /// <param name="nodeID">The node ID to get configurations for.</param>
        /// <returns>The list of custom process configurations.</returns>
        public CustomBatchProcessingConfigList GetCustomProcessConfigsByIDInOrder(long nodeID)
        {
            return _getProcessorsByStatusStepNumInOrder.ExecuteListAs<CustomBatchProcessingConfigList>(this.NewDataOperation(), nodeID);
        }

        /// <summary>
        /// Together with InsertCustomProcessConfigs this replaces a step's configuration; the two
        /// calls use separate data operations, so a failed insert leaves the step with no rows.
        /// </summary>
        public void DeleteCustomProcessConfigsByStatusStepID(long nodeID)
        {
            _deleteProcessorByStatusStepNum.Execute(this.NewDataOperation(), nodeID);
        }

        /// <summary>
        /// Rows are inserted as given; no ordering or duplicate check is made here, so sequence
        /// numbers must already be set on the list.
        /// </summary>
        public void InsertCustomProcessConfigs(CustomBatchProcessingConfigList configs)
        {
            this.NewDataOperation().Insert(configs);
        }

        public bool IsAddToWorkflowConfiguredForCustomProcessStep(long customProcessStepID)
        {
            // Any row found counts as configured; the number of matching rows does not matter.
            return _isAddToWorkflowConfiguredForCustomProcessStep.Execute(this.NewDataOperation(), customProcessStepID) != null;
        }
        #endregion

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Each data operation needs the session attached, so a missing session stops the
            // operation here rather than running without one.
            Guard.VerifyArgumentNotNull(_session, "Session");
            obj.SessionObject = _session;
        }
    }
}
