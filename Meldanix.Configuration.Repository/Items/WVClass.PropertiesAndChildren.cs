/*
 * Exposes a WorkView class's screen and caching settings together with the child items,
 * cross-references and components tied to it. Screen toggles are stored on the `_defaultScreen`
 * object, while institution and cache settings are stored in the class's own data object. Each
 * setter goes through `SetDataObjectProperty` or `SetDataObjectFlagsProperty`, tagged with the
 * matching `BindingEventArgs` name. Child collections come from the repository's relationship
 * manager under a per-kind relationship key. Other lookups load every item of a kind from the
 * repository and filter in memory. Synchronous properties block on their async twins with
 * `CancellationToken.None` and query again on every read.
 */
using Schema = FenteLor;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Utility;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.WorkView.Components;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Localization;
using Meldanix.Logging.Legacy;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items
{
    public partial class WVClass : RepositoryItem<Schema.rmclass>, IUserGroupAccessWithRights<AccessRight>, IUserGroupAccessWithRights, IWVApplicationScope, IScope, ISupportWorkViewEvents
    {
        #region Properties

        #region Native

        /// <summary>
        /// The getter reports false while no default screen is loaded. The setter delegate
        /// dereferences `_defaultScreen` with no null check, so it relies on a default screen
        /// existing whenever `SetDataObjectProperty` invokes it. The next four screen toggles
        /// follow this same pattern.
        /// </summary>
        public bool ShowNotificationOptions
        {
            get => _defaultScreen?.ShowNotificationOptions ?? false;
            set => SetDataObjectProperty(
                getValue: ShowNotificationOptions,
                propertyDataSetter: v => _defaultScreen!.ShowNotificationOptions = v,
                nameOfProperty: BindingEventArgs.ShowNotificationOptions,
                value: value);
        }

        public bool ShowDocumentsButton
        {
            get => _defaultScreen?.ShowDocumentsButton ?? false;
            set => SetDataObjectProperty(
                getValue: ShowDocumentsButton,
                propertyDataSetter: v => _defaultScreen!.ShowDocumentsButton = v,
                nameOfProperty: BindingEventArgs.ShowDocumentsButton,
                value: value);
        }

        public bool ShowFormsButton
        {
            get => _defaultScreen?.ShowFormsButton ?? false;
            set => SetDataObjectProperty(
                getValue: ShowFormsButton,
                propertyDataSetter: v => _defaultScreen!.ShowFormsButton = v,
                nameOfProperty: BindingEventArgs.ShowFormsButton,
                value: value);
        }

        public bool ShowComposeButton
        {
            get => _defaultScreen?.ShowComposeButton ?? false;
            set => SetDataObjectProperty(
                getValue: ShowComposeButton,
                propertyDataSetter: v => _defaultScreen!.ShowComposeButton = v,
                nameOfProperty: BindingEventArgs.ShowComposeButton,
                value: value);
        }

        public bool ShowDiscussionOptions
        {
            get => _defaultScreen?.ShowDiscussionOptions ?? false;
            set => SetDataObjectProperty(
                getValue: ShowDiscussionOptions,
                propertyDataSetter: v => _defaultScreen!.ShowDiscussionOptions = v,
                nameOfProperty: BindingEventArgs.ShowDiscussionOptions,
                value: value);
        }

        /// <summary>
        /// The stored flag is honoured only when the repository's `InstitutionLevel` is `ZeroL`; at
        /// any other level the getter returns false. The setter writes the flag at every level, so
        /// a value set while the level differs stays in `flags` but still reads back as false.
        /// </summary>
        public bool SupportsInstitutions
        {
            get { return this.Repository.InstitutionLevel == InstitutionLevel.ZeroL ? FlagUtility.IsFlagSet(dataObject.flags, ClassFlags.InstitutionsIsActive) : false; }
            set { this.SetDataObjectFlagsProperty(dataObject.flags, ClassFlags.InstitutionsIsActive, value, v => dataObject.flags = v, BindingEventArgs.SupportsInstitutions); }
        }

        public bool EnableShortTermCache
        {
            get => FlagUtility.IsFlagSet(dataObject.flags, ClassFlags.ShortTermCaching);
            // The flag is written first, and then the duration goes through its own setter, so it
            // raises a separate change notification. For example, enabling with a duration of 30
            // raises the duration to 100, while a duration of 250 is left alone. Disabling never
            // changes the duration.
            set
            {
                SetDataObjectFlagsProperty(dataObject.flags, ClassFlags.ShortTermCaching, value, v => dataObject.flags = v, BindingEventArgs.EnableShortTermCache);

                if (value && ShortTermCacheDuration < 100L)
                {
                    ShortTermCacheDuration = 100L;
                }
            }
        }

        /// <summary>
        /// This setter does no range check of its own. The 100 floor is applied only when
        /// `EnableShortTermCache` is switched on.
        /// </summary>
        public long ShortTermCacheDuration
        {
            get => dataObject.cacheduration;
            set => SetDataObjectProperty(dataObject.cacheduration, value, v => dataObject.cacheduration = v, BindingEventArgs.ShortTermCacheDuration);
        }

        #endregion

        /// <summary>
        /// Blocks the calling thread until the async query finishes. The wrapper cannot be
        /// cancelled.
        /// </summary>
        public IEnumerable<WVFilter> Filters => AsyncUtils.RunSynchronously(() => GetFiltersAsync(CancellationToken.None));

        public Task<IEnumerable<WVFilter>> GetFiltersAsync(CancellationToken cancellation)
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<WVFilter>(this,
                RelationshipKeys.WorkView.Class.Filter, cancellation);
        }

        public IEnumerable<WVConstraintSet> ConstraintSets => AsyncUtils.RunSynchronously(() => GetConstraintSetsAsync(CancellationToken.None));

        public Task<IEnumerable<WVConstraintSet>> GetConstraintSetsAsync(CancellationToken cancellation)
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<WVConstraintSet>(this,
                RelationshipKeys.WorkView.Class.ConstraintSet, cancellation);
        }

        /// <summary>
        /// Has no synchronous wrapper here, unlike the neighbouring child lists.
        /// </summary>
        public Task<IEnumerable<WVObjectHeadFoot>> GetObjectHeadFootsAsync(CancellationToken cancellation)
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<WVObjectHeadFoot>(this,
                RelationshipKeys.WorkView.Class.ObjectHeadFoot, cancellation);
        }

        public IEnumerable<WVClassAggregate> Aggregates => AsyncUtils.RunSynchronously(() => GetAggregatesAsync(CancellationToken.None));

        public Task<IEnumerable<WVClassAggregate>> GetAggregatesAsync(CancellationToken cancellation)
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<WVClassAggregate>(this,
                RelationshipKeys.WorkView.Class.ClassAggregate, cancellation);
        }

        public IEnumerable<WVAttribute> Attributes => AsyncUtils.RunSynchronously(() => GetAttributesAsync(CancellationToken.None));

        /// <summary>
        /// Walks the extension chain recursively, placing inherited attributes ahead of native
        /// ones. For example, if C extends B and B extends A, C's list is A's attributes, then B's,
        /// then C's own. A class that extends nothing yields only its native attributes.
        /// </summary>
        public async Task<IEnumerable<WVAttribute>> GetAttributesAsync(CancellationToken cancellation)
        {
            var extendedClass = await GetExtendedClassAsync(cancellation);
            var inheritedAttributes = extendedClass == null
                ? Enumerable.Empty<WVAttribute>()
                : await extendedClass.GetAttributesAsync(cancellation);
            var nativeAttributes = await GetNativeAttributesAsync(cancellation);
            return inheritedAttributes.Concat(nativeAttributes);
        }

        public IEnumerable<WVAttribute> NativeAttributes => AsyncUtils.RunSynchronously(() => GetNativeAttributesAsync(CancellationToken.None));

        /// <summary>
        /// Returns only the attributes attached directly to this class under the Attribute
        /// relationship key, with none inherited from the extended class.
        /// </summary>
        public Task<IEnumerable<WVAttribute>> GetNativeAttributesAsync(CancellationToken cancellation)
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<WVAttribute>(this,
                RelationshipKeys.WorkView.Class.Attribute, cancellation);
        }

        /// <summary>
        /// Uses the synchronous `GetChildren` call and keeps only the first child, or null when
        /// none is related.
        /// </summary>
        public WVWSDLInfo WSDLInfo
        {
            get { return this.Repository.RelationshipManager.GetChildren<WVWSDLInfo>(this, RelationshipKeys.WorkView.Class.WsdlInfo).FirstOrDefault(); }
        }

        public WVLOBInfo LOBInfo
        {
            get { return this.Repository.RelationshipManager.GetChildren<WVLOBInfo>(this, RelationshipKeys.WorkView.Class.LobInfo).FirstOrDefault(); }
        }

        /// <summary>
        /// Checks inherited attributes as well as native ones, because it reads `Attributes` rather
        /// than `NativeAttributes`.
        /// </summary>
        public bool IsUniqueIndexed
        {
            get { return Attributes.Where(x => x.IndexType == AttributeIndexType.Unique).Any(); }
        }

        public bool HasCompositeKey => CompositeComponents.Any();

        public IEnumerable<WVAttribute> CompositeComponents => AsyncUtils.RunSynchronously(() => GetCompositeComponentsAsync(CancellationToken.None));

        /// <summary>
        /// Unlike `IsUniqueIndexed`, this considers only native attributes and skips null entries.
        /// A class whose composite attributes are all inherited reports no composite key.
        /// </summary>
        public async Task<IEnumerable<WVAttribute>> GetCompositeComponentsAsync(CancellationToken cancellation)
        {
            return (await GetNativeAttributesAsync(cancellation)).Where(o => (o != null) && (o.IndexType == AttributeIndexType.Composite));
        }

        public IEnumerable<WVResource> Resources => AsyncUtils.RunSynchronously(() => GetResourcesAsync(CancellationToken.None));

        public Task<IEnumerable<WVResource>> GetResourcesAsync(CancellationToken cancellation)
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<WVResource>(this,
                RelationshipKeys.WorkView.Class.Resources, cancellation);
        }

        /// <summary>
        /// Scans every class in each application this class belongs to. It matches cross-reference
        /// attributes whose related class is in the set from `GetClassesToRoot`, so references to
        /// that set count too.
        /// </summary>
        public IEnumerable<WVClass> RelatedFromClasses
        {
            get
            {
                // A `HashSet` so that a class reached through more than one application is
                // returned once.
                var relatedClasses = new HashSet<WVClass>();
                var rootClasses = GetClassesToRoot();
                foreach (WVApplication app in Applications)
                {
                    foreach (WVClass cls in app.Classes)
                    {
                        var foundAttributes = cls.Attributes.Where(attrib =>
                            attrib.DataType == AttributeType.CrossRef
                            && rootClasses.Contains(attrib.RelatedClass));

                        foreach (WVAttribute attrib in foundAttributes)
                        {
                            // usually extended class regardless of which class holds the related class attribute
                            if (attrib.RelatedClass != null)
                            {
                                // Adds the attribute's owning class, which can differ from the
                                // scanned class `cls`. The `break` stops after the first match, so
                                // each scanned class contributes at most one entry.
                                relatedClasses.Add(attrib.Class);
                                break;
                            }
                        }
                    }
                }

                return relatedClasses;
            }
        }

        /// <summary>
        /// Loads every WorkView class in the repository, across all applications, and compares by
        /// `DatabaseID`. Only direct dependents are found: a class that extends a subclass of this
        /// one is not included unless it also references this class.
        /// </summary>
        public async Task<IEnumerable<WVClass>> GetDirectDependentClassesCrossAppAsync()
        {
            var resultList = new HashSet<WVClass>();

            // This call passes no cancellation token, and none of the awaits below can be
            // cancelled.
            var allWvClasses = await Repository.GetAllItemsAsync<WVClass>(RepositoryItemType.WVClass);

            foreach (WVClass cls in allWvClasses)
            {
                //identify classes that extend the current WV class
                if (cls.ExtendsClassID != null && cls.ExtendsClassID.DatabaseID == DatabaseID)
                {
                    resultList.Add(cls);
                    continue;                       //we don't want to look for referencing attributes for this class anymore; it contains all of them
                }

                //identify classes that contain attributes that reference the given class
                foreach (WVAttribute attrib in await cls.GetAttributesAsync(CancellationToken.None))
                {
                    if (attrib.DataType == AttributeType.CrossRef)
                    {
                        // The related class is resolved only for cross-reference attributes, and
                        // one attribute at a time.
                        var relClass = await attrib.GetRelatedClassAsync(CancellationToken.None);
                        if (relClass != null && relClass.DatabaseID == DatabaseID)
                        {
                            resultList.Add(cls);           //lots of attributes may point at the given class - the set keeps the class only once
                        }
                    }

                }
            }

            return resultList;
        }

        /// <summary>
        /// Uses the same scan as `RelatedFromClasses` but keeps every matching attribute rather
        /// than one owning class per scanned class. The `HashSet` drops an attribute that is
        /// reached again through another class or application.
        /// </summary>
        public IEnumerable<WVAttribute> RelatedFromAttributes
        {
            get
            {
                var relatedAttributes = new HashSet<WVAttribute>();
                var rootClasses = GetClassesToRoot();
                foreach (WVApplication app in Applications)
                {
                    foreach (WVClass cls in app.Classes)
                    {
                        var foundAttributes = cls.Attributes.Where(attrib =>
                            attrib.DataType == AttributeType.CrossRef
                            && rootClasses.Contains(attrib.RelatedClass));

                        foreach (WVAttribute attrib in foundAttributes)
                        {
                            relatedAttributes.Add(attrib);
                        }
                    }
                }
                return relatedAttributes;
            }
        }

        public async Task<IEnumerable<WVViewComponent>> GetDefaultScreenViewsAsync(CancellationToken cancellation = default(CancellationToken))
        {
            // The `&&` short-circuit keeps the casts behind the `ComponentType` check. It assumes
            // every View-typed component is a `WVViewComponent`, or the cast throws
            // `InvalidCastException`. `IsDeleting` components are excluded, as they are in the two
            // queries below.
            bool filter(WVComponentBase o) => (o.IsDeleting == false) && (o.ComponentType == ComponentType.View) &&
                                              ((WVViewComponent)o).DataSourceID == ID &&
                                              ((WVViewComponent)o).IsOnDefaultScreen;
            // Filters the repository's full component set in memory.
            var resultsList = await Repository.GetAllItemsAsync<WVComponentBase>(RepositoryItemType.Component,filter);
            // `Cast` works only because the filter has already restricted the results to View
            // components.
            return resultsList.Cast<WVViewComponent>();
        }

        public async Task<IEnumerable<WVScreenComponent>> GetScreensAsync(CancellationToken cancellation = default(CancellationToken))
        {
            // Selects non-deleting Screen components whose data source is this class, whether or
            // not they are the default screen.
            bool filter(WVComponentBase o) => (o.IsDeleting == false) && (o.ComponentType == ComponentType.Screen) &&
                                              ((WVScreenComponent)o).DataSourceID == ID;
            var resultsList = await Repository.GetAllItemsAsync<WVComponentBase>(RepositoryItemType.Component, filter);
            return resultsList.Cast<WVScreenComponent>();
        }

        public async Task<IEnumerable<WVTemplateComponent>> GetTemplatesForClassAsync(CancellationToken cancellation = default(CancellationToken))
        {
            // Covers only templates bound directly to this class. Base-class templates are
            // gathered by `GetTemplatesForClassAndBaseClassesAsync`.
            bool filter(WVComponentBase o) => (o.IsDeleting == false) && (o.ComponentType == ComponentType.Template) &&
                                              ((WVTemplateComponent)o).DataSourceID == ID;
            var resultsList = await Repository.GetAllItemsAsync<WVComponentBase>(RepositoryItemType.Component, filter);
            return resultsList.Cast<WVTemplateComponent>();
        }

        /// <summary>
        /// Lists this class's templates first, followed by each base class's templates in the order
        /// `GetBaseClassesAsync` returns them. A `List` is used, so nothing is deduplicated.
        /// </summary>
        public async Task<IEnumerable<WVTemplateComponent>> GetTemplatesForClassAndBaseClassesAsync(CancellationToken cancellation = default(CancellationToken))
        {
            var allTemplates = new List<WVTemplateComponent>();

            allTemplates.AddRange(await GetTemplatesForClassAsync());

            var baseClasses = await GetBaseClassesAsync();
            foreach (var baseClass in baseClasses)
            {
                allTemplates.AddRange(await baseClass.GetTemplatesForClassAsync());
            }

            return allTemplates;
        }

        public IEnumerable<WVNotification> Notifications => AsyncUtils.RunSynchronously(() => GetNotificationsAsync(CancellationToken.None));

        /// <summary>
        /// Loads every notification in the repository and keeps those whose `ClassID` equals this
        /// class's ID.
        /// </summary>
        public async Task<IEnumerable<WVNotification>> GetNotificationsAsync(CancellationToken cancellation)
        {
            return (await WVNotification.GetNotificationsAsync(Repository, cancellation))
              .Where(x => x.ClassID == ID);
        }

        public IEnumerable<WVAttributeKeyTypeMap> KeyTypeMaps => AsyncUtils.RunSynchronously(() => GetKeyTypeMapsAsync(CancellationToken.None));

        /// <summary>
        /// Loads all key type maps and resolves the class of each map in turn. Maps whose class is
        /// missing or has a different ID are skipped, so the cost grows with the repository-wide
        /// map count.
        /// </summary>
        public async Task<IEnumerable<WVAttributeKeyTypeMap>> GetKeyTypeMapsAsync(CancellationToken cancellation)
        {
            var attributeKeyMapList = new RepositoryItemList<WVAttributeKeyTypeMap>();

            var keyTypeMaps = await WVAttributeKeyTypeMap.GetKeyTypeMapsAsync(Repository, cancellation);
            foreach (var keyMap in keyTypeMaps)
            {
                var wvKeyTypeCls = await keyMap.GetClassAsync(cancellation);
                if ((wvKeyTypeCls != null) && (wvKeyTypeCls.ID == this.ID))
                {
                    attributeKeyMapList.Add(keyMap);
                }
            }
            return attributeKeyMapList;
        }

        public IEnumerable<UserGroup> UserGroupsAllowedToDirectlyCreate => AsyncUtils.RunSynchronously(() => GetUserGroupsAllowedToDirectlyCreateAsync());

        /// <summary>
        /// Has no cancellation parameter and always queries with `CancellationToken.None`.
        /// </summary>
        public Task<IEnumerable<UserGroup>> GetUserGroupsAllowedToDirectlyCreateAsync()
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this,
                RelationshipKeys.WorkView.Class.UserGroupsAllowedToDirectlyCreate, CancellationToken.None);
        }

        public IEnumerable<WVAction> Actions => AsyncUtils.RunSynchronously(() => GetActionsAsync(CancellationToken.None));

        public Task<IEnumerable<WVAction>> GetActionsAsync(CancellationToken cancellation)
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<WVAction>(this,
                RelationshipKeys.WorkView.Class.Action, cancellation);
        }

        public IEnumerable<WVDocTypeAssociation> DocTypeAssociations => AsyncUtils.RunSynchronously(() => GetDocTypeAssociationsAsync(CancellationToken.None));

        /// <summary>
        /// Keeps only `ClassOne` associations whose class compares equal to this instance under
        /// `==`. The associations are loaded repository-wide and resolved one by one.
        /// </summary>
        public async Task<IEnumerable<WVDocTypeAssociation>> GetDocTypeAssociationsAsync(CancellationToken cancellation)
        {
            var dtaList = new List<WVDocTypeAssociation>();

            var DTAs = await WVDocTypeAssociation.GetDTAsAsync(Repository, cancellation);
            foreach (var dta in DTAs)
            {
                if (dta.Type == AssociationType.ClassOne)
                {

                    var wvClass = await dta.GetClassAsync(cancellation);
                    if (wvClass == this)
                    {
                        dtaList.Add(dta);
                    }
                }
            }

            // Sorts by `Sequence` in ascending order, so sequences 3, 1, 2 come out as 1, 2, 3.
            // The query is deferred and sorts each time it is enumerated. Because the ordering is
            // stable, entries with equal sequences keep their load order.
            return (from WVDocTypeAssociation o in dtaList orderby o.Sequence select o);
        }

        public IEnumerable<WVDocTypeAssociation> FormDocTypeAssociations => AsyncUtils.RunSynchronously(() => GetFormDocTypeAssociationsAsync(CancellationToken.None));

        /// <summary>
        /// Uses the same scan as `GetDocTypeAssociationsAsync`, but for Compose and Edit
        /// associations, sorted by `Sequence`.
        /// </summary>
        public async Task<IEnumerable<WVDocTypeAssociation>> GetFormDocTypeAssociationsAsync(CancellationToken cancellation)
        {
            var dtaList = new List<WVDocTypeAssociation>();
            var DTAs = await WVDocTypeAssociation.GetDTAsAsync(Repository, cancellation);

            foreach (var dta in DTAs)
            {
                if (dta.Type == AssociationType.Compose || dta.Type == AssociationType.Edit)
                {
                    var wvClass = await dta.GetClassAsync(cancellation);
                    if (wvClass == this)
                    {
                        dtaList.Add(dta);
                    }
                }
            }

            return (from WVDocTypeAssociation o in dtaList orderby o.Sequence select o);
        }

        public IEnumerable<WVClassFolderAssociation> ClassFolderTypes => AsyncUtils.RunSynchronously(() => GetClassFolderTypesAsync(CancellationToken.None));

        public Task<IEnumerable<WVClassFolderAssociation>> GetClassFolderTypesAsync(CancellationToken cancellation)
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<WVClassFolderAssociation>(this,
                RelationshipKeys.WorkView.Class.ClassFolderAssociation, cancellation);
        }

        public IEnumerable<WVDocFolder> DocFolders => AsyncUtils.RunSynchronously(() => GetDocFoldersAsync(CancellationToken.None));

        public Task<IEnumerable<WVDocFolder>> GetDocFoldersAsync(CancellationToken cancellation)
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<WVDocFolder>(this,
                RelationshipKeys.WorkView.Class.DocFolder, cancellation);
        }

        public IEnumerable<DocumentType> UploadDocumentTypes => AsyncUtils.RunSynchronously(() => GetUploadDocumentTypesAsync(CancellationToken.None));

        public Task<IEnumerable<DocumentType>> GetUploadDocumentTypesAsync(CancellationToken cancellation)
        {
            return this.Repository.RelationshipManager.GetChildrenAsync<DocumentType>(this,
                RelationshipKeys.WorkView.Class.DocumentType_Upload, cancellation);
        }

        /// <summary>
        /// Recomputed on every read by passing this instance to `getSupportsInstitutionIsVisible`.
        /// </summary>
        public bool SupportsInstitutionIsVisible => getSupportsInstitutionIsVisible(this);

        /// <summary>
        /// Computed once and cached in `_isExtensionForAnExternalClass`. Nothing here resets the
        /// cache, so later changes to the external classes are not reflected.
        /// </summary>
        public bool IsExtensionForAnExternalClass
        {
            get
            {
                if (!_isExtensionForAnExternalClass.HasValue)
                {
                    _isExtensionForAnExternalClass = false; // by default

                    // Loads all classes in the repository and keeps only the external ones.
                    var externalClasses =
                        AsyncUtils.RunSynchronously(() => GetClassesAsync(Repository, CancellationToken.None))
                            .Where(x => x.IsExternalClass);

                    foreach (var extCls in externalClasses)
                    {
                        // The result becomes true as soon as any external class names this class's
                        // `DatabaseID` as its `ExtendedExternalClassID`.
                        if (extCls.ExtendedExternalClassID != ID.DatabaseID) continue;
                        _isExtensionForAnExternalClass = true;
                        break;
                    }
                }

                return _isExtensionForAnExternalClass.Value;
            }
        }

        /// <summary>
        /// True when the class is either a WCF external or a LOB broker external class.
        /// </summary>
        public bool IsAllowInMemoryFilteringVisible => IsWCFExternal || IsLOBBrokerExternal;

        #endregion
    }
}
