/*
 * Wraps one rmmobileapppage row as a repository item that ties a mobile page to its parent app and
 * to the root component that holds the page's content. Creation runs in a fixed order: allocate a
 * page ID and build the row, create the item and add it to the repository, record its create
 * command, build the root component through a callback, store that component's ID, then attach the
 * page to the app at an optional position. Deletion first runs client-side checks (the app must
 * allow edits, and no other component may depend on the page), then records the delete, detaches
 * the page, deletes its root component and removes the page. On initialize and refresh, the page
 * caches extra component-property rows and operation rows loaded with it, and reports the IDs they
 * reference only for components and operations that are not loaded as items. It also renders HTML
 * markup for the page and for its side-nav entry.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.WorkView;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using static Meldanix.Configuration.Repository.Items.WVMobileApp;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// The Mobile App Page repository item
    /// </summary>
    [RepositoryItem( RepositoryItemType.WorkApp_MobilePage )]
    [RepositoryItemDataObject( typeof( rmmobileapppage ), nameof( rmmobileapppage.mobileapppageid ), RepositoryItemType.WorkApp_MobilePage )]
    [RepositoryItemDataObject( typeof( rmmobileapppage ), nameof( rmmobileapppage.mobileappid ), RepositoryItemType.WorkApp )]
    [RepositoryItemDataObject( typeof( rmmobileapppage ), nameof( rmmobileapppage.mobilecomponentid ), RepositoryItemType.WorkApp_MobilePageComponent )]
    [RepositoryItemScopedTo( RepositoryItemType.WorkApp )]
    public class WVMobileAppPage :
        RepositoryItem<rmmobileapppage>,
        IScope,
        ISimpleDeletableRepoItem
    {
        #region Constructor and destructor

        /// <summary>
        /// Constructor for the Mobile App Page repository item
        /// </summary>
        /// <param name="repository">The repository over which this mobile app page is originating</param>
        /// <param name="itemType">The repository item type of the item to be created</param>
        /// <param name="itemData">The data objects that make up the item</param>
        public WVMobileAppPage( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData ) :
            base( repository, itemType, itemData,
                ( string )( DatabaseColumn )rmmobileapppage.Columns.MOBILEAPPPAGEID,
                null,
                fnGetID,
                fnSetID,
                null,
                null )
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Whether or not this is a top level page
        /// </summary>
        public bool IsTopLevelPage => dataObject.flags.IsFlagSet( MobileAppPageFlags.FlagTopLevelPage );

        /// <summary>
        /// The Mobile App ID that the Mobile App Page belongs to
        /// </summary>
        public ItemID MobileAppID => GetDataObjectPropertyAsItemID( RepositoryItemType.WorkApp, dataObject.mobileappid );

        /// <summary>
        /// The Mobile App Component ID that the Mobile App Page owns
        /// </summary>
        public ItemID MobileComponentID
        {
            // Turns the raw mobilecomponentid column into an ItemID typed as a page component, so
            // callers can pass it straight to WVMobileComponent lookups.
            get { return GetDataObjectPropertyAsItemID( RepositoryItemType.WorkApp_MobilePageComponent, dataObject.mobilecomponentid ); }
            set
            {
                // The setter gets the current column value, the new ItemID, a writer for the
                // column and the MobileComponentID binding args declared in the nested
                // BindingEventArgs class; the change goes through the base class and is not a
                // direct field write.
                SetDataObjectProperty( dataObject.mobilecomponentid,
                                       value,
                                       v => dataObject.mobilecomponentid = v,
                                       BindingEventArgs.MobileComponentID );
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Copies this page into toApplication. It reads the source component and the source app's
        /// layout data for this page, creates a new page in the target app at the same position and
        /// size, and copies the component under the new page. The copy goes through
        /// context.GetOrAdd keyed by the source component, so a component met more than once in the
        /// same copy operation reuses that context's entry.
        /// </summary>
        internal async Task<WVMobileAppPage> CopyInternalAsync( WVMobileApp toApplication, CopyOptions options, WVCopyContext context )
        {
            var pageComponent = await this.GetMobileComponentAsync().ConfigureAwait( false );
            // Position data comes from this page's own app, not the target app, because the layout
            // of the source page is what gets copied.
            var positionData = await ( await GetMobileAppAsync().ConfigureAwait( false ) ).GetMobileAppPageDataAsync( this ).ConfigureAwait( false );
            var mobilePageAndComponent = await CreateMobilePageAsync( toApplication, positionData, async pg =>
            {
                return (WVMobileComponent)await context.GetOrAdd( pageComponent, () => pageComponent.CopyInternalAsync( toApplication.Repository, pg, null, options, context ) ).ConfigureAwait( false );
            } ).ConfigureAwait( false );

            // Item1 of the tuple is the new page; Item2, the copied component, is already linked
            // to it by CreateMobilePageAsync.
            var newPage = mobilePageAndComponent.Item1;
            // New pages start with flags set to None, so the source flags, including the top-level
            // flag, are copied here by a direct field write that bypasses
            // SetDataObjectFlagsProperty.
            newPage.dataObject.flags = this.dataObject.flags;

            await this.InternalCopyDocumentationToAsync( newPage ).ConfigureAwait( false );

            return newPage;
        }

        /// <summary>
        /// Runs when any app operation is deleted. It drops that operation's cached row so the
        /// dependency scan stops reporting IDs taken from it. The null-conditional is needed
        /// because the cache is set to null when it is empty.
        /// </summary>
        private Task OnOperationDeletedAsync( object sender, RepositoryItemEventArgs args )
        {
            _additionalOpID2Op?.Remove( args.RepositoryItem.DatabaseID );
            return Task.CompletedTask;
        }

        /// <summary>
        /// The deleted-operation handler is registered before the caches are built, and the caches
        /// must exist before base initialization finishes.
        /// </summary>
        protected internal override Task InitializeAsync( CancellationToken cancellation )
        {
            Repository.RegisterItemDeletedAsyncEvent( RepositoryItemType.WorkApp_AppOperation, OnOperationDeletedAsync, false );

            onInitializeOrRefresh();

            return base.InitializeAsync( cancellation );
        }

        protected override Task OnRepositoryItemRefreshedOverrideAsync()
        {
            // A refresh can bring a new set of data objects, so the caches are rebuilt before the
            // base refresh logic runs.
            onInitializeOrRefresh();
            return base.OnRepositoryItemRefreshedOverrideAsync();
        }

        /// <summary>
        /// Rebuilds both caches from the data objects held by this item, under the dgx lock.
        /// Property rows are grouped by mobilecomponentid: rows for components 5, 5 and 9 give {5:
        /// [two rows], 9: [one row]}. Operation rows are keyed by rmoperationid, and ToDictionary
        /// throws if two rows share an ID.
        /// </summary>
        private void onInitializeOrRefresh()
        {
            lock( dgx )
            {
                _additionalComponentID2Prop = GetDataObjects<rmmobilecomponentprop>().GroupBy( o => o.mobilecomponentid ).ToDictionary( grp => grp.Key, grp => grp.ToList() );
                _additionalOpID2Op = GetDataObjects<rmoperation>().ToDictionary( o => o.rmoperationid );

                // An empty cache is stored as null, so every later reader only needs a null check
                // to skip it.
                if( _additionalOpID2Op.Count == 0 )
                {
                    this._additionalOpID2Op = null;
                }

                if( _additionalComponentID2Prop.Count == 0 )
                {
                    this._additionalComponentID2Prop = null;
                }
            }
        }

        /// <summary>
        /// Returns an error only when the parent app refuses edits (AllowEditsAsync is false);
        /// returning null means a direct delete may continue.
        /// </summary>
        private async Task<MessageBoxErrorInfo?> getDirectDeleteError()
        {
            var app = await GetMobileAppAsync().ConfigureAwait( false );
            if( !( await WVMobileApp.AllowEditsAsync( app ).ConfigureAwait( false ) ) )
            {
                return new MessageBoxErrorInfo( Strings.GetString( "STR_OS_UNABLE_TO_DEL_PAGE" ), Strings.GetString( "STR_OS_WV_CANNOT_DELETE_APP_READONLY" ), null );
            }

            return null;
        }

        /// <inheritdoc/>
        public Task DeleteAsync( CancellationToken cancellation )
        {
            // The instance delete runs the static DeleteAsync below on this page.
            return DeleteAsync( this );
        }
        /// <summary>
        /// Explicit interface member that returns the same list as the public overload; IEnumerable
        /// covariance lets the ISimpleDeletableRepoItem sequence serve as IDeletableRepositoryItem.
        /// </summary>
        async Task<IEnumerable<IDeletableRepositoryItem>> IDeletableRepositoryItem.GetAdditionalDeleteItemsAsync( bool includeAllDescendants, CancellationToken cancellation ) => await GetAdditionalDeleteItemsAsync( includeAllDescendants, cancellation );

        /// <inheritdoc/>
        public async Task<IEnumerable<ISimpleDeletableRepoItem>> GetAdditionalDeleteItemsAsync( bool includeAllDescendants, CancellationToken cancellation )
        {
            // The list holds the page's root component and, only when includeAllDescendants is
            // true, whatever that component reports as its own extra delete items. If the
            // component does not resolve, the list is empty.
            List<ISimpleDeletableRepoItem> additionalDeletes = new List<ISimpleDeletableRepoItem>();
            var component = await this.GetMobileComponentAsync();
            if( component != null )
            {
                additionalDeletes.Add( component );
                if( includeAllDescendants )
                {
                    additionalDeletes.AddRange( await component.GetAdditionalDeleteItemsAsync( true, cancellation ) );
                }
            }

            return additionalDeletes;
        }

        /// <inheritdoc/>
        public async Task<MessageBoxErrorInfo?> GetClientSideDeleteErrorsAsync( bool deletingDirectly, HashSet<ItemID> itemsBeingDeleted, CancellationToken cancellation )
        {
            // Direct deletes check app edit permission first and return at once if it fails. Then
            // every page component in the repository that is not itself in itemsBeingDeleted is
            // checked for a dependency on this page. Example: component 12 lists this page's ID
            // and is not being deleted, so it blocks the delete; if 12 is in itemsBeingDeleted it
            // is skipped.
            var itemsPreventingDelete = new List<RepositoryItem>();

            MessageBoxErrorInfo? retval = null;
            if( deletingDirectly )
            {
                retval = await getDirectDeleteError();
                if( retval != null )
                {
                    return retval;
                }
            }

            var mobileComponents = await Repository.GetAllItemsAsync<WVMobileComponent>( RepositoryItemType.WorkApp_MobilePageComponent ).ConfigureAwait( false );
            foreach( var component in mobileComponents )
            {
                if( itemsBeingDeleted.Contains( component.ID ) )
                {
                    continue;
                }
                var dependencies = await component.GetDependenciesAsync(CancellationToken.None).ConfigureAwait( false );
                if( dependencies.Contains( this.ID ) )
                {
                    itemsPreventingDelete.Add( component );
                }
            }

            // All blocking components are gathered before one error is returned, so the message
            // can list every item that must be removed first.
            if( itemsPreventingDelete.Count > 0 )
            {
                return new MessageBoxErrorInfo( Strings.GetString( "STR_OS_UNABLE_TO_DEL_PAGE" ), Strings.GetString( "STR_OS_COMPONENT_REFED_BY_ITEMS_REMOVE_FIRST" ), itemsPreventingDelete );
            }

            return null;
        }

        /// <inheritdoc/>
        public Task<MessageBoxErrorInfo?> GetServerSideDeleteErrorsAsync( CancellationToken cancellation)
        {
            // A page has no server-side delete checks; null means no error.
            return Task.FromResult<MessageBoxErrorInfo?>( null );
        }

        /// <inheritdoc/>
        public Task<ScopedToIdList> GetScopedToAsync( CancellationToken cancellation = default )
        {
            // A page is scoped only to its parent app, the same scope named in the
            // RepositoryItemScopedTo attribute.
            return Task.FromResult( new ScopedToIdList( MobileAppID ) );
        }

        /// <inheritdoc/>
        protected override async Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync( CancellationToken cancellation = default )
        {
            // When ConsiderDeleteDependenciesAsync returns false for the parent app, an empty set
            // is returned. Otherwise the set is filled only from cached rows of descendants that
            // are not loaded as items.
            var dependencies = new HashSet<ItemID>();
            var consider = await ConsiderDeleteDependenciesAsync( await GetMobileAppAsync( cancellation ).ConfigureAwait( false ) ).ConfigureAwait( false );
            if( !consider )
            {
                return dependencies;
            }

            await addIDsReferencedByUnloadedDescendantsAsync( dependencies, cancellation ).ConfigureAwait( false );
            return dependencies;
        }

        /// <summary>
        /// For each cached component or operation, the scan tries to load it as an item. Only when
        /// the lookup returns null does it read referenced IDs from the cached rows, because a
        /// loaded item keeps its own current data. Adding into a HashSet removes duplicates across
        /// components and operations.
        /// </summary>
        private async Task addIDsReferencedByUnloadedDescendantsAsync( HashSet<ItemID> currentList, CancellationToken cancellation = default )
        {
            if( this._additionalComponentID2Prop != null )
            {
                foreach( var descendentPropertyCollection in this._additionalComponentID2Prop )
                {
                    // Cache keys are raw database IDs and get their item type here before the
                    // lookup.
                    var componentID = new ItemID( RepositoryItemType.WorkApp_MobilePageComponent, descendentPropertyCollection.Key );
                    var collectionComponent = await WVMobileComponent.FromIDAsync( this.Repository, componentID, cancellation ).ConfigureAwait(false);

                    // check and see if we've already loaded this mobile component, in which case the dataObjects collection will be stale
                    // do not report those stale things
                    if( collectionComponent == null )
                    {
                        WVMobileComponent.GetReferencedItemIDs( descendentPropertyCollection.Value, currentList );
                    }
                }
            }

            if( this._additionalOpID2Op != null )
            {
                foreach( KeyValuePair<long, rmoperation> descendantOperation in this._additionalOpID2Op )
                {
                    // The same rule applies to operations: a raw rmoperationid key is typed as an
                    // app operation ID before it is looked up.
                    ItemID id = new ItemID( RepositoryItemType.WorkApp_AppOperation, descendantOperation.Key );

                    var appOp = await WVOperation.FromIDAsync( this.Repository, id, cancellation ).ConfigureAwait( false );
                    // check and see if we've already loaded this operation, in which case the dataObjects collection will be stale
                    // do not report those stale things
                    if( null == appOp )
                    {
                        WVOperation.GetReferencedItemIDs( descendantOperation.Value, currentList );
                    }
                }
            }
        }

        /// <summary>
        /// A method that sets the Mobile App Page to be or not be the top
        /// level page for this Mobile Application.  There can only be one
        /// </summary>
        /// <param name="isTopLevelPage">True if the page should be the top level page; False otherwise</param>
        public async Task SetIsTopLevelPageAsync( bool isTopLevelPage )
        {
            // Nothing happens unless the flag actually changes. Before the flag flips, an
            // UpdatePageSequenceCommand runs with the current count of top-level pages in the
            // parent app; with two top-level pages, 2 is passed.
            if( IsTopLevelPage != isTopLevelPage )
            {
                WVMobileApp parentApp = await GetMobileAppAsync().ConfigureAwait( false );

                int count = ( await parentApp.GetTopLevelPagesAsync().ConfigureAwait( false ) ).Count();
                var command = new UpdatePageSequenceCommand( parentApp, this, count );
                await Repository.ExecuteCommandAsync( command ).ConfigureAwait( false );

                // The flag is written through SetDataObjectFlagsProperty with the IsTopLevelPage
                // binding args, so only the top-level bit is set or cleared and the other flag
                // bits stay as they are.
                SetDataObjectFlagsProperty( dataObject.flags,
                                            MobileAppPageFlags.FlagTopLevelPage,
                                            isTopLevelPage,
                                            v => dataObject.flags = v,
                                            BindingEventArgs.IsTopLevelPage );
            }
        }

        /// <summary>
        /// Turns stored layout data into an optional point and size. When positionData is null,
        /// both are null and the page is attached with no explicit position.
        /// </summary>
        private static Task<Tuple<WVMobileAppPage, WVMobileComponent>> CreateMobilePageAsync( WVMobileApp parentApp,
                                                                                              MobileAppPageData? positionData,
                                                                                              Func<WVMobileAppPage, Task<WVMobileComponent>> fnCreateComponent )
        {
            Point? point = positionData is null ? null : new Point( positionData.XPos, positionData.YPos );
            Size? size = positionData is null ? null : new Size( positionData.Width, positionData.Height );

            return CreateMobilePageAsync( parentApp, point, size, fnCreateComponent );
        }

        /// <summary>
        /// Creates a new page in parentApp whose root component is a fresh page component made from
        /// the given name, display name and class ID, and returns the page with that component.
        /// </summary>
        public static Task<Tuple<WVMobileAppPage, WVMobileComponent>> CreateMobilePageAsync( WVMobileApp parentApp,
                                                                                             string pageName,
                                                                                             string pageDisplayName,
                                                                                             long classID,
                                                                                             Point? point,
                                                                                             Size? size )
        {
            // The component factory is deferred because the component needs the new page, which
            // does not exist until the shared creation path has built it.
            Func<WVMobileAppPage, Task<WVMobileComponent>> fnCreateComponent = ( WVMobileAppPage newPage ) =>
            {
                return WVMobileComponent.CreatePageComponentAsync( newPage.Repository,
                                                                   newPage,
                                                                   pageName,
                                                                   pageDisplayName,
                                                                   classID );
            };

            return CreateMobilePageAsync( parentApp, point, size, fnCreateComponent );
        }


        /// <summary>
        /// The order of steps matters: the page must be in the repository, with its create command
        /// recorded, before the component callback receives it; the component ID is stored only
        /// after the component exists; and the page is attached to the app last. New rows start
        /// with flags None and seqnum 0.
        /// </summary>
        private static async Task<Tuple<WVMobileAppPage, WVMobileComponent>> CreateMobilePageAsync( WVMobileApp parentApp,
                                                                                                    Point? point,
                                                                                                    Size? size,
                                                                                                    Func<WVMobileAppPage, Task<WVMobileComponent>> fnCreateComponent)
        {
            Repository repository = parentApp.Repository;
            RepositoryItemData itemData = new RepositoryItemData();
            // The row gets a freshly allocated page ID and the parent app's database ID, and is
            // added under an empty key.
            itemData.AddDataObject( new rmmobileapppage()
            {
                mobileapppageid = repository.AllocateNewID( RepositoryItemType.WorkApp_MobilePage ),
                mobileappid = parentApp.DatabaseID,
                flags = ( long )MobileAppPageFlags.None,
                seqnum = 0,
            }, string.Empty);

            WVMobileAppPage newPage = await RepositoryItemFactory.CreateAsync<WVMobileAppPage>( repository, RepositoryItemType.WorkApp_MobilePage, itemData ).ConfigureAwait( false );
            // OnCreated runs on the new item before it is added to the repository.
            newPage.OnCreated();

            await repository.AddRepositoryItemAsync( newPage ).ConfigureAwait( false );

            // The create command is recorded against the parent app before any component exists,
            // so it comes before the component's own creation.
            await newPage.AddCreateItemRepositoryCommandAsync( parentApp ).ConfigureAwait( false );

            WVMobileComponent pageComponent = await fnCreateComponent( newPage ).ConfigureAwait( false );

            // Setting the ID through the property setter marks the change with the
            // MobileComponentID binding args.
            newPage.MobileComponentID = pageComponent.ID;

            // Attaching with null point and size is allowed; the CreateMobilePageAsync overloads
            // above pass null when no position is known.
            await parentApp.AttachMobilePageAsync( newPage, point, size ).ConfigureAwait( false );

            return new Tuple<WVMobileAppPage, WVMobileComponent>( newPage, pageComponent );
        }

        /// <summary>
        /// Deletes a page: the delete command is recorded and the page detached from its app first,
        /// then its root component is deleted (without gathering descendants, includeAllDescendants
        /// is false), and the page is removed from the repository last.
        /// </summary>
        public static async Task DeleteAsync( WVMobileAppPage page )
        {
            Repository repository = page.Repository;

            // remove references to this page in the MobileApp
            WVMobileApp parentApp = await page.GetMobileAppAsync();
            await page.AddDeleteItemRepositoryCommandAsync( parentApp ).ConfigureAwait( false );
            await parentApp.DetachMobilePageAsync( page ).ConfigureAwait( false );

            // Each extra item deletes itself, so the root component's delete handles whatever lies
            // beneath it.
            var additional = await page.GetAdditionalDeleteItemsAsync( false, CancellationToken.None );
            foreach( var item in additional )
            {
                await item.DeleteAsync( CancellationToken.None );
            }

            await repository.RemoveRepositoryItemAsync( page ).ConfigureAwait( false );
        }
        

        /// <summary>
        /// Blocks the caller until every loaded mobile page has been returned.
        /// </summary>
        public static IEnumerable<WVMobileAppPage> GetMobilePages( Repository repository )
        {
            // wrap this up in a task to prevent any deadlocking issues when calling Repository.GetAllItemsAsync()
            var task = Task.Run( () => repository.GetAllItemsAsync<WVMobileAppPage>( RepositoryItemType.WorkApp_MobilePage) );
            return task.Result;
        }

        public Task<WVMobileComponent> GetMobileComponentAsync( CancellationToken cancellation = default)
        {
            // Looks up the root component by the stored MobileComponentID.
            return WVMobileComponent.FromIDAsync( Repository, MobileComponentID, cancellation);
        }

        /// <summary>
        /// Synchronous lookup that returns null when the repository does not return a page for the
        /// ID.
        /// </summary>
        public static WVMobileAppPage? FromID( Repository repository, ItemID id )
        {
            if( repository.TryGetRepositoryItem<WVMobileAppPage>( id, out var item ) )
            {
                return item;
            }

            return null;
        }

        /// <summary>
        /// Asynchronous version of FromID; the repository lookup decides whether the result is
        /// null.
        /// </summary>
        public static Task<WVMobileAppPage?> FromIDAsync( Repository repository, ItemID id, CancellationToken cancellation = default)
        {
            return repository.TryGetRepositoryItemAsync<WVMobileAppPage>( id, cancellation );
        }

        /// <summary>
        /// Every change to an existing page records an update command, whatever changed, with a
        /// null parent argument.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync( ChangeType changeType, string? propertyName, CancellationToken cancellation )
        {
            return AddUpdateItemRepositoryCommandAsync( null );
        }

        /// <summary>
        /// The root component comes first in the result, then everything its
        /// GetAllChildComponentsAsync returns.
        /// </summary>
        public async Task<IEnumerable<WVMobileComponent>> GetAllComponentsOnPageAsync( CancellationToken cancellation = default )
        {
            var mobileComponent = await this.GetMobileComponentAsync( cancellation );

            List<WVMobileComponent> resultList = new List<WVMobileComponent>() { mobileComponent };
            resultList.AddRange( await mobileComponent.GetAllChildComponentsAsync( cancellation ) );
            return resultList;
        }

        /// <summary>
        /// Resolves the parent app from MobileAppID; many delete, copy and sequencing paths here
        /// depend on it.
        /// </summary>
        public Task<WVMobileApp> GetMobileAppAsync( CancellationToken cancellation = default)
        {
            return( WVMobileApp.FromIDAsync( Repository, MobileAppID, cancellation ) );
        }

        /// <summary>
        /// True when any component on the page, root included, has type Filter.
        /// </summary>
        public async Task<bool> DoesPageHaveFilter()
        {
            bool foundFilter = false;
            var components = await this.GetAllComponentsOnPageAsync().ConfigureAwait( false );
            if( components.Any( c => c.MobileComponentType == ComponentType.Filter ) )
            {
                foundFilter = true;
            }
            return foundFilter;
        }

        /// <summary>
        /// True when any component on the page, root included, has type Attribute.
        /// </summary>
        public async Task<bool> DoesPageHaveAttributes()
        {
            bool foundAttribute = false;
            var components = await this.GetAllComponentsOnPageAsync().ConfigureAwait( false );
            if( components.Any( c => c.MobileComponentType == ComponentType.Attribute ) )
            {
                foundAttribute = true;
            }
            return foundAttribute;
        }

        /// <summary>
        /// Get thw partial path based on the page or its navigation component.
        /// </summary>
        /// <param name="mobileComponent"></param>
        /// <returns></returns>
        public string GetPartialPath( WVMobileComponent mobileComponent )
        {
            // default response
            string pageName = this.Name;

            // try to get partial for this page
            if( mobileComponent != null && mobileComponent.MobileComponentType == ComponentType.Navigation )
            {
                // A navigation component's route replaces the page name. Example: a page named
                // Orders with a navigation route orders-list gives partials/orders-list.html; with
                // a null or non-navigation component it gives partials/Orders.html.
                pageName = mobileComponent.Route;
            }

            return $"partials/{pageName}.html";
        }

        /// <summary>
        /// Get the initial Operation reference for this page. To get this means finding a Filter component
        /// and its associated Operation, which also means following all the parents until finding
        /// the Filter component, which is the component that has the Operation ID reference.
        /// </summary>
        /// <param name="repository"></param>
        /// <param name="mobileComponentId"></param>
        /// <returns></returns>
        public static long? GetInitOperationId( Repository repository, long mobileComponentId )
        {
            // Walks from the given component up to its highest reachable ancestor. The result
            // stays null if that ancestor is a Filter, if any of its children is a Filter, or if
            // no Filter operation has a MENU_TYPE_COMPONENT_ID property equal to the ancestor's
            // database ID. Example: component 40 under 31 under 7 (no parent) resolves to 7, and
            // the lookup uses the value "7".
            long? result = null;

            var loadedComponent = Task.Run( () =>
            {
                return WVMobileComponent.FromIDAsync( repository,
                                                      new ItemID( RepositoryItemType.WorkApp_MobilePageComponent, mobileComponentId ));
            } ).Result;

            var furthestParentComponent = getFurthestParentComponent( loadedComponent );
            if( furthestParentComponent is not null )
            {
                // if the furthest parent component is a Filter, then this page doesn't have an initial filter, so don't
                // include the attribute in the template
                if( furthestParentComponent.MobileComponentType == ComponentType.Filter )
                {
                    return result;
                }
                else
                {
                    // if any child component is a Filter, then this page doesn't have an initial filter, so
                    // don't include the attribute in the template
                    var childComponents = Task.Run( () => furthestParentComponent.GetChildComponentsAsync() ).Result;

                    if( childComponents.Any( c => c.MobileComponentType == ComponentType.Filter ) )
                    {
                        return result;
                    }
                    else
                    {
                        // now find the operation associated with this component
                        var op = WVOperation.GetOperationByTypePropertyAndValue( loadedComponent.Repository,
                                                                                 OperationType.Filter,
                                                                                 OperationProperty.MENU_TYPE_COMPONENT_ID,
                                                                                 furthestParentComponent.ID.DatabaseID.ToString() );
                        if( op is not null )
                        {
                            result = op.ID.DatabaseID;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Climbs parent links until a component has no parent or its parent cannot be loaded. In
        /// the second case getParentComponent returns the same instance, and the ReferenceEquals
        /// check ends the loop so it cannot spin forever.
        /// </summary>
        private static WVMobileComponent getFurthestParentComponent( WVMobileComponent component )
        {
            while( component.ParentComponentID != ItemID.None )
            {
                var parentComponent = getParentComponent( component );
                if( ReferenceEquals( parentComponent, component ) )
                {
                    break;
                }
                component = parentComponent;
            }

            return component;
        }

        /// <summary>
        /// Returns the loaded parent, or the component itself when it has no parent or the parent
        /// lookup returns null; getFurthestParentComponent relies on that same-instance result.
        /// </summary>
        private static WVMobileComponent getParentComponent( WVMobileComponent component )
        {
            if( component.ParentComponentID != ItemID.None )
            {
                var parentComponent = Task.Run( () =>
                {
                    return WVMobileComponent.FromIDAsync( component.Repository, component.ParentComponentID );
                } ).Result;

                if( parentComponent is not null )
                {
                    component = parentComponent;
                }
            }

            return component;
        }

        /// <summary>
        /// Returns a HTML string representation of the page as a side nav list item.
        /// </summary>
        /// <returns></returns>
        public string GetListItem()
        {
            var messageComponent = Task.Run( () => GetMobileComponentAsync() ).Result;
            GetInitOperationId( this.Repository, messageComponent.DatabaseID );

            // Builds one wv-list-item element. The label, icon and href values are HTML-encoded,
            // and the href is the component's route after #/.
            return new StringBuilder()
                .Append( $"<wv-list-item" )
                .Append( $" label=\"{WebUtility.HtmlEncode( messageComponent.DisplayName )}\"" )
                .Append( $" icon=\"{WebUtility.HtmlEncode( messageComponent.Icon )}\"" )
                .Append( $" href=\"#/{WebUtility.HtmlEncode( messageComponent.Route )}\"" )
                .Append( $">" )
                .Append( $"</wv-list-item>" )
                .ToString();
        }

        /// <summary>
        /// Returns a HTML string representation of the page. Used for exporting or previewing the page in
        /// an HTML file.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var messageComponent = Task.Run( () => GetMobileComponentAsync() ).Result;
            var initOpId = GetInitOperationId( this.Repository, messageComponent.DatabaseID );

            // Builds a wv-page element from the root component. The numeric component ID is
            // written as-is, text values are HTML-encoded, the template comes from GetPartialPath,
            // and object-init-operation-id appears only when GetInitOperationId found an
            // operation, for example object-init-operation-id="88".
            return new StringBuilder()
                .Append( $"<wv-page" )
                .Append( $" mobile-component-id=\"{messageComponent.ID.DatabaseID.ToString()}\"" )
                .Append( $" data-route=\"{WebUtility.HtmlEncode( messageComponent.Route )}\"" )
                .Append( $" page-title=\"{WebUtility.HtmlEncode( messageComponent.DisplayName )}\"" )
                .Append( $" page-sub-title=\"{WebUtility.HtmlEncode( messageComponent.Subtitle )}\"" )
                .Append( $" template=\"{WebUtility.HtmlEncode( GetPartialPath( messageComponent ) )}\"" )
                .Append( $" slot=\"{SLOT_PAGES}\"" )
                .Append( $" {( initOpId.HasValue ? $"object-init-operation-id=\"{initOpId}\"" : string.Empty )}" )
                .Append( $">" )
                .Append( $"</wv-page>" )
                .ToString();
        }

        #endregion

        #region Private static methods
        /// <summary>
        /// ID accessors given to the base constructor so it can read and write the page's
        /// mobileapppageid column.
        /// </summary>
        private static readonly Func<rmmobileapppage, long> fnGetID = o => o.mobileapppageid;
        private static readonly Action<rmmobileapppage, long> fnSetID = ( rmmobileapppage o, long v ) => o.mobileapppageid = v;
        #endregion

        /// <summary>
        /// The new modifier hides the base BindingEventArgs, so the page-specific property-change
        /// args sit alongside the inherited ones under the same nested name.
        /// </summary>
        new public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// PropertyChangedEventArgs for MobileComponentID
            /// </summary>
            public static readonly PropertyChangedEventArgs MobileComponentID = PropertyHelper.CreateEventArg<WVMobileAppPage, ItemID>( o => o.MobileComponentID );

            /// <summary>
            /// PropertyChangedEventArgs for IsTopLevelPage
            /// </summary>
            public static readonly PropertyChangedEventArgs IsTopLevelPage = PropertyHelper.CreateEventArg<WVMobileAppPage, bool>( o => o.IsTopLevelPage );
        }

        // [DESIGN NOTE]: The actual data rows you should be working with

        #region dgx_const

        private const string SLOT_PAGES = "pages";

        #endregion

        #region dgx_private_vars

        //  Collection of additional & optional data using mobilecomponentid as the key
        private Dictionary<long, List<rmmobilecomponentprop>>? _additionalComponentID2Prop;

        // Collection of additional & optional data using rmoperationid as the key
        private Dictionary<long, rmoperation>? _additionalOpID2Op;

        #endregion
    }
}
