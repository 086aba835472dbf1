using System.Collections.Generic;
using System.Linq;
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
    /// Wraps one approvaluserrule row that ties an approval rule to an approval level.
    /// </summary>
    internal class ApprovalUserRule : CoreDataObjectContainerDataSourceBased<approvaluserrule>, IDataIndexedById, ICoreObjectIndexedById, IApprovalUserRule
    {
        #region Members
        private long? _approvalProcessID;
        private IApprovalProcess _approvalProcess;
        private readonly IApprovalProviderFacade _approvalProviderFacade;
        /// <summary>
        /// Guards the lazy loads of the process ID and the process; the process load reads
        /// ApprovalProcessID while holding this lock again, which is allowed because Monitor locks
        /// are re-entrant.
        /// </summary>
        private object _lock = new object();

        #endregion

        #region Constructors

        internal ApprovalUserRule(string dataSourceName, approvaluserrule dbObject, IApprovalProviderFacade approvalProviderFacade)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dbObject, "dbObject");
            Guard.VerifyArgumentNotNull(approvalProviderFacade, "approvalProviderFacade");

            DataSourceName = dataSourceName;
            dataObject = dbObject;
            _approvalProviderFacade = approvalProviderFacade;
        }

        #endregion

        #region IApprovalUserRule
        
        public long ID
        {
            get { return dataObject.approvuserrulenum; }
        }

        public long LevelID
        {
            get { return dataObject.approvallevelnum; }
        }

        public long ApprovalRuleID
        {
            get { return dataObject.approvalrulenum; }
        }

        public long ApprovalProcessID
        {
            get
            {
                if (!_approvalProcessID.HasValue)
                {
                    lock (_lock)
                    {
                        if (!_approvalProcessID.HasValue)
                        {
                            // The process ID is not in the row, so it is looked up from the level
                            // once and cached for the life of the instance.
                            _approvalProcessID = _approvalProviderFacade.ApprovalsDataAccess.GetApprovalProcessIdForApprovalLevelId(DataSourceName, LevelID);
                        }
                    }
                }

                return _approvalProcessID.Value;
            }
        }

        /// <exception cref="InvalidConfigurationException">Approval Process associated with approval user rule no longer exists</exception>
        public IApprovalProcess ApprovalProcess
        {
            get
            {
                if (_approvalProcess == null)
                {
                    lock (_lock)
                    {
                        if (_approvalProcess == null)
                        {
                            _approvalProcess = _approvalProviderFacade.ApprovalProcessProvider.GetApprovalProcess(DataSourceName, ApprovalProcessID);

                            // A missing process throws and leaves the field null, so the next read
                            // tries the lookup again.
                            if (_approvalProcess == null)
                                throw new InvalidConfigurationException(string.Format("Approval User Rule {0}: no Approval Process with ID {1}", this, ApprovalProcessID));
                        }
                    }
                }

                return _approvalProcess;
            }
        }
        #endregion         

        #region Internal
        /// <exception cref="ArgumentNullException">If value of session is null.</exception>
        /// <exception cref="ArgumentNullException">If value of workItem is null.</exception>
        internal List<long> GetAssignedUserIds(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");

            //Return a flattened list of user ids from the approval roles and approval users for the user rule.
            return _approvalProviderFacade.WorkflowApprovalService.GetUserIdsFromApprovalUsers(session, GetApprovalUsers(), workItem);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Get the approval users associated with this user rule.
        /// </summary>
        public List<IApprovalUser> GetApprovalUsers()
        {
            // Read from storage on every call, so additions and removals show up at once.
            return _approvalProviderFacade.ApprovalsDataAccess.GetApprovalUsersForUserRuleID(DataSourceName, ID);
        }

        #endregion

        /// <summary>Add approval users/groups to this user rule.</summary>
        /// <param name="session">Session to use to get the approvals module</param>
        /// <param name="userType">The user type to add</param>
        /// <param name="idList">The ids to add to this user rule</param>
        /// <exception cref="ArgumentNullException">If value of session is null.</exception>
        /// <exception cref="ArgumentNullException">If value of idList is null.</exception>
        public void AddApprovalUsers(ISession session, ApprovalUserType userType, IEnumerable<long> idList)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(idList, "idList");

            // Each ID is wrapped in an ApprovalUser, so zero or negative IDs throw while the
            // sequence is enumerated.
            _approvalProviderFacade.ApprovalsDataAccess.AddApprovalUserToUserRule(DataSourceName, ID, idList.Select(o => new ApprovalUser(DataSourceName, userType, o, _approvalProviderFacade)));
            _approvalProviderFacade.WorkflowApprovalService.UpdateLastModifiedTimestamp(session, ApprovalProcessID);
        }

        /// <summary>
        /// Removes approval users from this user rule.
        /// </summary>
        /// <param name="session">Session to use to get the approvals module</param>
        /// <param name="userList">The approval users to remove</param>
        /// <exception cref="ArgumentNullException">If value of session is null.</exception>
        /// <exception cref="ArgumentNullException">If value of userList is null.</exception>
        public bool RemoveApprovalUsers(ISession session, IEnumerable<IApprovalUser> userList)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(userList, "userList");

            return RemoveApprovalUsers(session, userList.Select(i => new System.Tuple<ApprovalUserType, long>(i.UserType, i.UserID)));
        }

        public bool RemoveApprovalUsers(ISession session, IEnumerable<System.Tuple<ApprovalUserType, long>> userList)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(userList, "userList");

            // The timestamp is updated only when the data access reports that something was
            // removed.
            if (_approvalProviderFacade.ApprovalsDataAccess.RemoveApprovalUserFromUserRule(DataSourceName, ID, userList))
            {
                _approvalProviderFacade.WorkflowApprovalService.UpdateLastModifiedTimestamp(session, ApprovalProcessID);
                return true;
            }
            return false;
        }

        #region Object

        public override string ToString()
        {
            return ID.ToString();
        }

        #endregion
    }
}
