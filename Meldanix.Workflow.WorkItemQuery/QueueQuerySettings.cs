using System;
using System.Collections.Generic;

using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WAM;

namespace Meldanix.Workflow.WorkItemQuery
{
    /// <summary>
    /// Describes parameters that affect the queue query results.
    /// </summary>
    /// <since>12.0</since>
    public class QueueQuerySettings
    {
        #region Private Fields

        private QueueQueryListType _listType = QueueQueryListType.CurrentUser;
        private bool _addDefaultSort = false;
        private bool _excludeOwnership = false;

        #endregion // Private Fields

        #region Public Properties

        /// <summary>Gets whether to include processes</summary>
        public bool AddInstitution { get; set; } = true;

        /// <summary>Gets whether to include processes/queue</summary>
        public bool AddCoverage { get; set; } = true;

        /// <summary>Gets whether to include user sort from queue</summary>
        public bool AddSort { get; set; } = true;

        /// <summary>Gets whether to retrieve additional properties from content type table</summary>
        public bool JoinWorkItemTypeSpecificTable { get; set; } = true;

        /// <summary>
        /// Gets whether the content items returned from the query will respect security keywords.
        /// Turning this feature off is not advised unless you are certain that you need to do so.
        /// </summary>
        /// <value><c>true</c> if [respect security keywords]; otherwise, <c>false</c>.</value>
        /// <since>14.0</since>
        public bool RespectSecurityKeywords { get; set; } = true;

        /// <summary>
        /// Gets or sets whether security overrides are generated for the query.
        /// </summary>
        /// <value><c>true</c> if [generate security overrides]; otherwise, <c>false</c>.</value>
        /// <since>14.0</since>
        public bool GenerateSecurityOverrides { get; set; } = true;

        #endregion // Pulblic Properties

        #region Public Methods

        /// <summary>
        /// Creates a new QueueQuerySettings instance.
        /// </summary>
        public QueueQuerySettings()
        {
        }

        /// <summary>
        /// Creates a new QueueQuerySettings instance with values copied from the specified queue query settings.
        /// </summary>
        /// <param name="other">If null, ArgumentNullException is thrown.</param>
        /// <since>13.0.3</since>
        public QueueQuerySettings(QueueQuerySettings other)
        {
            // Copies every setting, including the private fields, because going through the
            // property setters would re-apply their rules and could change the copied values.
            Guard.VerifyArgumentNotNull(other, "other");

            _listType = other._listType;
            AssigneeID = other.AssigneeID;
            AddInstitution = other.AddInstitution;
            AddCoverage = other.AddCoverage;
            AddAssignedTo = other.AddAssignedTo;
            AddSort = other.AddSort;
            JoinWorkItemTypeSpecificTable = other.JoinWorkItemTypeSpecificTable;
            RetrieveAssignments = other.RetrieveAssignments;
            RespectSecurityKeywords = other.RespectSecurityKeywords;
            WorkItemsInQueueBeforeDateTime = other.WorkItemsInQueueBeforeDateTime;
            _addDefaultSort = other._addDefaultSort;
            CombinedView = other.CombinedView;
            IncludeLegacyQueues = other.IncludeLegacyQueues;
            FilterID = other.FilterID;
            _excludeOwnership = other._excludeOwnership;
            GenerateSecurityOverrides = other.GenerateSecurityOverrides;

            // The approval and extended settings are shared with the source, not copied, so
            // changing them through one object is visible in the other.
            this.ApprovalSettings = other.ApprovalSettings;
            this.ExtendedSettings = other.ExtendedSettings;
        }

        /// <summary>
        /// Gets the extended queue query settings.
        /// </summary>
        /// <value>
        /// The extended queue query settings.
        /// </value>
        public ExtendedQueueQuerySettings ExtendedSettings { get; private set; }

        /// <summary>
        /// Gets the approval queue query settings.
        /// </summary>
        /// <value>
        /// The approval queue query settings.
        /// </value>
        public ApprovalQueueQuerySettings ApprovalSettings { get; private set; }

