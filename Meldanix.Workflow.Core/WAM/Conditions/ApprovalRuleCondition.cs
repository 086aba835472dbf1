namespace Meldanix.Workflow.Core.WAM.Conditions
{
    using System;
    using System.Linq;
    using Meldanix.Common.Core;
    using Meldanix.Data.Legacy;
    using FenteLor;
    using Meldanix.Workflow.WAM;
    using Meldanix.Workflow.WAM.Providers;
    using Meldanix.Workflow;
    using Meldanix.Workflow.PropertyBags;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;
    using Meldanix.Workflow.Shared.WAM;

    /// <summary>Represents a <see cref="IApprovalRuleCondition"/> in the database.</summary>
    public class ApprovalRuleCondition : CoreDataObjectContainerDataSourceBased<approvalcondition>, IApprovalRuleCondition
    {
        #region Fields

        // NOTE: This is lazily loaded so that it doesn't have to be fetched if it isn't used
        private ICoreObjectList<IApprovalRuleCondition> _childConditionList;

        /// <summary>
        /// One lock guards both lazily loaded fields, so loading properties and loading children
        /// never run at the same time on one instance.
        /// </summary>
        private object _lock = new object();

        // NOTE: This is lazily loaded so that it doesn't have to be fetched if it isn't used
        private IConfigurationProperties _properties;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs the <see cref="ApprovalRuleCondition"/> object.
        /// </summary>
        /// <param name="dataSourceName">
        /// The data source name the object came from.
        /// </param>
        /// <param name="dbObject">
        /// The wrapped data object for this object.
        /// </param>
        /// <param name="approvalProviderFacade">
        /// The approval provider facade.
        /// </param>
        internal ApprovalRuleCondition(string dataSourceName, approvalcondition dbObject, IApprovalProviderFacade approvalProviderFacade)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dbObject, nameof(dbObject));
            Guard.VerifyArgumentNotNull(approvalProviderFacade, nameof(approvalProviderFacade));

            // The base class of CoreDataObjectContainerDataSourceBased holds these; every property
            // below reads straight from dataObject, so it must be set before any of them is used.
            DataSourceName = dataSourceName;
            dataObject = dbObject;
            ApprovalProviderFacade = approvalProviderFacade;
        }

        protected IApprovalProviderFacade ApprovalProviderFacade { get; }

        #endregion

        #region Public Properties

        /// <summary>Gets the ID of the approval rule condition.</summary>
        public long ID
        {
            get { return dataObject.approvalcondnum; }
        }

        /// <summary>Gets the ID of the approval rule the condition belongs to.</summary>
        public long ApprovalRuleID
        {
            get { return dataObject.approvalrulenum; }
        }

        /// <summary>Gets the type of this condition.</summary>
        public ApprovalConditionType ConditionType
        {
            // A plain cast: a stored number outside the enum still yields a value, and it only
            // fails where that value is matched.
            get { return (ApprovalConditionType)dataObject.approvalcondtype; }
        }

        /// <summary>
        /// Gets the ID of the parent condition.
        /// </summary>
        /// <remarks>
        /// Root conditions do not have a parent condition.
        /// </remarks>
        public long ParentConditionID
        {
            // Root conditions have no parent; GetChildConditions matches children on this value,
            // so whatever value roots carry must not equal any condition ID.
            get { return dataObject.parentapprovalcondnum; }
        }

        /// <summary>
        /// Gets the sequence number of this condition.
        /// </summary>
        /// <remarks>
        /// Specific to its parent condition.
        /// </remarks>
        public long Sequence
        {
            get { return dataObject.seqnum; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the configuration settings for this condition.
        /// </summary>
        /// <returns>
        /// The configuration settings of this condition, or null if there are none.
        /// </returns>
        public IConfigurationProperties GetProperties()
        {
            // Double-checked lazy load: the outer check avoids taking the lock once loaded, and
            // the inner check stops two threads from both fetching. A null result is not cached,
            // so a condition with no properties fetches again on every call.
            if (null == _properties)
            {
                lock (_lock)
                {
                    if (null == _properties)
                    {
                        _properties = ApprovalProviderFacade.ApprovalsDataAccess.GetApprovalRuleConditionProperties(DataSourceName, ID);
                    }
                }
            }

            return _properties;
        }

        /// <summary>
        /// Evaluates the specified work item against the condition.
        /// </summary>
        /// <param name="session">The Meldanix session.</param>
        /// <param name="rule">The parent rule.</param>
        /// <param name="approvalQueue">The approval queue the rule belongs to. Optional.</param>
        /// <param name="scopedPropertyBag">The scoped property bag to use for custom properties during evaluation.</param>
        /// <param name="content">The content to approve/deny.</param>
        /// <returns>The evaluation result.</returns>
        public virtual ConditionEvalResult Evaluate(
            Meldanix.ISession session,
            IApprovalRule rule,
            IApprovalQueue approvalQueue,
            IPropertyBag scopedPropertyBag,
            IWorkItem content)
        {
            // The base version cannot evaluate anything; every concrete condition type overrides
            // this, so reaching the throw means the stored type has no matching subclass.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(rule, nameof(rule));
            Guard.DoNotVerify(approvalQueue);
            Guard.VerifyArgumentNotNull(scopedPropertyBag, nameof(scopedPropertyBag));
            Guard.VerifyArgumentNotNull(content, nameof(content));

            // You never get here, because the sub classes override this method
            throw new Exception($"Unknown condition type: {dataObject.approvalcondtype}");
        }

        /// <summary>
        /// Gets the child conditions for this condition.
        /// </summary>
        /// <param name="rule">The rule to get the conditions from.</param>
        /// <returns>A collection of conditions sorted in ascending order by sequence.</returns>
        /// <remarks>
        /// This will return an empty collection if this condition does not have any child conditions.
        /// </remarks>
        public ICoreObjectList<IApprovalRuleCondition> GetChildConditions(IApprovalRule rule)
        {
            Guard.VerifyArgumentNotNull(rule, nameof(rule));

            // NOTE: This is lazily loaded so that it doesn't have to be fetched if it isn't used
            if (null == _childConditionList)
            {
                // The child list is cached from the first rule passed in; later calls with a
                // different rule still return the first rule's children.
                lock (_lock)
                {
                    if (null == _childConditionList)
                    {
                        ICoreObjectList<IApprovalRuleCondition> conditions = rule.GetConditions();

                        // Only get conditions for this parent and sort them by sequence
                        _childConditionList = new CoreObjectList<IApprovalRuleCondition>(conditions.Where(o => o.ParentConditionID == this.ID).OrderBy(o => o.Sequence));
                    }
                }
            }

            return _childConditionList;
        }

        #endregion
    }
}
