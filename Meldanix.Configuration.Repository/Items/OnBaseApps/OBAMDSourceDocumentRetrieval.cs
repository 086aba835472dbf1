using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.OnBaseApps.Attributes;
using Meldanix.Core.Workflow.Common.Flags;
using Meldanix.Localization;
using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Attributes;
using FenteLor;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace Meldanix.Configuration.Repository.Items.OnBaseApps
{
    /// <summary>
    /// A DocumentRetrievalOBASource instance represents an item that will return
    /// document consumable within the OnBase.AnyWhere UI.
    /// </summary>
    [OBASource("2b65f5e2-5cbd-4360-bcd8-40e14692fbde", "STR_OS_OBA_DOC_RETRIEVAL", "STR_OBA_DOCUMENT_RETRIEVAL_SOURCE_DESC")]
    [OBAComponent("2b65f5e2-5cbd-4360-bcd8-40e14692fbde", typeof(OBAMDSourceDocumentRetrievalProperties))]
    [OBASourceComponent("2b65f5e2-5cbd-4360-bcd8-40e14692fbde", (Int64)OBAMDSourceDocumentRetrievalProperties.DocumentTypeId, typeof(doctype), "itemtypenum")]
    public class OBAMDSourceDocumentRetrieval : OBAMDSourceBaseComponent<OBAMDSourceDocumentRetrievalProperties>, IOBARoutable, IOBASource
    {
        #region Constructors
        /// <summary>
        /// Constructor used by the RepositoryItemFactory - use that class to construct
        /// DocumentRetrievalOBASource instances.
        /// NOTE: Do not remove this constructor. It is invoked via reflection.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAMDSourceDocumentRetrieval(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData)
        {
        }
        #endregion

        #region Document Type Properties
        /// <summary>
        /// Gets or sets the DocumentTypeId that this OBASource represents.
        /// </summary>
        public ItemID DocumentTypeId
        {
            get
            {
                // Reads the stored id back as an ItemID typed as a DocumentType item.
                return GetComponentPropertyAsItemID(OBAMDSourceDocumentRetrievalProperties.DocumentTypeId,
                    RepositoryItemType.DocumentType);
            }
            set
            {
                // Passes the currently stored id together with the new value, the action that
                // writes the component property, and the change event args for this property.
                SetDataObjectProperty(DocumentTypeId.GetItemIDAsInt64PropertyValue(),
                    value, (v) => AddOrUpdateComponentProperty(OBAMDSourceDocumentRetrievalProperties.DocumentTypeId, v),
                    BindingEventArgs.DocumentTypeId);
            }
        }
        #endregion

        #region Validation & Deployment
        /// <summary>
        /// Create a new DocumentRetrievalOBASource instance using a Task-based pattern.
        /// </summary>
        /// <param name="repository">The repository the new DocumentRetrievalOBASource belongs to.</param>
        /// <param name="sourceGroup">The source group that will contain the new DocumentRetrievalOBASource.</param>
        /// <param name="systemName">The system name of the new DocumentRetrievalOBASource.</param>
        /// <param name="displayName">The display name of the new DocumentRetrievalOBASource.</param>
        /// <param name="route">The route of the new DocumentRetrievalOBASource.</param>
        /// <param name="helptext">Help text to show in the client (if any).</param>
        /// <param name="documentTypeId">The ItemID of the document type this OBASource represents.</param>
        /// <param name="showAdhocTasks">Whether or not to show adhoc tasks in the document retrieval view.</param>
        /// <param name="showSystemTasks">Whether or not to show system tasks in the document retrieval view.</param>
        /// <param name="cancellation">The CancellationToken instance that will observe cancellation requests.</param>
        /// <returns>A newly configured DocumentRetrievalOBASource instance.</returns>
        public static async Task<OBAMDSourceDocumentRetrieval> CreateAsync(Repository repository, OBAMDSourceGroup sourceGroup,
            string systemName, string displayName, string route, string helptext,
            ItemID documentTypeId, bool showAdhocTasks, bool showSystemTasks,
            CancellationToken cancellation)
        {
            // The type GUID must match the one in the class attributes. Each new source gets a
            // fresh component Guid and is placed under the group's root component.
            var documentRetrievalOBASource = await CreateBaseComponentAsync<OBAMDSourceDocumentRetrieval>(repository, sourceGroup,
                sourceGroup.RootComponentID, Guid.NewGuid(), "2b65f5e2-5cbd-4360-bcd8-40e14692fbde", systemName, cancellation);

            // These properties are set only after the base component exists, because every setter
            // writes into that component's property store.
            documentRetrievalOBASource.DisplayName = displayName;
            documentRetrievalOBASource.Route = route;
            documentRetrievalOBASource.HelpText = helptext;
            documentRetrievalOBASource.DocumentTypeId = documentTypeId;
            documentRetrievalOBASource.DisplayWorkflowAdhocTasks = showAdhocTasks;
            documentRetrievalOBASource.DisplayWorkflowSystemTasks = showSystemTasks;

            return documentRetrievalOBASource;
        }

        ///<inheritdoc />
        protected override Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            // All checks add warnings rather than errors. The title and item checks run
            // independently, so one pass can report several issues.
            var result = new ValidationResultImpl();

            // Filter used to find the DocumentType this source refers to
            Predicate<DocumentType> workflowQueuePredicate = o => o.ID.DatabaseID == this.DocumentTypeId.DatabaseID;

            if (StringUtils.IsNullOrEmpty(this.DisplayName))
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBA_TITLE_EMPTY"), ValidationIssueSeverity.Warning, nameof(this.DisplayName)));

            // The lookup matches document types on DatabaseID only. A null lookup result compares
            // unequal to 0 and raises no warning.
            if (Repository.GetAllItemsAsync(RepositoryItemType.DocumentType, workflowQueuePredicate).Result?.Count == 0)
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBAD_DOCTYPE_DELETED"), ValidationIssueSeverity.Warning, nameof(this.DocumentTypeId)));

            // The route checks form an else-if chain, so at most one route warning is reported:
            // empty first, then format, then duplicate.
            if (StringUtils.IsNullOrEmpty(this.Route))
            {
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBA_ROUTE_EMPTY"), ValidationIssueSeverity.Warning, nameof(this.Route)));
            }
            else if (!Regex.IsMatch(this.Route, @"^[a-z0-9\-_]+$"))
            {
                // A route must be one or more lowercase letters, digits, hyphens or underscores.
                // For example, "docs-2" passes, while "Docs" fails.
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBA_SIMPLE_ROUTE_INVALID"), ValidationIssueSeverity.Warning, nameof(this.Route)));
            }
            else if (IsRouteInUseAsync(Repository, this, GetParentComponentAsync(CancellationToken.None).Result, Route, cancellation).Result)
            {
                // The duplicate check runs only for a well-formed route and looks under this
                // source's parent component.
                result.AddIssue(new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBA_SIMPLE_ROUTE_IN_USE"), ValidationIssueSeverity.Warning, nameof(this.Route)));
            }

            // Every check above runs synchronously, so the result is wrapped in a completed task.
            return Task.FromResult<IValidationResult>(result);
        }
        #endregion

        #region Shared Members

        ///<inheritdoc />
        public static bool IsLicensedInRepository(Repository repository)
        {
            // This source type is reported as licensed in every repository.
            return true;
        }
        #endregion

        /// <summary>
        /// Provides non-boxing PropertyChangedEventArgs's for properties on the DocumentRetrievalOBASource class.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Creates an instance of the BindingEventArgs class.
            /// </summary>
            public BindingEventArgs()
            {
            }

            /// <summary> The PropertyChangedEventArgs instances for the DocumentTypeID property. </summary>
            public static readonly PropertyChangedEventArgs DocumentTypeId =
                PropertyHelper.CreateEventArg<OBAMDSourceDocumentRetrieval, ItemID>(o => o.DocumentTypeId);
        }
    }
}
