using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.WorkView.Components;
using FenteLor;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    public partial class WVClass : RepositoryItem<rmclass>, IUserGroupAccessWithRights<AccessRight>, IWVApplicationScope, ISupportWorkViewEvents, IWVClass, IScriptEventSource
    {
        /// <summary>
        /// Registers the events types for use in the WorkView class.
        /// </summary>
        private static class EventTypes
        {
            /// <summary>
            /// Registers a new event type that represents a WV action was attached or detached.
            /// </summary>
            public static readonly int ActionAttachedOrDetached = RegisterRepositoryItemEvent();
            /// <summary>
            /// Registers a new event type that represents an action sequence change.
            /// </summary>
            public static readonly int ActionSequenceChanged = RegisterRepositoryItemEvent();
            /// <summary>
            /// Registers a new event that represents an view attached or detached.
            /// </summary>
            public static readonly int ViewAttachedOrDetached = RegisterRepositoryItemEvent();
            /// <summary>
            /// Registers a new event type that represents a view sequence change.
            /// </summary>
            public static readonly int ViewSequenceChanged = RegisterRepositoryItemEvent();
            /// <summary>
            /// Registers a new event type that represents a screen attached or detached.
            /// </summary>
            public static readonly int ScreenAttachedOrDetached = RegisterRepositoryItemEvent();
        }
        /// <summary>
        /// Provides event arguments for a binding change occurring in a Definition.
        /// </summary>
        public partial class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary> <see cref="ClassDisplayName"/></summary>
            public static readonly PropertyChangedEventArgs ClassDisplayName = PropertyHelper.CreateEventArg<WVClass, string>(o => o.ClassDisplayName);
            /// <summary> <see cref="ClassTitle"/></summary>
            public static readonly PropertyChangedEventArgs ClassTitle = PropertyHelper.CreateEventArg<WVClass, string>(o => o.ClassTitle);
            /// <summary> <see cref="ScreenTitle"/></summary>
            public static readonly PropertyChangedEventArgs ScreenTitle = PropertyHelper.CreateEventArg<WVClass, string>(o => o.ScreenTitle);
            /// <summary> <see cref="DirectCreationType"/></summary>
            public static readonly PropertyChangedEventArgs DirectCreationType = PropertyHelper.CreateEventArg<WVClass, ClassDirectCreationType>(o => o.DirectCreationType);
            /// <summary> <see cref="TrackChanges"/></summary>
            public static readonly PropertyChangedEventArgs TrackChanges = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.TrackChanges);
            /// <summary> <see cref="TrackMemoChanges"/></summary>
            public static readonly PropertyChangedEventArgs TrackMemoChanges = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.TrackMemoChanges);
            /// <summary> <see cref="ShowSystemTasks"/></summary>
            public static readonly PropertyChangedEventArgs ShowSystemTasks = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.ShowSystemTasks);
            /// <summary> <see cref="ShowClientScripts"/></summary>
            public static readonly PropertyChangedEventArgs ShowClientScripts = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.ShowClientScripts);
            /// <summary> <see cref="InheritsEFormAssociations"/></summary>
            public static readonly PropertyChangedEventArgs InheritsEFormAssociations = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.InheritsEFormAssociations);
            /// <summary> <see cref="InheritsFolderAssociations"/></summary>
            public static readonly PropertyChangedEventArgs InheritsFolderAssociations = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.InheritsFolderAssociations);
            /// <summary> <see cref="ODBCSourceName"/></summary>
            public static readonly PropertyChangedEventArgs ODBCSourceName = PropertyHelper.CreateEventArg<WVClass, string>(o => o.ODBCSourceName);
            /// <summary> <see cref="ODBCUserName"/></summary>
            public static readonly PropertyChangedEventArgs ODBCUserName = PropertyHelper.CreateEventArg<WVClass, string>(o => o.ODBCUserName);
            /// <summary> <see cref="ExtTableName"/></summary>
            public static readonly PropertyChangedEventArgs ExtTableName = PropertyHelper.CreateEventArg<WVClass, string>(o => o.ExtTableName);
            /// <summary> <see cref="LinkedServerName"/></summary>
            public static readonly PropertyChangedEventArgs LinkedServerName = PropertyHelper.CreateEventArg<WVClass, string>(o => o.LinkedServerName);
            /// <summary> <see cref="LinkedServerDBName"/></summary>
            public static readonly PropertyChangedEventArgs LinkedServerDBName = PropertyHelper.CreateEventArg<WVClass, string>(o => o.LinkedServerDBName);
            /// <summary> <see cref="TruncateTimestamp"/></summary>
            public static readonly PropertyChangedEventArgs TruncateTimestamp = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.TruncateTimestamp);
            /// <summary> <see cref="IsAbstractBase"/></summary>
            public static readonly PropertyChangedEventArgs IsAbstractBase = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.IsAbstractBase);
            /// <summary> <see cref="IsExtendableOnCreate"/></summary>
            public static readonly PropertyChangedEventArgs IsExtendableOnCreate = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.IsExtendableOnCreate);
            /// <summary> <see cref="IsValidBaseClassCreateExtension"/></summary>
            public static readonly PropertyChangedEventArgs IsValidBaseClassCreateExtension = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.IsValidBaseClassCreateExtension);
            /// <summary> <see cref="IsValidSiblingTransformTarget"/></summary>
            public static readonly PropertyChangedEventArgs IsValidSiblingTransformTarget = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.IsValidSiblingTransformTarget);
            /// <summary> <see cref="AddToWorkflowOnTransform"/></summary>
            public static readonly PropertyChangedEventArgs AddToWorkflowOnTransform = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.AddToWorkflowOnTransform);
            /// <summary> <see cref="HideCreationHeader"/></summary>
            public static readonly PropertyChangedEventArgs HideCreationHeader = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.HideCreationHeader);
            /// <summary> <see cref="UseRealNameInCreationHeader"/></summary>
            public static readonly PropertyChangedEventArgs UseRealNameInCreationHeader = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.UseRealNameInCreationHeader);
            /// <summary> <see cref="DisableDocumentUpload"/></summary>
            public static readonly PropertyChangedEventArgs DisableDocumentUpload = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.DisableDocumentUpload);
            /// <summary> <see cref="DisplayStaticDocCountOnDocTab"/></summary>
            public static readonly PropertyChangedEventArgs DisplayStaticDocCountOnDocTab = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.DisplayStaticDocCountOnDocTab);
            /// <summary> <see cref="EnableSendEmailWithURL"/></summary>
            public static readonly PropertyChangedEventArgs EnableSendEmailWithURL = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.EnableSendEmailWithURL);
            /// <summary> <see cref="EnableCopyObjectURL"/></summary>
            public static readonly PropertyChangedEventArgs EnableCopyObjectURL = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.EnableCopyObjectURL);
            /// <summary> <see cref="UploadDocumentTypes"/></summary>
            public static readonly PropertyChangedEventArgs UploadDocumentTypes = PropertyHelper.CreateEventArg<WVClass, IEnumerable<DocumentType>>(o => o.UploadDocumentTypes);
            /// <summary> <see cref="DocFolders"/></summary>
            public static readonly PropertyChangedEventArgs DocFolders = PropertyHelper.CreateEventArg<WVClass, IEnumerable<WVDocFolder>>(o => o.DocFolders);
            /// <summary> <see cref="Filters"/></summary>
            public static readonly PropertyChangedEventArgs Filters = PropertyHelper.CreateEventArg<WVClass, IEnumerable<WVFilter>>(o => o.Filters);
            /// <summary> <see cref="RestrictObjectCopy"/></summary>
            public static readonly PropertyChangedEventArgs RestrictObjectCopy = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.RestrictObjectCopy);
            /// <summary> <see cref="ContainsUnicodeDataForExternalClass"/></summary>
            public static readonly PropertyChangedEventArgs ContainsUnicodeDataForExternalClass = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.ContainsUnicodeDataForExternalClass);
            /// <summary> <see cref="DefaultAttributeKeyTypeMapID"/></summary>
            public static readonly PropertyChangedEventArgs DefaultAttributeKeyTypeMapID = PropertyHelper.CreateEventArg<WVClass, ItemID>(o => o.DefaultAttributeKeyTypeMapID);
            /// <summary> <see cref="Attributes"/></summary>
            public static readonly PropertyChangedEventArgs Attributes = PropertyHelper.CreateEventArg<WVClass, IEnumerable<WVAttribute>>(o => o.Attributes);
            /// <summary> <see cref="Aggregates"/></summary>
            public static readonly PropertyChangedEventArgs Aggregates = PropertyHelper.CreateEventArg<WVClass, IEnumerable<WVClassAggregate>>(o => o.Aggregates);
            /// <summary> <see cref="AllowUpdateForExternalClass"/></summary>
            public static readonly PropertyChangedEventArgs AllowUpdateForExternalClass = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.AllowUpdateForExternalClass);
            /// <summary> <see cref="InheritsAggregates"/></summary>
            public static readonly PropertyChangedEventArgs InheritsAggregates = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.InheritsAggregates);
            /// <summary> <see cref="SupportsInstitutions"/></summary>
            public static readonly PropertyChangedEventArgs SupportsInstitutions = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.SupportsInstitutions);
            /// <summary> <see cref="AllowInMemoryFiltering"/></summary>
            public static readonly PropertyChangedEventArgs AllowInMemoryFiltering = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.AllowInMemoryFiltering);
            /// <summary> <see cref="ExtendedExternalClassID"/></summary>
            public static readonly PropertyChangedEventArgs ExtendedExternalClassID = PropertyHelper.CreateEventArg<WVClass, long>(o => o.ExtendedExternalClassID);
            /// <summary> <see cref="AutoExtendExternalOnOpen"/></summary>
            public static readonly PropertyChangedEventArgs AutoExtendExternalOnOpen = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.AutoExtendExternalOnOpen);
            /// <summary> <see cref="ForceCaseInsensitivity"/></summary>
            public static readonly PropertyChangedEventArgs ForceCaseInsensitivity = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.ForceCaseInsensitivity);
            /// <summary> <see cref="ConstraintSets"/></summary>
            public static readonly PropertyChangedEventArgs ConstraintSets = PropertyHelper.CreateEventArg<WVClass, IEnumerable<WVConstraintSet>>(o => o.ConstraintSets);
            /// <summary> <see cref="EnableShortTermCache"/></summary>
            public static readonly PropertyChangedEventArgs EnableShortTermCache = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.EnableShortTermCache);
            /// <summary> <see cref="ShortTermCacheDuration"/></summary>
            public static readonly PropertyChangedEventArgs ShortTermCacheDuration = PropertyHelper.CreateEventArg<WVClass, long>(o => o.ShortTermCacheDuration);
            /// <summary> <see cref="AllowGeneratePrint"/></summary>
            public static readonly PropertyChangedEventArgs AllowGeneratePrint = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.AllowGeneratePrint);
            /// <summary> <see cref="ShowNotificationOptions"/></summary>
            public static readonly PropertyChangedEventArgs ShowNotificationOptions = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.ShowNotificationOptions);
            /// <summary> <see cref="ShowDocumentsButton"/></summary>
            public static readonly PropertyChangedEventArgs ShowDocumentsButton = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.ShowDocumentsButton);
            /// <summary> <see cref="ShowFormsButton"/></summary>
            public static readonly PropertyChangedEventArgs ShowFormsButton = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.ShowFormsButton);
            /// <summary> <see cref="ShowComposeButton"/></summary>
            public static readonly PropertyChangedEventArgs ShowComposeButton = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.ShowComposeButton);
            /// <summary> <see cref="ShowDiscussionOptions"/></summary>
            public static readonly PropertyChangedEventArgs ShowDiscussionOptions = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.ShowDiscussionOptions);
            /// <summary> <see cref="ShowRibbon"/></summary>
            public static readonly PropertyChangedEventArgs ShowRibbon = PropertyHelper.CreateEventArg<WVClass, bool>(o => o.ShowRibbon);
            /// <summary> <see cref="Resources"/></summary>
            public static readonly PropertyChangedEventArgs Resources = PropertyHelper.CreateEventArg<WVClass, IEnumerable<WVResource>>(o => o.Resources);
        }
        /// <summary>
        /// Describes an attribute of the class, either the stock attribute or a configured one.
        /// </summary>
        public class AttributeInfo
        {
            /// <summary>
            /// Creates a new instance of the <see cref="AttributeInfo"/> class.
            /// </summary>
            /// <param name="isStockAttribute">Whether the attribute is the stock attribute.</param>
            /// <param name="id">The id of the attribute.</param>
            /// <param name="name">The name of the attribute.</param>
            /// <param name="attrib">The configured attribute; must be null for the stock attribute.</param>
            public AttributeInfo(bool isStockAttribute, long id, string name, WVAttribute attrib)
            {
                // The stock attribute and configured attributes are kept mutually exclusive: the
                // stock attribute must come with no WVAttribute, and any other attribute must come
                // with one. This lets callers tell the two kinds apart either by IsStockAttribute
                // or by whether Attribute is null.
                if (isStockAttribute)
                {
                    // Passing a WVAttribute together with isStockAttribute true is rejected,
                    // because Attribute is documented to be null for the stock attribute.
                    if (attrib != null)
                        throw new ArgumentException("attrib");
                }
                else if (attrib == null)
                {
                    // A configured attribute with no WVAttribute is rejected here, so code that
                    // reads Attribute on a non-stock entry can rely on it being non-null.
                    throw new ArgumentNullException("attrib");
                }

                // Values are assigned only after both checks pass, so an instance never exists in
                // an inconsistent state. The id and name are not validated and are stored exactly
                // as given.
                IsStockAttribute = isStockAttribute;
                ID = id;
                Name = name;
                Attribute = attrib;
            }

            /// <summary>
            /// Gets whether the attribute is the stock attribute.
            /// </summary>
            public bool IsStockAttribute { get; private set; }

            /// <summary>
            /// Gets the id of the attribute.
            /// </summary>
            public long ID { get; private set; }

            /// <summary>
            /// Gets the name of the attribute.
            /// </summary>
            public string Name { get; private set; }

            /// <summary>
            /// Gets the configured attribute, or null for the stock attribute.
            /// </summary>
            public WVAttribute Attribute { get; private set; }
        }
        /// <summary>
        /// Creates a new instance of the <see cref="WVClass"/> class.
        /// </summary>
        /// <param name="repository">The repository this instance is part of.</param>
        /// <param name="name">The configuration name of the class.</param>
        /// <param name="flags">The flags indicating the type of object this class represents.</param>
        /// <param name="fnPopulateElement">A method that will populate the repository item with additional data.</param>
        /// <param name="cancellation">A cancellation token.</param>
        /// <returns>The new class.</returns>
        public static async Task<WVClass> CreateAsync(
            Repository repository, string name, Meldanix.WorkView.ClassFlags flags, Action<RepositoryItemData> fnPopulateElement, CancellationToken cancellation)
        {
            var itemData = new RepositoryItemData();

            // The ID is allocated before the item exists, so every later step works on a class
            // whose identity is already fixed; if creation fails after this point, the allocated
            // ID is simply not used.
            var id = repository.AllocateNewID(RepositoryItemType.WVClass);
            // The data row starts as a plain, stand-alone class: it extends no other class
            // (extendsclassid 0) and direct creation is off (fallowdirectcreate 0). The two
            // tracking columns are stored as 1 or 0, copied from the repository-wide WorkView
            // defaults at creation time, so later changes to those defaults do not alter classes
            // that already exist.
            itemData.AddDataObject(new rmclass()
            {
                classid = id,
                classname = name,
                flags = (long)flags,
                extendsclassid = 0,
                fallowdirectcreate = 0,
                btrackchanges = (repository.WorkViewGlobals.DefaultTrackChanges ? 1 : 0),
                btrackmemochanges = (repository.WorkViewGlobals.DefaultTrackMemoChanges ? 1 : 0)
            }, "");
            // The callback runs after the defaults are written and before the item is built, so
            // anything it sets on the data overrides the values above. A null callback is allowed
            // and leaves the defaults as they are.
            if (fnPopulateElement != null)
                fnPopulateElement(itemData);

            // The repository item is built from the fully populated data, so the callback's
            // changes are part of the item from the start.
            var class_ = await RepositoryItemFactory.CreateAsync<WVClass>(repository, RepositoryItemType.WVClass, itemData, cancellation).ConfigureAwait(false);

            // OnCreated is called before the class is added to the repository, so any
            // creation-time setup is complete by the time other code can find the class there.
            class_.OnCreated();

            // The class must be registered in the repository before the default screen is built,
            // because the screen settings below are derived from this class instance and the
            // screen is created in the same repository.
            await repository.AddRepositoryItemAsync(class_).ConfigureAwait(false);

            // The default entry screen takes its name from the class name and has an empty title
            // and an empty Guid. It is built from the class's own creation settings, with the
            // three leading flags on and the last flag off.
            var defaults = await WVScreenComponent.ScreenCreationSettings.GetDefaultCreationSettingsAsync(class_.Name, string.Empty, class_, Guid.Empty, true, true, true, false).ConfigureAwait(false);
            // The screen gets a fresh Guid and is kept in _defaultScreen. It is created only after
            // the class is already in the repository, so a failure here leaves the class
            // registered but without a default screen.
            class_._defaultScreen = await WVScreenComponent.CreateAsync(repository, Guid.NewGuid(), defaults, cancellation).ConfigureAwait(false);

            return class_;
        }
    }
}