        /// <summary>
        /// Gets the type of the list. By default this value is
        /// WorkItemQueryType.CurrentUser.
        /// </summary>
        public QueueQueryListType ListType
        {
            get
            {
                return _listType;
            }
            set
            {
                // Switching to AllOwnedByCurrentUser clears ExcludeOwnership, because owned
                // content cannot be included and excluded at once.
                if (_listType != value)
                {
                    _listType = value;
                    // Cannot exclude owned content while including owned content...
                    if (_listType == QueueQueryListType.AllOwnedByCurrentUser)
                    {
                        _excludeOwnership = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the assigned user id. This parameter is only effective when
        /// QueueQueryType is QueueQueryType.AllQueues.
        /// </summary>
        /// <value>
        /// The assigned user id.
        /// </value>
        public long AssigneeID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to [add assigned to].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [add assigned to]; otherwise, <c>false</c>.
        /// </value>
        public bool AddAssignedTo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [retrieve assignments].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [retrieve assignments]; otherwise, <c>false</c>.
        /// </value>
        public bool RetrieveAssignments { get; set; }

        /// <summary>
        /// Gets or sets when the work item entered the queue.
        /// </summary>
        /// <value>
        /// The work items in queue before date time.
        /// </value>
        public DateTime? WorkItemsInQueueBeforeDateTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to [add default sort].
        /// </summary>
        /// <value>
        /// Specifies whether to automatically add a default sort for the query. This sort is
        ///             only added if no other sorts are added by the caller.
        ///             The default value is <see langword="false" />.
        /// </value>
        /// <since>13.0.5</since>
        public bool AddDefaultSort
        {
            get
            {
                // Reads false whenever AddSort is on, whatever was stored, since the default sort
                // applies only when the queue sort is not added.
                return AddSort ? false : _addDefaultSort;
            }
            set
            {
                // A value set while AddSort is true is dropped, and turning AddSort off later does
                // not bring it back.
                _addDefaultSort = AddSort ? false : value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [combined view].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [combined view]; otherwise, <c>false</c>.
        /// </value>
        /// <since>13.1</since>
        public bool CombinedView { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [include legacy queues].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [include legacy queues]; otherwise, <c>false</c>.
        /// </value>
        /// <since>13.1</since>
        public bool IncludeLegacyQueues { get; set; }

        /// <summary>
        /// Gets or sets the filter id for querying work items using a
        /// saved query. The first found public or users private
        /// filter with the id will be used to query work items.
        /// </summary>
        /// <value>
        /// The filter ID.
        /// </value>
        /// <since>13.1</since>
        public long FilterID { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the query excludes content the person is actively working on.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [exclude ownership]; otherwise, <c>false</c>.
        /// </value>
        /// <since>13.0.3</since>
        public bool ExcludeOwnership
        {
            get { return _excludeOwnership; }
            set
            {
                //Ownership is not allowd when watching content
                if (_excludeOwnership != value)
                {
                    // Under AllOwnedByCurrentUser the flag is forced to false; setting true has no
                    // effect.
                    if (this.ListType == QueueQueryListType.AllOwnedByCurrentUser)
                    {
                        _excludeOwnership = false;
                    }
                    else
                    {
                        _excludeOwnership = value;
                    }
                }
            }
        }
        #endregion // Public Methods

        #region Private and Internal Methods
        /// <summary>
        /// Initializes <see cref="ExtendedSettings"/> and <see cref="ApprovalSettings"/> for the specified source queue.
        /// </summary>
        /// <param name="queue">Queue to derive settings from. This is not saved or cached beyond the scope of this method.</param>
        public void Initialize(IQueue queue)
        {
            // Rebuilds ExtendedSettings on every call but keeps an existing ApprovalSettings,
            // refreshing only its process ID and the approvers flag.
            Guard.VerifyArgumentNotNull(queue, "queue");

            ExtendedSettings = new ExtendedQueueQuerySettings(queue);
            // Repeats the approval checks before ApprovalSettings is touched, so an invalid queue
            // throws with the existing settings left unchanged.
            if (ExtendedSettings.QueueVariety == QueueType.ApprovalQueue)
            {
                if (queue is not WAM.IApprovalQueue approvalQueue)
                {
                    throw new Exception(string.Format("Approval Queue {0} is invalid", queue));
                }

                if (approvalQueue.ApprovalProcess == null || approvalQueue.ApprovalProcess.ID <= 0)
                {
                    throw new Exception(string.Format("Invalid Approval Process for Approval Queue {0}", queue));
                }

                // The ListType is passed in, so that constructor already applies the
                // owned-by-current-user override on first creation.
                if (ApprovalSettings == null)
                {
                    // This method handles the logic about adding approvers to an approval queue when creating this instance.
                    ApprovalSettings = new ApprovalQueueQuerySettings(approvalQueue, this.ListType);
                }
                ApprovalSettings.ApprovalProcessID = approvalQueue.ApprovalProcess.ID;

                // Repeated for an existing ApprovalSettings; it only ever sets the flag to true
                // and never clears it.
                if (ListType == QueueQueryListType.AllOwnedByCurrentUser)
                {
                    //Overrides the user owned setting
                    ApprovalSettings.ShowAllApproversItems = true;
                }
            }
        }
        #endregion // Private and Internal Methods
    }
}
