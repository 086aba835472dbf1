using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Events.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Types;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    /// <summary>
    /// Class representing a WorkView View
    /// </summary>
    public class WVViewComponent : WVComponentBase, IUserGroupAccess
    {
        /// <summary> The top level component type </summary>
        public const ComponentType TopLevelComponentType = ComponentType.View;

        /// <summary>
        /// View User Group Attached Event
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;

        /// <summary>
        /// View User Group Dettached Event
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;

        /// <summary>
        /// Class to be used for creating a View Component
        /// </summary>
        public class ViewCreationSettings : IComponentCreator
        {
            /// <summary>
            /// Gets or sets the name for the View
            /// </summary>
            public string Name {
                get; set;
            }
            /// <summary>
            /// Gets or sets the value for Title
            /// </summary>
            public string Title {
                get; set;
            }
            /// <summary>
            /// Gets or sets the value for Help Text
            /// </summary>
            public string HelpText {
                get; set;
            }
            /// <summary>
            /// Gets or sets WorkView Class this will be attached too during creation
            /// </summary>
            public WVClass WVClass {
                get; set;
            }
            /// <summary>
            /// Gets or sets the template Guid
            /// </summary>
            public Guid TemplateGuid {
                get; set;
            }
            /// <summary>
            /// Gets or sets a value indicating whether View should be on the default screen or not
            /// </summary>
            public bool IsOnDefaultScreen {
                get; set;
            }
             
            /// <inheritdoc />
            internal ViewCreationSettings( string name, string title, string helpText, WVClass wvClass, Guid templateGuid, bool isOnDefaultScreen )
            {
                Name = name;
                Title = title;
                HelpText = helpText;
                WVClass = wvClass;
                TemplateGuid = templateGuid;
                IsOnDefaultScreen = isOnDefaultScreen;
            }

            /// <summary>
            /// Gets the default creation settings for View Component creation
            /// </summary>
            /// <param name="name">the name for the View</param>
            /// <param name="title">value for Title</param>
            /// <param name="helpText">value for Help Text</param>
            /// <param name="wvClass">WorkView Class this will be attached too during creation</param>
            /// <param name="templateGuid">the template Guid</param>
            /// <param name="isOnDefaultScreen">value indicating whether View should be on the default screen or not</param>
            public static Task<ViewCreationSettings> GetDefaultCreationSettingsAsync( string name, string title, string helpText, WVClass wvClass, Guid templateGuid, bool isOnDefaultScreen)
            {
                return Task.FromResult( new ViewCreationSettings( name, title, helpText, wvClass, templateGuid, isOnDefaultScreen ) );
            }

            /// <summary>
            /// Create View Component
            /// </summary>
            /// <param name="repository">the repository to create the component in</param>
            /// <param name="componentGuid">Specifies the GUID for this component</param>
            /// <param name="cancellation">support cancelling an asynchronous operation</param>
            public Task<WVViewComponent> CreateViewComponentAsync( Repository repository, Guid componentGuid, CancellationToken cancellation = default(CancellationToken))
            {
                return WVViewComponent.CreateAsync( repository, componentGuid, this, cancellation);
            }

            async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(
                Repository repository,
                WVComponentBase parentComponent,
                ItemID primaryComponentID,
                Guid componentGuid,
                CancellationToken cancellation )
            {
                return await CreateViewComponentAsync( repository, componentGuid, cancellation ).ConfigureAwait( false );
            }

            /// <summary>
            /// The top level component
            /// </summary>
            public static readonly ComponentType TopLevelComponent = ComponentType.View;
        }

        /// <summary>
        /// Binding event arguments that are used for Bindings
        /// </summary>
        public class BindingEventArgs : WVComponentBase.BindingEventArgs
        {
            /// <summary>
            /// Event arguments for RMViewID
            /// </summary>
            public static readonly PropertyChangedEventArgs RMViewID = PropertyHelper.CreateEventArg<WVViewComponent, ItemID>( o => o.RMViewID );
            /// <summary>
            /// Event arguments for ObjectType
            /// </summary>
            public static readonly PropertyChangedEventArgs ObjectType = PropertyHelper.CreateEventArg<WVViewComponent, ComponentDataSourceType>( o => o.ObjectType );
            /// <summary>
            /// Event arguments for DataSourceType
            /// </summary>
            public static readonly PropertyChangedEventArgs DataSourceType = PropertyHelper.CreateEventArg<WVViewComponent, ComponentDataSourceType>( o => o.DataSourceType );
            /// <summary>
            /// Event arguments for DataSourceID
            /// </summary>
            public static readonly PropertyChangedEventArgs DataSourceID = PropertyHelper.CreateEventArg<WVViewComponent, ItemID>( o => o.DataSourceID );
            /// <summary>
            /// Event arguments for EditorVersion
            /// </summary>
            public static readonly PropertyChangedEventArgs EditorVersion = PropertyHelper.CreateEventArg<WVViewComponent, long>( o => o.EditorVersion );
            /// <summary>
            /// Event arguments for IsOnDefaultScreen
            /// </summary>
            public static readonly PropertyChangedEventArgs IsOnDefaultScreen = PropertyHelper.CreateEventArg<WVViewComponent, bool>( o => o.IsOnDefaultScreen );
            /// <summary>
            /// Event arguments for Title
            /// </summary>
            public static readonly PropertyChangedEventArgs Title = PropertyHelper.CreateEventArg<WVViewComponent, string>( o => o.Title );
            /// <summary>
            /// Event arguments for TemplateGuid
            /// </summary>
            public static readonly PropertyChangedEventArgs TemplateGuid = PropertyHelper.CreateEventArg<WVViewComponent, Guid?>( o => o.TemplateGuid );
            /// <summary>
            /// Event arguments for SequenceNum
            /// </summary>
            public static readonly PropertyChangedEventArgs SequenceNum = PropertyHelper.CreateEventArg<WVViewComponent, long>( o => o.SequenceNum );

            /// <inheritdoc cref="BindingEventArgs" />
            public BindingEventArgs() { }
        }

        /// <summary>
        /// View Title
        /// </summary>
        public string Title
        {
            // The title is stored in the Label component property.
            get => GetComponentPropertyAsString( ComponentProperty.Label );
            // A change is detected with a culture-sensitive comparison, so strings the current
            // culture treats as equal do not raise a Title change.
            set => SetDataObjectProperty(
                Title,
                value,
                StringComparison.CurrentCulture,
                v => AddOrUpdateComponentProperty( ComponentProperty.Label, v ),
                BindingEventArgs.Title );
        }

        /// <summary>
        /// RM View ID
        /// </summary>
        public ItemID RMViewID
        {
            // The RM view ID is stored in DataSourceID, but its item type comes from ObjectType.
            // ObjectType must therefore be set before this is read meaningfully; CreateAsync sets
            // ObjectType first for this reason.
            get => GetComponentPropertyAsItemID( ComponentProperty.DataSourceID, ObjectType.ConvertToRepositoryItemType() );
            private set => SetDataObjectProperty(
                RMViewID.GetItemIDAsInt64PropertyValue(),
                value.GetItemIDAsInt64PropertyValue(),
                v => AddOrUpdateComponentProperty( ComponentProperty.DataSourceID, v ),
                BindingEventArgs.RMViewID );
        }
        /// <summary>
        /// View Type
        /// </summary>
        public ComponentDataSourceType ObjectType
        {
            // The enum is stored in the DataSourceType component property as a long.
            get => ( ComponentDataSourceType )GetComponentPropertyAsLong( ComponentProperty.DataSourceType );
            private set => SetDataObjectProperty(
                ( long )ObjectType,
                ( long )value,
                v => AddOrUpdateComponentProperty( ComponentProperty.DataSourceType, v ),
                BindingEventArgs.ObjectType );
        }
        /// <summary>
        /// View Template Guid
        /// </summary>
        public Guid? TemplateGuid
        {
            get
            {
                // In cases where the guid is invalid, return an Empty Guid
                Guid templateGuid;
                // A missing or unparsable stored value gives Guid.Empty rather than null, so this
                // getter never returns null despite the nullable type.
                if (!Guid.TryParse( GetComponentPropertyAsString( ComponentProperty.ViewTemplateID ), out templateGuid ))
                {
                    templateGuid = Guid.Empty;
                }

                return templateGuid;
            }
            // Because the getter never returns null, the old value compared here is always a Guid
            // string. A null value writes null to the store, which then reads back as Guid.Empty.
            private set => SetDataObjectProperty(
                TemplateGuid == null ? null : TemplateGuid.ToString(),
                value == null ? null : value.ToString(),
                StringComparison.InvariantCulture,
                v => AddOrUpdateComponentProperty( ComponentProperty.ViewTemplateID, v ),
                BindingEventArgs.TemplateGuid );
        }
        /// <summary>
        /// View Data Source Type
        /// </summary>
        public ComponentDataSourceType DataSourceType
        {
            // The data source kind is kept in PrimaryDataSource, while the separate ObjectType is
            // kept in the DataSourceType property; these names cross over.
            get => ( ComponentDataSourceType )GetComponentPropertyAsLong( ComponentProperty.PrimaryDataSource );
            private set => SetDataObjectProperty(
                ( long )DataSourceType,
                ( long )value,
                v => AddOrUpdateComponentProperty( ComponentProperty.PrimaryDataSource, v ),
                BindingEventArgs.DataSourceType );
        }
        /// <summary>
        /// View Data Source ID
        /// </summary>
        public ItemID DataSourceID
        {
            get
            {
                // The raw ID is read as a long and typed by DataSourceType, so DataSourceType must
                // be set before DataSourceID is useful.
                long id = GetComponentPropertyAsLong( ComponentProperty.PrimaryDataObjectID );
                return GetDataObjectPropertyAsItemID( DataSourceType.ConvertToRepositoryItemType(), id );
            }
            private set => SetDataObjectProperty(
                DataSourceID.GetItemIDAsInt64PropertyValue(),
                value.GetItemIDAsInt64PropertyValue(),
                v => AddOrUpdateComponentProperty( ComponentProperty.PrimaryDataObjectID, v ),
                BindingEventArgs.DataSourceID );
        }

        /// <summary>
        /// Editor Version
        /// </summary>
        public long EditorVersion
        {
            get => GetComponentPropertyAsLong( ComponentProperty.ViewEditorVersion );
            private set => SetDataObjectProperty(
                EditorVersion,
                value,
                v => AddOrUpdateComponentProperty( ComponentProperty.ViewEditorVersion, v ),
                BindingEventArgs.EditorVersion );
        }

        /// <summary>
        /// Is View part of Default screen
        /// </summary>
        public bool IsOnDefaultScreen
        {
            // This is a single behavior flag inside the component's behavior bits, not a separate
            // property.
            get => GetComponentBehaviorFlagValue( ComponentViewBehaviors.ViewOnDefaultScreen );
            private set => SetDataObjectProperty(
                IsOnDefaultScreen,
                value,
                v => AddOrUpdateComponentBehaviorFlagValue( ComponentViewBehaviors.ViewOnDefaultScreen, v ),
                BindingEventArgs.IsOnDefaultScreen );
        }
        /// <summary>
        /// Sequence Number
        /// </summary>
        public long SequenceNum
        {
            // The sequence is kept directly on the data object, not in component properties. After
            // renumbering it is 1-based.
            get => dataObject.seqnum;
            private set
            {
                // Setting the sequence raises a SequenceNum change only when the value differs.
                SetDataObjectProperty(
                    SequenceNum,
                    value,
                    v => dataObject.seqnum = v,
                    BindingEventArgs.SequenceNum );
            }
        }

        /// <inheritdoc cref="WVViewComponent" />
        public WVViewComponent( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData )
            : base( repository, itemType, itemData )
        {
        }

        /// <summary>
        /// Creates a new View Component with the specified creation settings.
        /// </summary>
        /// <param name="repository">the repository to create the component in</param>
        /// <param name="componentGuid">Specifies the GUID for this component</param>
        /// <param name="settings">the creation settings</param>
        /// <param name="cancellation">support cancelling an asynchronous operation</param>
        public static async Task<WVViewComponent> CreateAsync(Repository repository, Guid componentGuid, ViewCreationSettings settings,  CancellationToken cancellation = default(CancellationToken))
        {
            // Create Base Component
            WVViewComponent newComponent = await CreateBaseComponentAsync<WVViewComponent>(
                repository,
                null,
                null,
                ComponentType.View,
                settings.Name,
                componentGuid,
                cancellation: cancellation
            ).ConfigureAwait( false );

            // The order of these assignments matters. ObjectType comes before RMViewID, and
            // DataSourceType comes before DataSourceID, because each ID's item type is derived
            // from its type property. IsOnDefaultScreen and DataSourceID must be set before the
            // screen list is read below.
            newComponent.Title = settings.Title;
            newComponent.HelpText = settings.HelpText;
            // A fresh ViewComponentDataSource ID is taken from the repository for every view,
            // including copies, so RM view IDs are never shared.
            newComponent.ObjectType = ComponentDataSourceType.RecMan;
            newComponent.RMViewID = new ItemID(
                RepositoryItemType.ViewComponentDataSource,
                repository.AllocateNewID( RepositoryItemType.ViewComponentDataSource ) );
            // settings.WVClass must not be null. Its ID is read here, and it is called again later
            // in this method.
            newComponent.DataSourceType = ComponentDataSourceType.Class;
            newComponent.DataSourceID = settings.WVClass.ID;
            // Every view created here is stamped with editor version 3.
            newComponent.EditorVersion = 3;
            newComponent.IsOnDefaultScreen = settings.IsOnDefaultScreen;
            // The template GUID is stored only as a reference. No template is created or checked
            // here.
            newComponent.TemplateGuid = settings.TemplateGuid;

            // Set new sequence
            List<WVViewComponent> orderedViewList = await newComponent.GetOrderedListOfComponentsOnThisViewsScreen( cancellation );
            // The new view is already in the repository with this class and the default screen, so
            // the list holds it. For example, with 3 existing views numbered 1 to 3 the count is 4,
            // the next free number.
            newComponent.SequenceNum = orderedViewList.Count;

            // Add new view to WVClass
            await settings.WVClass.OnViewComponentAddedToClass( newComponent );

            // If IsOnDefaultScreen is false, reading the screen list throws
            // NotImplementedException after the component already exists in the repository.
            return newComponent;
        }

        /// <summary>
        /// Moves the View Component to the specified sequence number.
        /// </summary>
        /// <param name="newSequenceNumber">The new sequence number1.</param>
        /// <param name="cancellation">support cancelling an asynchronous operation</param>
        /// <returns>Task.</returns>
        public async Task MoveViewComponentToIndexAsync(long newSequenceNumber, CancellationToken cancellation = default(CancellationToken))
        {
            // We are working with the underlying List, which is 0 based
            int currentIndex = ( int )SequenceNum - 1;
            // The incoming number is 1-based, like SequenceNum. For example, moving from 2 to 4
            // gives currentIndex 1 and newIndex 3.
            int newIndex = ( int )newSequenceNumber - 1;

            // A SequenceNum of 0 or one past the list count puts currentIndex out of range, and
            // RemoveAt throws. This requires stored numbers to be 1-based and dense.
            List<WVViewComponent> orderedViewList = await GetOrderedListOfComponentsOnThisViewsScreen( cancellation ).ConfigureAwait( false );
            orderedViewList.RemoveAt( currentIndex );

            // When we are moving down in the Sequence Number, we must take into account that we already decremented,
            // so there is one less. The insert index moves down one.
            if( newIndex > currentIndex )
            {
                // After removing from 2 to 4, the list is one shorter, so the view is inserted at
                // index 2. Calls that pass a number beyond the count still make Insert throw.
                newIndex--;
            }

            orderedViewList.Insert( newIndex, this );
            // Every view on the screen is renumbered 1 to n from the list position, so gaps and
            // duplicates are removed on each move.
            SetNewSequenceForViews( orderedViewList );

            // need to execute move view on wvClass if it is using a class. If there is only one remaining view, that will refresh view manager
            if( DataSourceType == ComponentDataSourceType.Class )
            {
                // A class that cannot be found is skipped quietly. The sequence numbers have
                // already changed by then.
                WVClass wvClass = await WVClass.FromIDAsync( Repository, DataSourceID, cancellation ).ConfigureAwait( false );
                if( wvClass != null )
                {
                    // The class receives the adjusted 0-based insert index, not the 1-based
                    // sequence number.
                    await wvClass.OnMoveViewToIndexAsync( this, newIndex );
                }
            }
        }

        /// <summary>
        /// Get Additional Items to Delete when deleting this View Component
        /// </summary>
        /// <param name="includeAllDescendents">when true get all descendant items being deleted, when false only get first-level children being deleted</param>
        /// <param name="componentsToExclude">The set of components which are being deleted, which do not need to be explicitly removed</param>
        /// <param name="cancellation">support cancelling an asynchronous operation</param>
        /// <returns>inheritdoc /></returns>
        public override async Task<IEnumerable<ISimpleDeletableRepoItem>> GetAdditionalDeleteItemsAsync( bool includeAllDescendents, HashSet<ItemID> componentsToExclude, CancellationToken cancellation = default( CancellationToken ) )
        {
            List<ISimpleDeletableRepoItem> itemsToDelete = new List<ISimpleDeletableRepoItem>();

            // Always need to delete the template (if it is ready)
            WVTemplateComponent templateForView = await GetDraftTemplateAsync();
            // The template goes into the delete set only when the helper says it is ready.
            // Otherwise it is left in place.
            if( await ComponentHelper.IsTemplateReadyToDeleteAsync( templateForView, this ) )
            {
                // templateForView may be null when no template matches. What that means here
                // depends on IsTemplateReadyToDeleteAsync.
                itemsToDelete.Add( templateForView );
            }

            return itemsToDelete;
        }

        /// <inheritdoc cref="WVViewComponent.GetUserGroupsWithAccessAsync" />
        public Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation)
        {
            // The same UserGroup relationship key is written by AttachUserGroupAsync and
            // DetachUserGroupAsync.
            return Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this, RelationshipKeys.WorkView.Component.UserGroup, cancellation);
        }

        /// <summary>
        /// Get the Draft Template for the View, given by the <see cref="TemplateGuid"/> matching.
        /// </summary>
        public async Task<WVTemplateComponent> GetDraftTemplateAsync()
        {
            // This compares against TemplateGuid, which is never null. A missing or invalid stored
            // GUID becomes Guid.Empty and matches only components whose own Guid is empty.
            Predicate<WVComponentBase> matchesTemplate = o => o.Guid == TemplateGuid;

            // This scans every WV component in the repository, so the cost grows with repository
            // size, not with the number of views.
            IEnumerable<WVComponentBase> templateComponents = await Repository.GetAllItemsAsync<WVComponentBase>(
                RepositoryItemType.WVComponent, 
                matchesTemplate ).ConfigureAwait( false );

            // OfType filters out invalid classes, which shouldn't be there
            return templateComponents.OfType<WVTemplateComponent>().FirstOrDefault();
        }

        /// <inheritdoc cref="WVViewComponent.GetScopedToAsync" />
        public override Task<ScopedToIdList> GetScopedToAsync( CancellationToken cancellation = default( CancellationToken ) )
        {
            // A view is scoped only to its data source class.
            return Task.FromResult( new ScopedToIdList
            {
                DataSourceID,
            } );
        }

        /// <inheritdoc cref="WVViewComponent.DetachUserGroupAsync" />
        async Task IUserGroupAccess.DetachUserGroupAsync( UserGroup userGroup, CancellationToken cancellation )
        {
            // The change goes through a command rather than a direct call. The command is expected
            // to reach the internal DetachUserGroupAsync.
            await Repository.ExecuteCommandAsync( new RemoveUserGroupFromViewCommand( this, userGroup ), cancellation ).ConfigureAwait( false );
        }

        /// <summary>
        /// This is the public path for attaching a group, going through a command. The internal
        /// method below does the checked work.
        /// </summary>
        async Task IUserGroupAccess.AttachUserGroupAsync( UserGroup userGroup, CancellationToken cancellation )
        {
            await Repository.ExecuteCommandAsync( new AddUserGroupToViewCommand( this, userGroup ), cancellation ).ConfigureAwait( false );
        }

        internal async Task AttachUserGroupAsync( UserGroup userGroup )
        {
            // The repositories are compared by reference, so a group from another Repository
            // instance is rejected even if it looks identical.
            if (Repository != userGroup.Repository)
            {
                throw new ArgumentException( $"User Group {userGroup.Name} does not belong in the same repository as View Component {Name}" );
            }

            // A group that is already attached makes TryAddChildAsync return false, which is
            // reported as an exception. Attaching is therefore not idempotent, and no event fires
            // for a duplicate.
            if (!await Repository.RelationshipManager.TryAddChildAsync( this, userGroup, RelationshipKeys.WorkView.Component.UserGroup, CancellationToken.None ).ConfigureAwait( false ))
            {
                throw new ArgumentException( $"View Component {Name} already contains User Group {userGroup.Name}" );
            }

            // The event fires only after the relationship has actually been added.
            OnUserGroupAttached( userGroup );
        }

        internal async Task DetachUserGroupAsync( UserGroup userGroup )
        {
            // Removing a group that is not attached throws, and no event fires for it.
            if (!await Repository.RelationshipManager.RemoveChildAsync( this, userGroup, RelationshipKeys.WorkView.Component.UserGroup, CancellationToken.None ).ConfigureAwait( false ))
            {
                throw new ArgumentException( $"View Component {Name} does not contain User Group {userGroup.Name}" );
            }

            OnUserGroupDetached( userGroup );
        }

        /// <summary>
        /// Returns the parent Class ot the View.
        /// </summary>
        /// <typeparam name="T">inheritdoc /></typeparam>
        /// <param name="cancellation">support cancelling an asynchronous operation</param>
        /// <param name="itemTypes">inheritdoc /></param>
        protected override async Task<IEnumerable<T>> GetParentsCoreAsync<T>( 
            CancellationToken cancellation, 
            params RepositoryItemType[] itemTypes )
        {
            // The parent is found from DataSourceID alone, and itemTypes is ignored. The result is
            // empty or one item, depending on what AsEnumerable does with a failed lookup.
            return ( await Repository.TryGetRepositoryItemAsync<T>( DataSourceID, cancellation ))
                .AsEnumerable();
        }

        /// <summary>
        /// Sets the name override.
        /// </summary>
        /// <param name="newName">The new name.</param>
        protected override void SetName(string newName)
        {
            // Renaming also overwrites the view's Title, so the two stay the same after any
            // rename. Title is set first, so its change notification comes before the name change.
            Title = newName;
            base.SetName(newName);
        }

        /// <summary>
        /// On UserGroup Attached
        /// </summary>
        /// <param name="userGroup">the user group being attached</param>
        protected void OnUserGroupAttached( UserGroup userGroup )
        {
            UserGroupAttached?.Invoke( this, new RepositoryItemEventArgs<UserGroup>( userGroup ) );
        }

        /// <summary>
        /// On UserGroup Dettached
        /// </summary>
        /// <param name="userGroup">the user group being dettached</param>
        protected void OnUserGroupDetached( UserGroup userGroup )
        {
            UserGroupDetached?.Invoke( this, new RepositoryItemEventArgs<UserGroup>( userGroup ) );
        }

        /// <summary>
        /// Get Style Name to Style Displayer mapping
        /// </summary>
        /// <returns>
        /// WVViewComponent no longer supports anything except the main view, so it's always empty
        /// </returns>
        protected override SortedDictionary<string, WVStyleDisplayer> GetStyleName2StyleDisplayer()
        {
            // A new instance is returned on each call, so callers cannot share one mutable
            // dictionary.
            return new SortedDictionary<string, WVStyleDisplayer>();
        }

        /// <inheritdoc />
        protected override async Task PostDeleteOverrideAsync( CancellationToken cancellation )
        {
            // Update the remaining sequences in case there were removed Views out of order
            SetNewSequenceForViews( await GetOrderedListOfComponentsOnThisViewsScreen( cancellation ) );

            // This runs after delete and still reads DataSourceType and DataSourceID from the
            // deleted item's data.
            if( DataSourceType == ComponentDataSourceType.Class )
            {
                WVClass wvClass = await WVClass.FromIDAsync( Repository, DataSourceID, cancellation ).ConfigureAwait( false );
                if( wvClass != null )
                {
                    await wvClass.OnViewComponentRemovedFromClass( this );
                }
            }
        }

        /// <inheritdoc  />
        protected override async Task<WVComponentBase> CopyInternalAsync( Repository repository, WVComponentBase parentComponent, WVComponentBase primaryComponent, WVCopyContext copyContext )
        {
            // Create a new WVViewComponent which is relatively shallow
            WVTemplateComponent originalDraftTemplate = await GetDraftTemplateAsync().ConfigureAwait( false );
            // The draft template is copied first so the new view can point to the copy's GUID. If
            // no draft template is found, originalDraftTemplate is null and this call fails before
            // any view is made.
            WVTemplateComponent copiedTemplate = ( WVTemplateComponent ) await originalDraftTemplate.CopyAsync( repository ).ConfigureAwait( false );

            string name = await GetNameAsync().ConfigureAwait( false );
            // The class is looked up in the source Repository, not the target repository, by the
            // same DataSourceID. A null result makes CreateAsync fail when it reads the class ID.
            WVClass wvClass = await WVClass.TryFindByIDAsync( Repository, DataSourceID ).ConfigureAwait( false );
            ViewCreationSettings viewSettings = new ViewCreationSettings( name, Title, HelpText, wvClass, copiedTemplate.Guid, IsOnDefaultScreen );
            // The copy always gets a fresh GUID and a new RM view ID, and the copied template is
            // held only by GUID. The copy's sequence is set by CreateAsync, not taken from the
            // source.
            WVViewComponent newView = await CreateAsync( repository, Guid.NewGuid(), viewSettings );

            // newView is passed as the parent, the primary and the root component alike, because a
            // view is a top-level component with no parent.
            await ExecuteCommonCopyTasks( repository, newView, newView, copyContext, newView );

            // Don't copy RecMan View Info
            // Don't copy Items (Like OnView)

            // Attach user groups
            foreach (UserGroup userGroup in await GetUserGroupsWithAccessAsync(CancellationToken.None))
            {
                // The copy gets the source's groups through the same command path as a user
                // attach. Going through AttachUserGroupAsync raises UserGroupAttached and rejects
                // groups from another repository.
                await (( IUserGroupAccess ) newView).AttachUserGroupAsync( userGroup, CancellationToken.None ).ConfigureAwait( false );
            }

            return newView;
        }

        /// <summary>
        /// Gets the ordered list of components on the screen this View is on. Can be either the default screen, or a named screen.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>Task&lt;List&lt;WVViewComponent&gt;&gt;.</returns>
        /// <exception cref="NotImplementedException">Only Default Screens are currently supported.</exception>
        protected async Task<List<WVViewComponent>> GetOrderedListOfComponentsOnThisViewsScreen( CancellationToken cancellation )
        {
            IEnumerable<WVViewComponent> viewComponents;
            // Only views on the default screen are supported; any other view throws here. That
            // affects create, move and post-delete.
            if( IsOnDefaultScreen )
            {
                WVClass wvClass = await WVClass.FromIDAsync( Repository, DataSourceID, cancellation ).ConfigureAwait( false );
                // FromIDAsync can return null here, and this line calls it without a check, unlike
                // the move and delete paths.
                viewComponents = await wvClass.GetDefaultScreenViewsAsync( cancellation ).ConfigureAwait( false );
            }
            else
            {
                throw new NotImplementedException( "Only Default Screens are currently supported." );
            }

            // Views are ordered by the stored SequenceNum. Ties keep the class's order, because
            // OrderBy is a stable sort.
            return viewComponents.OrderBy( o => o.SequenceNum ).ToList();
        }

        /// <summary>
        /// Sets the new sequence for views.
        /// </summary>
        /// <param name="orderedViewList">The ordered view list.</param>
        protected static void SetNewSequenceForViews( List<WVViewComponent> orderedViewList )
        {
            for( int currentIndex = 0; currentIndex < orderedViewList.Count; currentIndex++ )
            {
                // Numbers start at 1. For example, a list of 3 views becomes 1, 2, 3. Each setter
                // raises its change only when the value differs.
                orderedViewList[ currentIndex ].SequenceNum = currentIndex + 1;
            }
        }
    }
}
