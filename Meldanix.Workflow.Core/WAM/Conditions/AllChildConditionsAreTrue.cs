namespace Meldanix.Workflow.Core.WAM.Conditions
{
    using FenteLor;
    using Meldanix.Workflow.WAM;
    using Meldanix.Workflow.WAM.Providers;
    using Meldanix.Workflow;
    using Meldanix.Workflow.PropertyBags;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;
    using Meldanix.Workflow.Shared.WAM;

    /// <summary>Condition that verifies if all the child conditions are evaluated as true.</summary>
    internal class AllChildConditionsAreTrue : ApprovalRuleCondition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AllChildConditionsAreTrue"/> class.
        /// </summary>
        /// <param name="dataSourceName">
        /// Name of the data source.
        /// </param>
        /// <param name="dbObject">
        /// The DB condition object.
        /// </param>
        /// <param name="approvalProviderFacade">
        /// The approval provider facade.
        /// </param>
        internal AllChildConditionsAreTrue(string dataSourceName, approvalcondition dbObject, IApprovalProviderFacade approvalProviderFacade)
            : base(dataSourceName, dbObject, approvalProviderFacade)
        {
            // The base constructor has already run these same checks, so they repeat its
            // preconditions rather than adding new ones.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dbObject, nameof(dbObject));
            Guard.VerifyArgumentNotNull(approvalProviderFacade, nameof(approvalProviderFacade));
        }

        #region Public Methods

        /// <summary>Evaluates the specified work item against the condition.</summary>
        /// <param name="session">The Meldanix session.</param>
        /// <param name="rule">The parent rule.</param>
        /// <param name="approvalQueue">The approval queue the rule belongs to. Optional.</param>
        /// <param name="scopedPropertyBag">The scoped property bag to use for custom properties during evaluation.</param>
        /// <param name="content">The content to approve/deny.</param>
        /// <returns>The evaluation result.</returns>
        public override ConditionEvalResult Evaluate(
            Meldanix.ISession session,
            IApprovalRule rule,
            IApprovalQueue approvalQueue,
            IPropertyBag scopedPropertyBag,
            IWorkItem content)
        {
            // Arguments are checked even though none is read, so a caller passing null fails the
            // same way as with the other condition types.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(rule, nameof(rule));
            // The queue is optional, so null is accepted here.
            Guard.DoNotVerify(approvalQueue);
            Guard.VerifyArgumentNotNull(scopedPropertyBag, nameof(scopedPropertyBag));
            Guard.VerifyArgumentNotNull(content, nameof(content));

            // No condition on its own, so all child conditions must be true.
            return ConditionEvalResult.AllChildrenMustBeTrue;
        }

        /// <summary>
        /// Provides a string representation of the condition.
        /// </summary>
        /// <returns>The string representation.</returns>
        public override string ToString()
        {
            // The ID prefix lets a grouping condition be told apart in traces when a rule has
            // several of them.
            return $"[{ID}] All child conditions are true";
        }

        #endregion
    }
}
