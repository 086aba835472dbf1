namespace Meldanix.Workflow.Core.WAM.Conditions
{
    using Meldanix.Core;
    using FenteLor;
    using Meldanix.Workflow.WAM;
    using Meldanix.Workflow.WAM.Providers;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Core.Trace;
    using Meldanix.Workflow.PropertyBags;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;
    using Meldanix.Workflow.Shared.WAM;

    /// <summary>Condition that verifies if an IDocument is of a specified document type.</summary>
    internal class CompareDocumentType : ApprovalRuleCondition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompareDocumentType"/> class.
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
        internal CompareDocumentType(string dataSourceName, approvalcondition dbObject, IApprovalProviderFacade approvalProviderFacade)
            : base(dataSourceName, dbObject, approvalProviderFacade)
        {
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
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(rule, nameof(rule));
            Guard.DoNotVerify(approvalQueue);
            Guard.VerifyArgumentNotNull(scopedPropertyBag, nameof(scopedPropertyBag));
            Guard.VerifyArgumentNotNull(content, nameof(content));

            // Since we are comparing against document types, we only want to evaluate documents
            if (content.WorkItemType != WorkItemType.Document)
            {
                return ConditionEvalResult.False;
            }

            // 0 is the default when DocTypeID is absent, and it is treated as "not configured"
            // rather than as a real type.
            long docTypeId = GetProperties().GetPropertyAsLong("DocTypeID", 0);
            if (docTypeId == 0)
            {
                throw new ConditionUnconfiguredException(rule, this);
            }

            // A document with no type never matches, because the null-conditional comparison is
            // then false.
            if ((content is IDocument document) && (document.DocumentType?.ID == docTypeId))
            {
                return ConditionEvalResult.True;
            }

            return ConditionEvalResult.False;
        }

        /// <summary>
        /// Provides a string representation of the condition.
        /// </summary>
        /// <returns>The string representation.</returns>
        public override string ToString()
        {
            // If DocTypeID is unset, Find is asked for 0 and the name part is left empty when
            // nothing is found.
            long docTypeID = GetProperties().GetPropertyAsLong("DocTypeID", 0);
            IDocumentType docType = ApprovalProviderFacade.DocumentTypeProvider.GetDocumentTypes(DataSourceName).Find(docTypeID);

            return string.Format("Compare to document type: [{0}] {1}", docTypeID, docType == null ? string.Empty : docType.Name);
        }

        #endregion
    }
}
