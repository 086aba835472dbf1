/*
 * Gives WVClass its change notifications, its repository-item overrides and its methods for
 * attaching, detaching and reordering child items. Attach and detach methods follow one pattern:
 * they check that the child is in the same repository, ask Repository.RelationshipManager to add
 * or remove it under a relationship key, throw if that call returns false, and raise a
 * notification only after that call succeeds. The overrides cover serialization, change tracking
 * on saved items, related-item and child lookup, post-save fixups, dependency collection and
 * validation. State shared across these methods includes dataObject, _odbcPasswordChanged,
 * _passwordSavedInDB, _mapPendinExtensions and _classAttributeIDToAttributeIDMap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Events.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.WorkView.Components;
using Meldanix.Localization;
using FenteLor;
using ClassFlags = Meldanix.WorkView.ClassFlags;
using Meldanix.WorkView;
using AttributeType = Meldanix.WorkView.AttributeType;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>Provides access to information about Repository.WV classes.</summary>
    public partial class WVClass : RepositoryItem<rmclass>, IUserGroupAccessWithRights<AccessRight>, IWVApplicationScope
    {
        #region ISupportWorkViewEvents

        /// <inheritdoc/>
        public event EventHandler<WVAttributeEventArgs> AttributeAttached;

        /// <summary>
        /// Called when an attribute is attached
        /// </summary>
        /// <param name="attribute"></param>
        protected void OnAttributeAttached(WVAttribute attribute)
        {
            // The Attributes property-change notification is raised before the event, so bindings
            // refresh even when no handler is subscribed.
            OnPropertyChanged(BindingEventArgs.Attributes);
            // Handlers receive both this class and the attribute in the args, so a handler
            // subscribed to several classes can tell which class changed.
            if (AttributeAttached != null)
                AttributeAttached(this, new WVAttributeEventArgs(this, attribute));
        }

        /// <inheritdoc/>
        public event EventHandler<WVAttributeEventArgs> AttributeDetached;

        /// <summary>
        /// Called when an attribute is detached
        /// </summary>
        /// <param name="attribute"></param>
        protected void OnAttributeDetached(WVAttribute attribute)
        {
            // Raises the same Attributes property name as the attach path, so bindings re-read the
            // attribute list after both attach and detach.
            OnPropertyChanged(BindingEventArgs.Attributes);
            if (AttributeDetached != null)
                AttributeDetached(this, new WVAttributeEventArgs(this, attribute));
        }

        /// <inheritdoc/>
        public event EventHandler AttributeSequenceChanged;

        /// <summary>
        /// Called when an attribute's sequence is changed
        /// </summary>
        protected void OnAttributeSequenceChanged()
        {
            // No property-change notification is raised here, unlike the attach and detach
            // raisers, so only subscribers to AttributeSequenceChanged learn of a reorder.
            if (AttributeSequenceChanged != null)
                AttributeSequenceChanged(this, EventArgs.Empty);
        }

        /// <inheritdoc/>
        public event EventHandler<WVDocFolderEventArgs> DocFolderAttached;

        /// <summary>
        /// Called when a DocFolder is attached
        /// </summary>
        /// <param name="folder"></param>
        protected void OnDocFolderAttached(WVDocFolder folder)
        {
            // Raises a property change for DocFolders first, then the attach event carrying this
            // class and the folder.
            OnPropertyChanged(BindingEventArgs.DocFolders);
            if (DocFolderAttached != null)
                DocFolderAttached(this, new WVDocFolderEventArgs(this, folder));
        }

        /// <inheritdoc/>
        public event EventHandler<WVDocFolderEventArgs> DocFolderDetached;

        /// <summary>
        /// Called when a DocFolder is Detached
        /// </summary>
        /// <param name="folder"></param>
        protected void OnDocFolderDetached(WVDocFolder folder)
        {
            OnPropertyChanged(BindingEventArgs.DocFolders);
            if (DocFolderDetached != null)
                DocFolderDetached(this, new WVDocFolderEventArgs(this, folder));
        }

        /// <inheritdoc/>
        public event EventHandler DocFolderSequenceChanged;

        /// <summary>
        /// Called when a DocFolder's sequence is changed
        /// </summary>
        protected void OnDocFolderSequenceChanged()
        {
            // A doc-folder reorder also raises the DocFolders property change, which the attribute
            // reorder raiser does not do.
            OnPropertyChanged(BindingEventArgs.DocFolders);
            if (DocFolderSequenceChanged != null)
                DocFolderSequenceChanged(this, EventArgs.Empty);
        }

        /// <inheritdoc/>
        public event EventHandler FiltersChanged;

        /// <summary>
        /// Methods used by related objects to inform WVClass of a change
        /// </summary>
        internal void OnFiltersChanged()
        {
            // The order here is the reverse of the attribute raisers: the event fires first, then
            // the property change for the Filters property name.
            if (FiltersChanged != null)
                FiltersChanged(this, EventArgs.Empty);

            // Passes the property-name string taken from BindingEventArgs.Filters rather than the
            // args object itself.
            OnPropertyChanged(BindingEventArgs.Filters.PropertyName);
        }

        /// <summary>
        /// Raised in two situations. When constraint set is commited on the server for WVClass
        /// and when the constraintsets could have changed
        /// </summary>
        public event EventHandler ConstraintSetsChanged;

        /// <summary>
        /// Raises ConstraintSetsChanged, then a property change for the ConstraintSets property
        /// name. It has no parameters, so handlers get EventArgs.Empty and must re-read the sets
        /// themselves.
        /// </summary>
        internal void OnConstraintSetsChanged()
        {
            if (ConstraintSetsChanged != null)
                ConstraintSetsChanged(this, EventArgs.Empty);
            OnPropertyChanged(BindingEventArgs.ConstraintSets.PropertyName);
        }

        /// <inheritdoc/>
        public event EventHandler<WVAttributeEventArgs> AttributeDataTypeChanged;

        /// <summary>
        /// Events raised when an attributes Translated Datatype changes
        /// </summary>
        /// <param name="attrib"></param>
        internal void OnAttributeDataTypeChanged(WVAttribute attrib)
        {
            // Only subscribers of AttributeDataTypeChanged are told; no property-change
            // notification is raised for a data-type change.
            if (AttributeDataTypeChanged != null)
                AttributeDataTypeChanged(this, new WVAttributeEventArgs(this, attrib));
        }
        #endregion

        #region Interface Implementations

        /// <summary>
        /// Returns true when any entry in ApplicationIDs equals applicationId. An empty
        /// ApplicationIDs therefore yields false for every application.
        /// </summary>
        bool IWVApplicationScope.IsScopedTo(ItemID applicationId)
        {
            return ApplicationIDs.Any(o => o == applicationId);
        }

        /// <summary>
        /// Exposes the typed UserGroupsWithAccess through the non-generic interface member.
        /// </summary>
        IEnumerable<UserGroupWithRights> IUserGroupAccessWithRights.UserGroupsWithAccess
        {
            get { return UserGroupsWithAccess; }
        }
        #endregion

        #region ICommittable

        /// <inheritdoc/>
        protected override async Task<bool> CommandSerializeOverrideAsync(ClientRepositoryCommandData command, CancellationToken cancellation)
        {
            // Writes this item's data objects into the command, then records whether the ODBC
            // password changed. That flag is cleared again in OnRepositorySavedOverrideAsync.
            await command.AddDataObjectsAsync(this);
            command.SetProperty(ODBC_PASSWORD_CHANGED, _odbcPasswordChanged);
            return true;
        }

        /// <inheritdoc/>
        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // If the item hasn't been saved yet, we will handle updating histories on save
            // New items will be marked as modified during save since we update the current DatabaseID on save
            // but there still might be changes to be made to the object prior to first save that we don't need
            // to record changes to.
            if (!IsNew && BindingEventArgs.UploadDocumentTypes.PropertyName != propertyName)
            {
                // On a saved item, every property change except UploadDocumentTypes runs an
                // UpdateClassCommand, so each such change costs one command round.
                return Repository.ExecuteCommandAsync(new UpdateClassCommand(this), cancellation);
            }

            // New items and UploadDocumentTypes changes get an already completed task, so callers
            // can always await the result.
            return Task.CompletedTask;
        }

        /// <inheritdoc/>
        public override async Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType, CancellationToken cancellation)
        {
            // Starts as an empty sequence, so relationship types not matched below return no items
            // rather than null.
            IEnumerable<IRepositoryItem> result = Enumerable.Empty<IRepositoryItem>();
            // Five relationship types are mapped. PossiblyUsesItem gives filters,
            // PossiblyUsingItem gives doc-type associations, HasDependentItem gives attributes,
            // HasPredecessorDependentItem gives actions and HasSuccessorDependentItem gives doc
            // folders.
            if (relationshipType == RepositoryItemRelationshipType.PossiblyUsesItem)
            {
                result = await GetFiltersAsync(cancellation);
            }
            else if (relationshipType == RepositoryItemRelationshipType.PossiblyUsingItem)
            {
                result = await GetDocTypeAssociationsAsync(cancellation);
            }
            else if (relationshipType == RepositoryItemRelationshipType.HasDependentItem)
            {
                result = await GetAttributesAsync(cancellation);
            }
            else if (relationshipType == RepositoryItemRelationshipType.HasPredecessorDependentItem)
            {
                result = await GetActionsAsync(cancellation);
            }
            else if (relationshipType == RepositoryItemRelationshipType.HasSuccessorDependentItem)
            {
                result = await GetDocFoldersAsync(cancellation);
            }
            return result;
        }

        /// <inheritdoc/>
        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // Clears the password-changed flag so the next serialization does not report it again.
            // _passwordSavedInDB becomes true whenever a non-empty ODBC password remains after the
            // save.
            _odbcPasswordChanged = false;
            _passwordSavedInDB = !string.IsNullOrEmpty(ODBCPassword);
            // Re-resolves the stored extends-class reference through GetUpdatedDatabaseIDAsync for
            // the WVClass type, so it holds the value that method returns once the save is done.
            dataObject.extendsclassid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WVClass, dataObject.extendsclassid);
            // Every security-attribute row is pointed at this class's current DatabaseID, which is
            // set during save for new items.
            foreach (rmclasssecurityattribute secAttr in GetDataObjects<rmclasssecurityattribute>())
            {
                secAttr.classid = DatabaseID;
            }
            WVClass replacementClass;
            // If another class is waiting on this one as a pending extension, its
            // exextendedclassid is set to this class's database ID and its pending flag is
            // cleared. The map entry is then removed so the fixup runs once.
            if (_mapPendinExtensions.TryGetValue(this, out replacementClass))
            {
                replacementClass.dataObject.exextendedclassid = ID.DatabaseID;
                replacementClass.IsPendingExtension = false;
                _mapPendinExtensions.Remove(this);
            }
        }

        /// <inheritdoc/>
        protected override async Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
        {
            // A set, so an ID reached from several sources is reported once.
            HashSet<ItemID> dependencies = new HashSet<ItemID>();
            // ClassTitle and ScreenTitle may hold attribute tokens. Each parsed token is resolved
            // to attributes, and only entries with a non-null Attribute add an ID. A token for
            // which GetAttributesForDataAddress returns false adds nothing.
            string[] strRawDataAddresses = { ClassTitle, ScreenTitle };
            foreach (string raw in strRawDataAddresses)
            {
                List<long[]> parsedTokens = RepositoryUtils.GetAttributeIdsFromTokensInString(raw);
                foreach (long[] parsedToken in parsedTokens)
                {
                    AttributeInfo[] attrInfo;
                    if (GetAttributesForDataAddress(parsedToken, out attrInfo))
                        dependencies.AddRange(from o in attrInfo
                                              where o.Attribute != null
                                              select o.Attribute.ID);
                }
            }
            // An extended class depends on the class it extends.
            if (IsExtendedClass)
                dependencies.Add(ExtendsClassID);
            dependencies.AddRange((await GetUploadDocumentTypesAsync(cancellation)).Select(o => o.ID));
            // ItemID.None means there is no default attribute key-type map, so nothing is added in
            // that case.
            ItemID defaultAttrKeyTypeMapID = await GetDefaultAttributeKeyTypeMapIDAsync(cancellation).ConfigureAwait(false);
            if (defaultAttrKeyTypeMapID != ItemID.None)
                dependencies.Add(defaultAttrKeyTypeMapID);

            IEnumerable<WVDocTypeAssociation> docTypeAssociations = await GetDocTypeAssociationsAsync(cancellation);
            IEnumerable<WVDocTypeAssociation> formDocTypeAssociations = await GetFormDocTypeAssociationsAsync(cancellation);
            // Regular and form doc-type associations are handled together. Null entries are
            // skipped, and each association's keyword-type map and document type are added only
            // when non-null.
            IEnumerable<WVDocTypeAssociation> combined = docTypeAssociations.Concat(formDocTypeAssociations);
            foreach (WVDocTypeAssociation dta in combined)
            {
                if (dta != null)
                {
                    WVAttributeKeyTypeMap keytypeMap = await dta.GetKeywordTypeMapAsync(cancellation).ConfigureAwait(false);
                    if (keytypeMap != null)
                    {
                        dependencies.Add(keytypeMap.ID);
                    }
                    DocumentType docType = await dta.GetDocumentTypeAsync(cancellation).ConfigureAwait(false);
                    if (docType != null)
                    {
                        dependencies.Add(docType.ID);
                    }
                }
            }

            return dependencies;
        }
        #endregion

        #region Core RepositoryItem overrides

        /// <inheritdoc/>
        public override async Task<IEnumerable<IRepositoryItem>> GetChildrenAsync(CancellationToken cancellation)
        {
            // Children are gathered in a fixed order: default screen views, screens, templates,
            // then the base class's children. Nothing is de-duplicated across these sources.
            List<IRepositoryItem> childrens = new List<IRepositoryItem>();

            foreach (IRepositoryItem child in await GetDefaultScreenViewsAsync(cancellation).ConfigureAwait(false))
            {
                childrens.Add(child);
            }

            foreach (IRepositoryItem child in await GetScreensAsync(cancellation).ConfigureAwait(false))
            {
                childrens.Add(child);
            }

            foreach (IRepositoryItem child in await GetTemplatesForClassAsync(cancellation).ConfigureAwait(false))
            {
                childrens.Add(child);
            }

            foreach (IRepositoryItem child in await base.GetChildrenAsync(cancellation).ConfigureAwait(false))
            {
                childrens.Add(child);
            }

            return childrens;
        }

        /// <inheritdoc/>
        protected override Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            // The only check is that ClassDisplayName is not null or empty; failing it adds a
            // Critical issue tied to the "ClassDisplayName" property. The work is synchronous and
            // is wrapped with Task.FromResult.
            ValidationResultImpl result = new ValidationResultImpl();

            if ( string.IsNullOrEmpty(ClassDisplayName) )
            {
                result.AddIssue(
                    new ValidationIssueImpl(
                        ValidationCategories.WVConfigurationIssue,
                        Strings.GetString("STR_WV_INVALID_CLASS_DISPLAY_NAME"),
                        ValidationIssueSeverity.Critical,
                        "ClassDisplayName"
                    )
                );
            }

            return Task.FromResult<IValidationResult>(result);
        }
        #endregion

        #region Serialzation


        #endregion

        #region Core Methods

        #region Constraint Set Management

        internal async Task AttachConstraintSetAsync(WVConstraintSet constraintSet)
        {
            // A constraint set from a different repository is rejected before the relationship
            // manager is touched.
            if (constraintSet.Repository != Repository)
            {
                throw new Exception(string.Format("ConstraintSet {0} is not in the same repository as Class {1}", constraintSet.Name, Name));
            }

            // TryAddChildAsync returning false is treated as a duplicate. CancellationToken.None
            // is passed, so this add cannot be cancelled.
            if (!await Repository.RelationshipManager.TryAddChildAsync(this, constraintSet, RelationshipKeys.WorkView.Class.ConstraintSet, CancellationToken.None))
            {
                throw new Exception(String.Format("Cannot insert duplicate constraintSet {0} in Class {1} ", constraintSet.Name, Name));
            }
            // The property change is raised only after the add succeeded, because every failure
            // path throws first.
            OnPropertyChanged(BindingEventArgs.ConstraintSets.PropertyName);
        }
        #endregion //Constraint Set Management

        #region Resource Management
        /// <summary>
        /// Same pattern as AttachConstraintSetAsync, but under the Resources relationship key and
        /// with a Resources property-change notification.
        /// </summary>
        internal async Task AttachResourceAsync(WVResource resource)
        {
            if (resource.Repository != Repository)
            {
                throw new Exception(string.Format("Resource {0} is not in the same repository as Class {1}", resource.Name, Name));
            }

            if (!await Repository.RelationshipManager.TryAddChildAsync(this, resource, RelationshipKeys.WorkView.Class.Resources, CancellationToken.None))
            {
                throw new Exception(String.Format("Cannot insert duplicate constraintSet {0} in Class {1} ", resource.Name, Name));
            }
            OnPropertyChanged(BindingEventArgs.Resources.PropertyName);
        }

        #endregion //Resource Management

        #region ObjectHeadFoot Management
        /// <summary>
        /// Reorders a header/footer under the ObjectHeadFoot key. The result of MoveToIndexAsync is
        /// ignored and no notification is raised.
        /// </summary>
        internal async Task MoveObjectHeadFootAsync(WVObjectHeadFoot header, int toIndex)
        {
            await Repository.RelationshipManager.MoveToIndexAsync(this, header, toIndex, RelationshipKeys.WorkView.Class.ObjectHeadFoot, CancellationToken.None);
        }

        #endregion //ObjectHeadFoot Management

        /// <summary>
        /// RemoveChildAsync returning false means the set was not a child of this class; that case
        /// throws, so a successful return means the set was removed.
        /// </summary>
        internal async Task DetachConstraintSetAsync(WVConstraintSet constraintSet)
        {
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, constraintSet, RelationshipKeys.WorkView.Class.ConstraintSet, CancellationToken.None))
            {
                throw new Exception(string.Format("Class {0} does not contain the constraintSet {1}", Name, constraintSet.Name));
            }
            OnPropertyChanged(BindingEventArgs.ConstraintSets.PropertyName);
        }

        /// <summary>
        /// The Aggregates notification is raised only when MoveToIndexAsync reports true, so a move
        /// that the manager does not report as done stays silent.
        /// </summary>
        internal async Task MoveAggregateToIndexAsync(WVClassAggregate aggregate, int toIndex)
        {
            if (await Repository.RelationshipManager.MoveToIndexAsync(this, aggregate, toIndex, RelationshipKeys.WorkView.Class.ClassAggregate, CancellationToken.None))
            {
                OnPropertyChanged(BindingEventArgs.Aggregates);
            }
        }

        /// <summary>
        /// Same as MoveAggregateToIndexAsync, but under the ConstraintSet key and with a
        /// ConstraintSets notification.
        /// </summary>
        internal async Task MoveConstraintSetToIndexAsync(WVConstraintSet constraintSet, int toIndex)
        {
            if (await Repository.RelationshipManager.MoveToIndexAsync(this, constraintSet, toIndex, Common.Core.Repository.RelationshipKeys.WorkView.Class.ConstraintSet, CancellationToken.None))
            {
                OnPropertyChanged(BindingEventArgs.ConstraintSets);
            }
        }

        #region Document Rights

        /// <summary>
        /// Both failures here throw ArgumentException, unlike the other attach methods, which use
        /// Exception for duplicates. No notification is raised on success.
        /// </summary>
        internal async Task AttachDirectCreateUserGroupAsync(UserGroup userGroup)
        {
            if (Repository != userGroup.Repository)
            {
                throw new ArgumentException(String.Format("Direct create user Group {0} does not belong in the same repository as Class {1}", userGroup.Name, Name));
            }

            if (!await Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.WorkView.Class.UserGroupsAllowedToDirectlyCreate, CancellationToken.None))
            {
                throw new ArgumentException(String.Format("Class {0} already contains direct create User Group {1}", Name, userGroup.Name));
            }
        }

        /// <summary>
        /// Removes the group from the direct-create list, and throws if it was not there. No
        /// notification follows.
        /// </summary>
        internal async Task DetachDirectCreateUserGroupAsync(UserGroup userGroup)
        {
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.WorkView.Class.UserGroupsAllowedToDirectlyCreate, CancellationToken.None))
            {
                throw new Exception(String.Format("Class {0} does not contain the direct create user group {1}", Name, userGroup.Name));
            }
        }
        #endregion //DocumentRights

        #region Actions
        /// <summary>
        /// For a repository mismatch, the message uses ToString of the action and of the class
        /// rather than their names.
        /// </summary>
        internal async Task AttachActionAsync(WVAction action)
        {
            if (action.Repository != Repository)
            {
                throw new ArgumentException(String.Format("Action {0} is not in the same repository as Class {1}", action.ToString(), ToString()));
            }

            if (!await Repository.RelationshipManager.TryAddChildAsync(this, action, RelationshipKeys.WorkView.Class.Action, CancellationToken.None))
            {
                throw new Exception(String.Format("Cannot insert duplicate Action {0} in Class {1} ", action.Name, Name));
            }
            // Attach and detach fire the same event with the same args, so handlers cannot tell
            // which happened from the args alone.
            await ActionAttachedOrDetachedEvent.FireEventAsync(this, new WVActionEventArgs(this, action));
        }

        internal async Task DetachActionAsync(WVAction action)
        {
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, action, RelationshipKeys.WorkView.Class.Action, CancellationToken.None))
            {
                throw new Exception(String.Format("Class {0} does not contain the action {1}", Name, action.Name));
            }
            await ActionAttachedOrDetachedEvent.FireEventAsync(this, new WVActionEventArgs(this, action));
        }

        /// <summary>
        /// ActionSequenceChangedEvent fires only when the relationship manager reports the move as
        /// done.
        /// </summary>
        internal async Task MoveActionToIndexAsync(WVAction action, int toIndex)
        {
            if (await Repository.RelationshipManager.MoveToIndexAsync(this, action, toIndex, RelationshipKeys.WorkView.Class.Action, CancellationToken.None))
            {
                await ActionSequenceChangedEvent.FireEventAsync(this, EventArgs.Empty);
            }
        }
        #endregion //Actions

        #region Attributes
        /// <summary>
        /// Steps in order: repository check, add under the Attribute key, raise this class's attach
        /// event, rebuild the composite key when needed, then notify classes that extend this one.
        /// </summary>
        internal async Task AttachAttributeAsync(WVAttribute attribute, CancellationToken cancellation)
        {
            if (attribute.Repository != Repository)
            {
                throw new ArgumentException(String.Format("Attribute {0} is not in the same repository as Class {1}", attribute, this));
            }

            if (!await Repository.RelationshipManager.TryAddChildAsync(this, attribute, RelationshipKeys.WorkView.Class.Attribute, cancellation))
            {
                throw new Exception(String.Format("Cannot insert duplicate Attribute {0} in Class {1} ", attribute.Name, Name));
            }

            //Notify dependent classes
            OnAttributeAttached(attribute);

            // An attribute with a CompositeIndex index type is part of the class composite key, so
            // UpdateClassCompositeKeyCommand runs after the add and after the attach event.
            if (attribute.IndexType == AttributeIndexType.CompositeIndex)
            {
                UpdateClassCompositeKeyCommand c = new UpdateClassCompositeKeyCommand(this);
                await Repository.ExecuteCommandAsync(c, cancellation).ConfigureAwait(false);
            }


            // Only classes in this class's applications whose ExtendedClass is this class are
            // notified. Those are direct extensions only: if C extends B and B extends this class,
            // C is not notified from here.
            var applications = await GetApplicationsAsync(cancellation);
            foreach (var app in applications)
            {
                foreach (WVClass cls in app.Classes)
                {
                    if (cls != this && cls.ExtendedClass == this)
                    {
                        cls.OnAttributeAttached(attribute);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors AttachAttributeAsync without the repository check. Removal must succeed before
        /// the detach event and the composite-key update run.
        /// </summary>
        internal async Task DetachAttributeAsync(WVAttribute attribute, CancellationToken cancellation)
        {
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, attribute, RelationshipKeys.WorkView.Class.Attribute, cancellation))
            {
                throw new Exception(String.Format("Class {0} does not contain the attribute {1}", Name, attribute.Name));
            }

            //Notify dependent classes
            OnAttributeDetached(attribute);
            if (attribute.IndexType == AttributeIndexType.CompositeIndex)
            {
                UpdateClassCompositeKeyCommand c = new UpdateClassCompositeKeyCommand(this);
                await Repository.ExecuteCommandAsync(c, cancellation).ConfigureAwait(false);
            }


            // Here each application's classes come from awaiting GetClassesAsync, while the attach
            // path reads the Classes property.
            var applications = await GetApplicationsAsync(cancellation);
            foreach (var app in applications)
            {
                var classes = await app.GetClassesAsync(cancellation);
                foreach (WVClass cls in classes)
                {
                    if (cls != this && cls.ExtendedClass == this)
                    {
                        cls.OnAttributeDetached(attribute);
                    }
                }
            }
        }

        /// <summary>
        /// Synchronous lookup of the attribute's position in this class's own Attribute
        /// relationship, as reported by IndexOf.
        /// </summary>
        public int GetNativeAttributeIndex(WVAttribute attribute)
        {
            return Repository.RelationshipManager.IndexOf(this, attribute, RelationshipKeys.WorkView.Class.Attribute);
        }

        internal async Task MoveAttributeToIndexAsync(WVAttribute attribute, int toIndex)
        {
            // OnAttributeSequenceChanged runs only when the move is reported as done. That raiser
            // gives no property-change notification.
            if (await Repository.RelationshipManager.MoveToIndexAsync(this, attribute, toIndex, RelationshipKeys.WorkView.Class.Attribute, CancellationToken.None))
            {
                OnAttributeSequenceChanged();
            }
        }
        #endregion //Attributes

        /// <summary>
        /// Gets the classIDs of all child attributes that have type classes
        /// </summary>
        public HashSet<Int64> GetRelatedClassIDs()
        {
            // Only ClassKeyword attributes count, and their related classes are stored as database
            // IDs. The set collapses repeats, so two attributes pointing at the same class add one
            // entry.
            HashSet<Int64> relatedClasses = new HashSet<Int64>();
            foreach (WVAttribute dataAttribute in Attributes.Where(o => o.DataType == AttributeType.ClassKeyword))
            {
                relatedClasses.Add(dataAttribute.RelatedClassID.DatabaseID);
            }
            return relatedClasses;
        }

        /// <summary>
        /// Acts only when AllowUpdateForExternalClass is true. In that case any group holding
        /// CanDoAnything has its rights replaced in place with CanView through InternalSetRights;
        /// other groups are left as they are.
        /// </summary>
        private void IfCanDoAnythingRightsResetToCanViewRights(WVClass wvClass)
        {
            if (wvClass.AllowUpdateForExternalClass)
            {
                foreach (UserGroupWithRights<AccessRight> userGroupWithRights in wvClass.UserGroupsWithAccess)
                {
                    if (userGroupWithRights.HasRight(AccessRight.CanDoAnything))
                    {
                        userGroupWithRights.InternalSetRights(AccessRight.CanView);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the chain linkedCls, its base, that base's base and so on; the walk ends only
        /// when ExtendedClass is null. Returns true when any native ClassKeyword attribute of this
        /// class relates to a class in that chain. Example: if linkedCls extends B and B extends A,
        /// an attribute related to A gives true.
        /// </summary>
        private bool CheckForRelationship(WVClass linkedCls)
        {
            bool found = false;
            List<WVClass> classesToCheck = new List<WVClass>();
            classesToCheck.Add(linkedCls);
            WVClass baseClass = linkedCls.ExtendedClass;
            while (baseClass != null)
            {
                classesToCheck.Add(baseClass);
                baseClass = baseClass.ExtendedClass;
            }

            foreach (WVAttribute attrib in this.NativeAttributes)
            {
                if (attrib.DataType == AttributeType.ClassKeyword && classesToCheck.Contains(attrib.RelatedClass))
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Searches all WVComponent items for a ScreenForClass component whose DataSourceID is this
        /// class's ID and that is marked as the default screen. The casts run only after the
        /// ComponentType test passes, because &amp;&amp; short-circuits. Returns the first match,
        /// or null.
        /// </summary>
        private async Task<WVScreenComponent> GetDefaultScreenForClassAsync(CancellationToken cancellation)
        {
            var predicate = new Predicate<WVComponentBase>(o => o.ComponentType == ComponentType.ScreenForClass && ((WVScreenComponent)o).DataSourceID == ID && ((WVScreenComponent)o).IsDefaultScreen);
            return (await Repository.GetAllItemsAsync(RepositoryItemType.WVComponent, predicate, cancellation)).FirstOrDefault() as WVScreenComponent;

        }

        /// <summary>
        /// The map is replaced on every call, so when HasNonMatchingAttrAndClassAttrIds is false it
        /// ends up empty rather than stale.
        /// </summary>
        private void BuildClassAttributeMap()
        {
            _classAttributeIDToAttributeIDMap = new Dictionary<long, long>();
            if (!HasNonMatchingAttrAndClassAttrIds)
            {
                return;
            }

            var classData = GetObject<WVClassData>();

            // Pairs the two arrays by position. For example, class-attribute IDs [10, 11] and
            // attribute IDs [20, 21] give 10→20 and 11→21. A repeated class-attribute ID makes
            // Dictionary.Add throw, and a shorter attribute array throws on the index.
            var classIndex = 0;
            foreach (var classAttrId in classData.MisMatchedClassAttibuteIDs)
            {
                var attrId = classData.MisMatchedAttributeIDs[classIndex];
                _classAttributeIDToAttributeIDMap.Add(classAttrId, attrId);
                classIndex++;
            }
        }

        #region External Classes

        /// <summary>
        /// Blanks every external-connection string, then clears the three external-class flags in a
        /// single SetFlag call with false.
        /// </summary>
        private void ClearExternalClassInformation()
        {
            LinkedServerDBName = LinkedServerName = ODBCUserName = ODBCPassword = ODBCSourceName = ExtTableName = String.Empty;
            dataObject.flags = FlagUtility.SetFlag(dataObject.flags, ClassFlags.ExternalClass | ClassFlags.WriteableExternalClass | ClassFlags.WriteableExternalDatabaseRecords, false);
        }
        #endregion //External Classes

        /// <summary>
        /// Returns false for extended, external and association classes, and for any repository
        /// whose InstitutionLevel is not Global; returns true otherwise.
        /// </summary>
        private static bool getSupportsInstitutionIsVisible(WVClass cls)
        {
            // For performance reasons, only user created classes supported institutions should be checked
            // since standard and external classes cannot support them.
            if (cls.IsExtendedClass || cls.IsExternalClass || cls.IsAssociationClass || (cls.Repository.InstitutionLevel != Meldanix.InstitutionLevel.Global))
                return false;
            return true;
        }
        #region Extension

        /// <summary>
        /// Returns attribute by name
        /// </summary>
        /// <param name="dataAddress">name of the attribute to return</param>
        /// <returns></returns>
        private async Task<WVAttribute> resolveAttributeFromString(string dataAddress)
        {
            // Dotted addresses are rejected up front.
            if (dataAddress.Contains("."))
            {
                throw new NotSupportedException("Dotted Addresses not supported");
            }
            // The address is first looked up as an attribute name. Only if no attribute matches
            // and the text parses as a long is it used as a WVAttribute database ID, so "42" is
            // tried as a name before it is tried as ID 42. The result can still be null.
            WVAttribute attribute = await TryFindAttributeByNameAsync(dataAddress);
            long databaseID;
            if (attribute == null && long.TryParse(dataAddress, out databaseID))
            {
                attribute = await WVAttribute.FromIDAsync(Repository, new ItemID(RepositoryItemType.WVAttribute, databaseID), CancellationToken.None);
            }
            return attribute;
        }

        #endregion

        #endregion Core Methods
    }
}
