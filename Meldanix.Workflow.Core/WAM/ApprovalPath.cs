using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using InvalidConfigurationException = Meldanix.Core.InvalidConfigurationException;

namespace Meldanix.Workflow.Core.WAM
{
    /// <summary>
    /// Wraps one approval-path row, with its levels loaded lazily in sequence order and cached.
    /// </summary>
    internal class ApprovalPath : 
        CoreDataObjectContainerDataSourceBased<approvalpath>,
        IDataIndexedById,
        ICoreObjectIndexedById,
        IApprovalPath
    {
        private readonly object _lock = new object();
        private ICoreObjectList<IApprovalLevel> _approvalLevels;
        private readonly IApprovalProviderFacade _approvalProviderFacade;

        internal ApprovalPath(string dataSourceName, approvalpath dbObject, IApprovalProviderFacade approvalProviderFacade)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dbObject, nameof(dbObject));
            Guard.VerifyArgumentNotNull(approvalProviderFacade, nameof(approvalProviderFacade));

            DataSourceName = dataSourceName;
            this.dataObject = dbObject;
            _approvalProviderFacade = approvalProviderFacade;
        }

        /// <summary>
        /// The ID of the approval path
        /// </summary>
        public long ID => dataObject.approvalpathnum;

        /// <summary>
        /// The ID of the approval process to which this path belongs
        /// </summary>
        public long ApprovalProcessID => dataObject.approvalprocnum;

        /// <summary>
        /// ID of the approval rule used to initially validate this path
        /// </summary>
        public long ApprovalRuleID => dataObject.approvalrulenum;

        /// <summary>
        /// Sequence of the path within its parent the <see cref="ApprovalProcess"/>
        /// </summary>
        public long Sequence => dataObject.seqnum;

        /// <summary>
        /// Collection of levels ordered by their sequence numbers
        /// </summary>
        public ICoreObjectList<IApprovalLevel> OrderedApprovalLevels
        {
            get
            {
                if (_approvalLevels == null)
                {
                    lock (_lock)
                    {
                        if (_approvalLevels == null)
                        {
                            // Cached, and reset when levels are created or deleted through this
                            // path.
                            _approvalLevels = _approvalProviderFacade
                                .ApprovalsDataAccess
                                .GetOrderedApprovalLevelsForApprovalPathID(DataSourceName, ID);
                        }
                    }
                }
                return _approvalLevels;
            }
        }

        /// <summary>
        /// Try to find a level by ID
        /// </summary>
        /// <param name="levelID">The target level ID</param>
        /// <param name="level">An output parameter representing the found level, if any</param>
        /// <returns>True if the level was found</returns>
        public bool TryGetApprovalLevel(long levelID, out IApprovalLevel level)
        {
            Guard.DoNotVerify(levelID);

            level = OrderedApprovalLevels.Find(levelID);
            return (level != null);
        }

        /// <summary>
        /// Creates a new an approval level for this path
        /// </summary>
        /// <param name="session"></param>
        /// <param name="rule">The <see cref="IApprovalRule"/> used to create the level</param>
        /// <returns></returns>
        public IApprovalLevel CreateLevel(ISession session, IApprovalRule rule)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(rule, nameof(rule));
            // Only Level-type rules may create a level; other types are rejected here as an
            // argument error.
            Guard.VerifyArgumentNotFalse(rule.ApprovalRuleType.Equals(ApprovalRuleType.Level), nameof(rule));
            // Levels may only use rules from this path's own process.
            if (rule.ApprovalProcessID != ApprovalProcessID)
            {
                throw new InvalidConfigurationException($"Approval Rule {rule} cannot be added to approval path {this} (scoped to approval process ID {rule.ApprovalProcessID})");
            }

            var newApprovalLevel = _approvalProviderFacade.ApprovalsDataAccess.CreateNewLevel(session.DataSourceName, ApprovalProcessID, ID, rule.ID);
            lock (_lock) { _approvalLevels = null; }
            _approvalProviderFacade.WorkflowApprovalService.UpdateLastModifiedTimestamp(session, ApprovalProcessID);
            return newApprovalLevel;
        }

        /// <summary>
        /// Delete an approval level
        /// </summary>
        /// <param name="session"></param>
        /// <param name="level"></param>
        public void DeleteLevel(ISession session, IApprovalLevel level)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(level, nameof(level));
            // Stops a level belonging to another path from being deleted by way of this one.
            if (level.ApprovalPathID != ID)
            {
                throw new InvalidConfigurationException($"Approval Level {level} cannot be deleted to approval path {this} (scoped to approval path ID {level.ApprovalPathID})");
            }

            // A level that is still in use cannot be deleted; nothing is written and no timestamp
            // is applied.
            if (_approvalProviderFacade.ApprovalsDataAccess.IsLevelInUse(session.DataSourceName, level.ID))
            {
                throw new LevelIsInUseException();
            }

            _approvalProviderFacade.ApprovalsDataAccess.DeleteLevel(session.DataSourceName, level.ID);
            lock (_lock) { _approvalLevels = null; }
            _approvalProviderFacade.WorkflowApprovalService.UpdateLastModifiedTimestamp(session, ApprovalProcessID);
        }

        /// <summary>
        /// Set the sequence of levels within the path
        /// </summary>
        /// <param name="session"></param>
        /// <param name="levelIdOrder">Ordered list of IDs</param>
        public void SetLevelSequence(ISession session, System.Collections.Generic.IEnumerable<long> levelIdOrder)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(levelIdOrder, nameof(levelIdOrder));

            // Takes the current ordered levels and the requested ID order, and saves the result
            // through the data access's SetLevelSequence.
            _approvalProviderFacade.WorkflowApprovalService.SetSequence(
                OrderedApprovalLevels,
                levelIdOrder,
                (da, list) => da.SetLevelSequence(this.DataSourceName, list));

            _approvalProviderFacade.WorkflowApprovalService.UpdateLastModifiedTimestamp(session, ApprovalProcessID);
        }

        public override string ToString()
        {
            return string.Format("{0}: Seq {1}", ID, Sequence);
        }
    }
}
