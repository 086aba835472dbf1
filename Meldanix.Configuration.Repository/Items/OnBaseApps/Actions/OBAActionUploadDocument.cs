/*
 * Defines an action that refers to a document type item, whose ID is stored as a component
 * property. The OBASourceComponent attribute registers that property as a source reference, keyed
 * on the property's Int64 value, against the doctype type and its itemtypenum column. CreateAsync
 * creates the base component under the action group's root component and then sets the label and
 * the document type through the setters. Validation reports a missing label and a document type
 * that can no longer be found in the repository, both as notifications. The property setter raises
 * its change through the shared argument in BindingEventArgs.
 */
#region Using Directives

using System;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.OnBaseApps.Attributes;
using Meldanix.OnBaseApps;
using FenteLor;
using Meldanix.Services.Client;
using System.Threading.Tasks;
using System.Threading;
using Meldanix.Configuration.Repository.Items.OnBaseApps.Attributes;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow;
using Meldanix.Configuration.Repository.Items.OnBaseApps.Actions;
using Meldanix.OnBaseApps;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository.Items.OnBaseApps;
using Meldanix.Common.Core.Configuration;
using FenteLor;
using System.Threading.Tasks;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using System;
using Meldanix.Common;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Attributes;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items.Interfaces;
using System.Threading.Tasks;
using System.Threading;
using Meldanix.Localization;

#endregion Using Directives

namespace Meldanix.Configuration.Repository.Items.OnBaseApps.Actions
{
    /// <summary>
    /// The GUID must match the one passed to CreateBaseComponentAsync below.
    /// </summary>
    [OBAComponent("b02fcd25-e9fe-4126-bb06-2fd59e6749f1", typeof(OBAActionUploadDocumentProperties))]
    [OBAActionComponent("b02fcd25-e9fe-4126-bb06-2fd59e6749f1", "STR_OBA_UPLOAD_DOCUMENT_ACTION", "STR_OBA_UPLOAD_DOCUMENT_ACTION_DESC")]
    [OBASourceComponent("b02fcd25-e9fe-4126-bb06-2fd59e6749f1", (Int64)OBAActionUploadDocumentProperties.DocumentTypeId, typeof(doctype), "itemtypenum")]
    public class OBAActionUploadDocument : OBAActionBaseComponent<OBAActionUploadDocumentProperties>, Meldanix.OnBaseApps.IOBAAction
    {
        /// <summary>
        /// Do not call directly - use RepositoryItemFactory.CreateAsync to instantiate this item while accounting for extensions.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAActionUploadDocument(
            Repository repository,
            RepositoryItemType itemType,
            RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        {
        }

        #region Upload Document Action Properties
        /// <summary>
        /// The ID is kept in the component property store under the same
        /// OBAActionUploadDocumentProperties.DocumentTypeId key that the OBASourceComponent
        /// attribute casts to Int64.
        /// </summary>
        public ItemID DocumentTypeId
        {
            // The stored property is read as an ID of a DocumentType item.
            get => GetComponentPropertyAsItemID(OBAActionUploadDocumentProperties.DocumentTypeId, RepositoryItemType.DocumentType);
            // The old value comes from the getter, so the event fires only when the document type
            // actually changes.
            set => SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(DocumentTypeId), value,
                val => AddOrUpdateComponentProperty(OBAActionUploadDocumentProperties.DocumentTypeId, val), BindingEventArgs.DocumentTypeId);
        }



        #endregion Upload Document Action Properties


        /// <summary>
        /// The templateId argument becomes the document type ID.
        /// </summary>
        public static async Task<OBAActionUploadDocument> CreateAsync(Repository repository, OBAActionGroup actionGroup, string displayName, string systemName, ItemID templateId,
            CancellationToken cancellation)
        {
            // This GUID has to equal the one in the three class attributes. actionGroup is
            // dereferenced for RootComponentID, so a null group throws before any component
            // exists.
            OBAActionUploadDocument component = await CreateBaseComponentAsync<OBAActionUploadDocument>(repository, actionGroup, actionGroup.RootComponentID, Guid.NewGuid(), "b02fcd25-e9fe-4126-bb06-2fd59e6749f1", systemName, cancellation);
            component.DisplayName = displayName;
            // The ID is not checked for existence here. A document type that is missing or later
            // deleted is only reported by validation.
            component.DocumentTypeId = templateId;
            return component;
        }
        #region Validation
        /// <summary>
        /// Each check adds its own issue, so an empty label combined with a deleted document type
        /// yields two notifications. settings and cancellation are not read, and the lookup below
        /// is not cancellable.
        /// </summary>
        protected override System.Threading.Tasks.Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings,
                                                                                              System.Threading.CancellationToken cancellation)
        {
            // An empty result means both checks passed.
            var validationResults = new ValidationResultImpl();

            // Compares DatabaseID only, reading DocumentTypeId when the predicate runs.
            System.Predicate<DocumentType> documentIdPredicate = o => o.ID.DatabaseID == DocumentTypeId.DatabaseID;
            // This check runs before the repository lookup, but its outcome does not affect
            // whether the lookup happens.
            if (StringUtils.IsNullOrEmpty(DisplayName))
            {
                // nameof keeps the issue bound to the DisplayName member even if the property is
                // renamed.
                validationResults.AddIssue(
                     new ValidationIssueImpl(
                         ValidationCategories.OBAConfigurationIssue,
                         Strings.GetString("STR_OS_OBA_LABEL_EMPTY"),
                         ValidationIssueSeverity.Notification,
                         nameof(DisplayName)));
            }
            // Blocks on Result; a null result raises no issue, and only an empty list reports the
            // document type as deleted.
            if (Repository.GetAllItemsAsync(RepositoryItemType.DocumentType, documentIdPredicate).Result?.Count == 0)
            {
                // The issue names DocumentTypeId, so it points at the stored reference rather than
                // at the label.
                validationResults.AddIssue(
                     new ValidationIssueImpl(
                         ValidationCategories.OBAConfigurationIssue,
                         Strings.GetString("STR_OS_OBAD_DOCTYPE_DELETED"),
                         ValidationIssueSeverity.Notification,
                         nameof(DocumentTypeId)));
            }
           

            // The work is already done synchronously, so it is returned as a task that has
            // completed.
            return System.Threading.Tasks.Task.FromResult<IValidationResult>(validationResults);
        }


        #endregion Validation

        /// <summary>
        /// No product licence is needed for this action.
        /// </summary>
        public static bool IsLicensedInRepository(Repository repo)
        {
            // The repository argument is ignored, so this returns true for any repository,
            // including null.
            return true;
        }

        /// <summary>
        /// The static arguments here are created once and shared by every instance. The
        /// DocumentTypeId setter passes its argument on each change.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// The name is taken from the expression o =&gt; o.DocumentTypeId, typed as ItemID, so
            /// it stays correct if the property is renamed.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs DocumentTypeId =
                PropertyHelper.CreateEventArg<OBAActionUploadDocument, ItemID>(o => o.DocumentTypeId);
        }
    }
}
