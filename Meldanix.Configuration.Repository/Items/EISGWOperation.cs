/*
 * Represents one EIS gateway web operation as a repository item, scoped to an EIS web service and
 * backed by an eisgwoperation row plus related rows in RepositoryItemData. The main row sits under
 * the empty key, the web service link row under "WEBSERVICE" and the keyword rows under "OPITEMS".
 * CreateAsync builds all three and hands them to RepositoryItemFactory. After each repository
 * save, OnRepositorySavedOverrideAsync re-points the link and keyword rows at the current numbers.
 * Category and Action are cast from objecttype and operationtypenum. Together they drive which
 * keyword sections are shown, whether OnRamp options exist, and which other item
 * GetCategoryObjectNameAsync names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands.EISGateway;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using static Meldanix.Common.Core.OnBaseStudio.AsyncUtils;

namespace Meldanix.Configuration.Repository.Items;

[RepositoryItem( RepositoryItemType.EISGWOperation )]
[RepositoryItemScopedTo( RepositoryItemType.EISGWWebService )]
public class EISGWOperation : RepositoryItem<eisgwoperation>, IEISWebServiceScope
{
    #region Static Wrappers

    /// <summary>
    /// Gets a RepositoryItemList of all EISGWOperation items
    /// </summary>
    public static Task<RepositoryItemList<EISGWOperation>> GetAllOperationsAsync(
        Repository repository )
    {
        // Fetches by item type only, so operations of every web service are included.
        return repository.GetAllItemsAsync<EISGWOperation>( RepositoryItemType.EISGWOperation );
    }

    /// <summary>
    /// Gets the EIS WebOperation item from its ItemID. Returns null if there is no matching item.
    /// </summary>
    public static Task<EISGWOperation?> FromIDAsync(
        Repository repository,
        ItemID id,
        CancellationToken cancellation )
    {
        // Resolves to null when the repository has no operation with this ID.
        return repository.TryGetRepositoryItemAsync<EISGWOperation>( id, cancellation );
    }

    /// <summary>
    /// Loads the EIS Web Operation item whose name matches the specified value. Returns null if there is no match.
    /// </summary>
    public static Task<EISGWOperation?> FromNameAsync( Repository repository, string name )
    {
        // No web service scope is passed and the token is CancellationToken.None. When several web
        // services hold an operation with this name, the result is whichever item the repository
        // yields first, and the call cannot be cancelled.
        return repository.TryGetFirstItemAsync<EISGWOperation>( name,
            RepositoryItemType.EISGWOperation, CancellationToken.None );
    }

    #endregion

    #region SetColumnLookup

    /// <summary>
    /// These accessors go to the base constructor so that the generic RepositoryItem code can read
    /// and write the ID and name columns of eisgwoperation. They are static, so one set is shared
    /// by every instance.
    /// </summary>
    private static readonly Func<eisgwoperation, long> fnGetID = o => o.eisgwoperationnum;
    private static readonly Action<eisgwoperation, long> fnSetID = ( o, v ) => o.eisgwoperationnum = v;
    private static readonly Func<eisgwoperation, string> fnGetName = o => o.weboperationname;
    private static readonly Action<eisgwoperation, string> fnSetName = ( o, v ) => o.weboperationname = v;

    #endregion

    /// <summary>
    /// This is the code used to create the item from the database, or from an export file.
    /// </summary>
    [Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
    public EISGWOperation( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData )
        : base( repository, itemType, itemData,
            eisgwoperation.Columns.EISGWOPERATIONNUM, eisgwoperation.Columns.WEBOPERATIONNAME,
            fnGetID, fnSetID, fnGetName, fnSetName )
    {
    }

    /// <summary>
    /// Gets or sets the name of the EISGWWebOperation
    /// </summary>
    public string EISGWWebOperationName
    {
        // This reads the same weboperationname column that fnGetName exposes to the base class, so
        // this property and the item's name are one value.
        get => dataObject.weboperationname;
        // The BindingEventArgs field passed here is built from this property's own expression, so
        // the change notification names EISGWWebOperationName.
        set => SetDataObjectProperty( dataObject.weboperationname, value, StringComparison.CurrentCulture,
            v => dataObject.weboperationname = v, BindingEventArgs.EISGWWebOperationName );
    }

    /// <summary>
    /// Gets the EIS WebService associated with this operation.
    /// Returns null if the operation is not attached to a WebService.
    /// </summary>
    public EISGWWebService? EISGWWebService
    {
        // Blocks the caller until the async lookup completes, and it cannot be cancelled; code
        // already on an async path can call GetEISGWWebServiceAsync with a token instead.
        get => RunSynchronously( () => GetEISGWWebServiceAsync( CancellationToken.None ) );
    }

    /// <summary>
    /// The lookup goes through EISWebServiceID, so the result follows the "WEBSERVICE" link row and
    /// not the relationship manager; it is null when no web service carries that ID.
    /// </summary>
    public Task<EISGWWebService?> GetEISGWWebServiceAsync(
        CancellationToken cancellation )
    {
        // The Items. qualifier is needed because the EISGWWebService property of this class would
        // otherwise hide the type of the same name.
        return Items.EISGWWebService.FromIDAsync( Repository, EISWebServiceID, cancellation );
    }

    /// <summary>
    /// Gets the ItemID of the EISWebService.
    /// </summary>
    public ItemID EISWebServiceID
    {
        get
        {
            // The web service number is not on the operation row but on the eisgwwebsvcxoperation
            // link row that CreateAsync stores under "WEBSERVICE". It is returned as an ItemID of
            // type EISGWWebService.
            return GetDataObjectPropertyAsItemID( RepositoryItemType.EISGWWebService,
                RepositoryItemData.GetDataObject<eisgwwebsvcxoperation>( "WEBSERVICE" )
                    .eiswebservicenum );
        }
    }

    /// <summary>
    /// Gets the OnRamp Options for this operation. If the operation is not OnRamp type, returns null.
    /// </summary>
    public EISGWOnRampOptions? EISGWOnRampOptions
    {
        get
        {
            // Non-OnRamp operations return null without querying relationships.
            if( !IsOnRamp )
            {
                return null;
            }

            // SingleOrDefault yields null when no options child exists under this key and throws
            // if more than one is stored.
            return Repository.RelationshipManager.GetChildren<EISGWOnRampOptions>( this,
                RelationshipKeys.EIS.GWWebOperation.GWOnRampOptions ).SingleOrDefault();
        }
    }

    /// <summary>
    /// Gets or sets the Canonical Name of the EISGWWebOperation
    /// </summary>
    public string CanonicalName
    {
        get => dataObject.canonicalname;
        set => SetDataObjectProperty( dataObject.canonicalname, value, StringComparison.CurrentCulture,
            v => dataObject.canonicalname = v, BindingEventArgs.CanonicalName );
    }

    /// <summary>
    /// Gets whether the EISGWItem has keywords or not. true if there are keywords, false if it has no keywords.
    /// </summary>
    public bool HasKeywords => RepositoryItemData.GetDataObjects<eisgwopitem>( "OPITEMS" ).Any();

    /// <summary>
    /// Gets the keywords for the EIS Web Operation. returns null if there are no keywords to be retrieved.
    /// </summary>
    public IEnumerable<eisgwopitem>? Keywords => HasKeywords
        ? RepositoryItemData.GetDataObjects<eisgwopitem>( "OPITEMS" )
        : null;

    /// <summary>
    /// Gets the EIS Category of the operation
    /// </summary>
    public EISCategoryName Category => ( EISCategoryName )dataObject.objecttype;

    /// <summary>
    /// Gets the action of the operation
    /// </summary>
    public EISActionType Action => ( EISActionType )dataObject.operationtypenum;

    /// <summary>
    /// Gets whether the response keyword section with its add & remove keyword buttons should be displayed or not.
    /// </summary>
    public bool ShowResponseKeywords
    {
        get
        {
            // True for exactly five category/action pairs: Document, UnityForm or WorkView with
            // Retrieve, CustomQuery with Execute, and WorkView with UpdateClassification. Each
            // branch can only set true, so the branch order does not change the result. For
            // example, WorkView with Create stays false.
            bool validCategoryAction = false;

            if( Category == EISCategoryName.Document &&
                Action == EISActionType.Retrieve )
            {
                validCategoryAction = true;
            }

            if( Category == EISCategoryName.UnityForm &&
                Action == EISActionType.Retrieve )
            {
                validCategoryAction = true;
            }

            if( Category == EISCategoryName.WorkView &&
                Action == EISActionType.Retrieve )
            {
                validCategoryAction = true;
            }

            if( Category == EISCategoryName.CustomQuery &&
                Action == EISActionType.Execute )
            {
                validCategoryAction = true;
            }
            else if( Category == EISCategoryName.WorkView &&
                     Action == EISActionType.UpdateClassification )
            {
                validCategoryAction = true;
            }

            return validCategoryAction;
        }
    }

    /// <summary>
    /// Gets whether the request keyword section with its add & remove keyword buttons should be displayed or not.
    /// </summary>
    public bool ShowRequestKeywords
    {
        get
        {
            // KeywordSet, CustomQuery and EForm pass with any action; Document needs
            // ReplaceKeywords or Search, UnityForm needs Create or Search, and WorkView needs
            // Create, Search or UpdateClassification. For example, Document with Retrieve is false
            // here but true in ShowResponseKeywords, while WorkView with UpdateClassification is
            // true in both.
            bool validCategoryAction = false;

            if( Category == EISCategoryName.KeywordSet || Category == EISCategoryName.CustomQuery ||
                Category == EISCategoryName.EForm )
            {
                validCategoryAction = true;
            }
            else if( Category == EISCategoryName.Document )
            {
                if( Action == EISActionType.ReplaceKeywords ||
                    Action == EISActionType.Search )
                {
                    validCategoryAction = true;
                }
            }
            else if( Category == EISCategoryName.UnityForm )
            {
                if( Action == EISActionType.Create ||
                    Action == EISActionType.Search )
                {
                    validCategoryAction = true;
                }
            }
            else if( Category == EISCategoryName.WorkView )
            {
                if( Action == EISActionType.Create ||
                    Action == EISActionType.Search ||
                    Action == EISActionType.UpdateClassification )
                {
                    validCategoryAction = true;
                }
            }

            return validCategoryAction;
        }
    }

    /// <summary>
    /// Gets the ObjectID of the EIS Web Operation.
    /// </summary>
    public long ObjectID => dataObject.objectid;

    /// <summary>
    /// Gets or sets the SubObjectID of the EIS Web Operation.
    /// </summary>
    public long SubObjectID
    {
        // GetCategoryObjectNameAsync uses this value as the workflow queue ID, and as the WorkView
        // class ID for UpdateClassification.
        get => dataObject.subobjectid;
        set => SetDataObjectProperty( dataObject.subobjectid, value,
            v => dataObject.subobjectid = v, BindingEventArgs.SubObjectID );
    }

    /// <summary>
    /// Gets an async reference to the category object's name.
    /// </summary>
    public NotifyTaskCompletion<string> CategoryObjectNameAsync =>
        new( GetCategoryObjectNameAsync( CancellationToken.None ) );

    /// <summary>
    /// Gets whether the operation is a multimethod operation or not.
    /// </summary>
    public bool IsMultiMethodOperation => Action == EISActionType.MultiMethod;

    /// <summary>
    /// Gets whether the operation is an additional method per service operation or not.
    /// </summary>
    public bool IsAdditionalMethodPerService => Action == EISActionType.MultiMethod;

    /// <summary>
    /// Gets whether the operation is an OnRamp operation.
    /// </summary>
    public bool IsOnRamp => Category == EISCategoryName.OnRamp;

    #region BindingEvent Args

    /// <summary>
    /// Each field is created once from a property expression and passed to SetDataObjectProperty by
    /// the matching setter, so all property change events reuse these instances.
    /// </summary>
    public class BindingEventArgs : RepositoryItemBindingEventArgs
    {
        public static readonly PropertyChangedEventArgs EISGWWebOperationName =
            PropertyHelper.CreateEventArg<EISGWOperation, string>( o => o.EISGWWebOperationName );

        public static readonly PropertyChangedEventArgs CanonicalName =
            PropertyHelper.CreateEventArg<EISGWOperation, string>( o => o.CanonicalName );

        public static readonly PropertyChangedEventArgs SubObjectID =
            PropertyHelper.CreateEventArg<EISGWOperation, long>( o => o.SubObjectID );
    }

    #endregion

    public enum OperationObjectType
    {
        Document = 1,
        CustomQuery = 2,
        EForm = 3,
        UnityForm = 4
    }

    public enum OperationObjectTypeNum
    {
        Update = 1,
        Create = 2,
        Delete = 3,
        Execute = 4
    }

    /// <summary>
    /// Bits of a long-valued flags column; CreateAsync writes 1, the same value as IsResponse.
    /// </summary>
    public enum OperationFlags : long
    {
        IsResponse = 0b1,
        Deployed = 0b10 // Not currently in use. EIS webservices do not need to be deployed.
    }

    /// <summary>
    /// Returns at most one entry. With CanonicalName "GetDoc" and a MultiMethod action the list is
    /// ["GetDoc/AdditionalMethodPerService"], since the enum's ToString gives the member name. Any
    /// other action gives an empty list.
    /// </summary>
    internal IEnumerable<string> GetAdditionalMethodList()
    {
        var methodList = new List<string>();

        if( Action == EISActionType.MultiMethod )
        {
            methodList.Add( $"{CanonicalName}/{EISActionType.AdditionalMethodPerService.ToString()}" );
        }

        return methodList;
    }

    /// <summary>
    /// Builds the three kinds of rows in memory, creates the item through the factory, calls
    /// OnCreated and then adds the item to the repository. The operation number allocated for the
    /// main row is copied into the link row and every keyword row so that all of them agree before
    /// the first save.
    /// </summary>
    internal static async Task<EISGWOperation> CreateAsync(
        Repository repository,
        EISGWWebService eisWebService,
        string canonicalOperationName,
        string displayName,
        long objectType,
        long objectID,
        long subobjectID,
        long action,
        IEnumerable<eisgwopitem>? operationItemList,
        CancellationToken cancellation )
    {
        var rm = new RepositoryItemData();

        // Add the eisgwoperation
        var eisgwoperation = new eisgwoperation()
        {
            eisgwoperationnum = repository.AllocateNewID( RepositoryItemType.EISGWOperation ),
            eisgwversion = 1,
            weboperationname = displayName,
            canonicalname = canonicalOperationName,
            flags = 1,
            operationtypenum = action,
            objecttype = objectType,
            objectid = objectID,
            subobjectid = subobjectID
        };
        // The main row goes under the empty key, which is where the base class finds dataObject.
        rm.AddDataObject( eisgwoperation, "" );

        // Add the eisgwopitem if there's any
        if( operationItemList is not null &&
            operationItemList.Any() )
        {
            // A null or empty operationItemList adds no "OPITEMS" rows, which leaves HasKeywords
            // false and Keywords null.
            var itemlist = new List<eisgwopitem>();

            foreach( var opitem in operationItemList )
            {
                // The operation number is set on the object returned by Clone, not on opitem
                // itself; the cast requires Clone to return an eisgwopitem.
                var cloneOpItem = ( eisgwopitem )opitem.Clone();
                cloneOpItem.eisgwoperationnum = eisgwoperation.eisgwoperationnum;
                itemlist.Add( cloneOpItem );
            }

            rm.AddDataObjects( itemlist, "OPITEMS" );
        }

        // Add the eisgwwebsvcxoperation
        var eisgwwebsvcxoperation = new eisgwwebsvcxoperation()
        {
            eiswebservicenum = eisWebService.ID.DatabaseID,
            eisgwoperationnum = eisgwoperation.eisgwoperationnum,
            seqnum = 1
        };
        // The link row starts with the web service's current DatabaseID and seqnum 1.
        // OnRepositorySavedOverrideAsync later replaces the web service number with the value
        // returned by GetUpdatedDatabaseIDAsync.
        rm.AddDataObject( eisgwwebsvcxoperation, "WEBSERVICE" );

        rm.SetProperty( "CanConfigure", true );
        
        // The factory is the only way to construct this type, because the constructor is marked
        // Obsolete with error set to true and a direct new would not compile.
        var createdItem = await RepositoryItemFactory.CreateAsync<EISGWOperation>( repository,
            RepositoryItemType.EISGWOperation, rm, cancellation );

        // OnCreated runs before the item is added to the repository.
        createdItem.OnCreated();

        await repository.AddRepositoryItemAsync( createdItem );

        return createdItem;
    }

    internal async Task AttachEISOnRampOptionsAsync(
        EISGWOnRampOptions onrampOptions,
        CancellationToken cancellation )
    {
        // The options must already point back to this operation, checked with !=. Otherwise the
        // attach is refused with a localized message naming the options ID and this operation.
        if( await onrampOptions.GetEISGWOperationAsync( cancellation ) != this )
        {
            throw new Exception(
                Strings.GetString( "STR_OS_ONRAMP_DOES_NOT_REFERENCE_OPERATION", onrampOptions.ID, Name ) );
        }

        // A false result from TryAddChildAsync becomes an exception instead of a silent no-op.
        bool addSuccess = await Repository.RelationshipManager.TryAddChildAsync( this, onrampOptions,
            RelationshipKeys.EIS.GWWebOperation.GWOnRampOptions, cancellation );
        if( !addSuccess )
        {
            throw new Exception(
                Strings.GetString( "STR_OS_CANNOT_INSERT_DUPLICATE_ONRAMP_IN_THE_OPERATION ",
                    onrampOptions.ID, Name ) );
        }
    }

    /// <summary>
    /// Resolves the web service synchronously through the EISGWWebService property. When it is
    /// null, the method returns without removing anything.
    /// </summary>
    internal static async Task DeleteAsync( EISGWOperation webOperation )
    {
        var repository = webOperation.Repository;
        var webService = webOperation.EISGWWebService;

        if( webService is not null )
        {
            // Detaching only happens when the web service still lists this operation.
            if( webService.EISGWOperations.Contains( webOperation ) )
            {
                await webService.DetachEISWebOperationAsync( webOperation );
            }

            // Descendants are copied into an array first, so the removals run over a fixed list.
            // They are removed before the operation itself.
            var disposeItems = webOperation.GetDecendants().ToArray();
            foreach( var disposeItem in disposeItems )
            {
                await repository.RemoveRepositoryItemAsync( disposeItem );
            }

            await repository.RemoveRepositoryItemAsync( webOperation );
        }
    }

    /// <summary>
    /// Gets the name of the EIS operations category object as a string.
    /// </summary>
    private async Task<string> GetCategoryObjectNameAsync( CancellationToken cancellation )
    {
        // An empty string is returned for categories with no case below, and for MessageItem or
        // OnRamp operations whose action is not one of those tested.
        string eisCategoryName = "";
        var eisCategory = Category;

        switch( eisCategory )
        {
            //Keyword Set
            case EISCategoryName.KeywordSet:
                eisCategoryName = KeywordSet
                    .FromID( Repository, new ItemID( RepositoryItemType.KeywordSet, ObjectID ) ).Name;
                break;

            //Custom Query
            case EISCategoryName.CustomQuery:
                eisCategoryName = ( await CustomQuery.FromIDAsync( Repository,
                    new ItemID( RepositoryItemType.CustomQuery, ObjectID ), cancellation ) ).Name;
                break;

            //Document
            case EISCategoryName.Document:
            // Document and EForm both resolve ObjectID as a DocumentType.
            case EISCategoryName.EForm:
                eisCategoryName = ( await DocumentType.FromIDAsync( Repository,
                    new ItemID( RepositoryItemType.DocumentType, ObjectID ), cancellation ) ).Name;
                break;

            //Unity Script
            case EISCategoryName.UnityScript:
                eisCategoryName = UnityScript
                    .FromID( Repository, new ItemID( RepositoryItemType.UnityScript, ObjectID ) ).Name;
                break;
            //Unity Form
            case EISCategoryName.UnityForm:
                eisCategoryName = UnityForm.FromID( Repository, new ItemID( RepositoryItemType.UnityForm, ObjectID ) )
                    .Name;
                break;
            case EISCategoryName.WorkFlow:
                // For workflow, SubObjectID is the queue and ObjectID the task list. Task
                // "Approve" in queue "Intake" gives "Approve (Intake)".
                WFQueue queue = await WFQueue.FromIDAsync( Repository,
                    new ItemID( RepositoryItemType.WFQueue, SubObjectID ) );
                string queueName = queue.Name;
                string taskName = WFTaskList.FromID( Repository, new ItemID( RepositoryItemType.WFTaskList, ObjectID ) )
                    .Name;
                eisCategoryName = $"{taskName} ({queueName})";
                break;
            case EISCategoryName.WorkView:
                {
                    // UpdateClassification names the class held in SubObjectID; every other
                    // WorkView action uses ObjectID.
                    if( Action == EISActionType.UpdateClassification )
                    {
                        eisCategoryName =
                            WVClass.FromID( Repository, new ItemID( RepositoryItemType.WVClass, SubObjectID ) ).Name;
                    }
                    else
                    {
                        eisCategoryName =
                            WVClass.FromID( Repository, new ItemID( RepositoryItemType.WVClass, ObjectID ) ).Name;
                    }

                    break;
                }

            case EISCategoryName.MessageItem:
                if( Action == EISActionType.WaitForIncomingMessage )
                {
                    eisCategoryName =
                        ( await EISMessagingType.FromIDAsync( Repository,
                            new ItemID( RepositoryItemType.EISMessagingType, ObjectID ), cancellation ) ).Name;
                }

                break;

            case EISCategoryName.OnRamp:
                if( Action == EISActionType.OnRampProcessing ||
                    Action == EISActionType.OnRampPassiveRouting ||
                    Action == EISActionType.OnRampQueueRouting )
                {
                    // An ObjectID of 0 is not looked up; the localized string for any message item
                    // type is used instead.
                    eisCategoryName = ObjectID == 0
                        ? Strings.GetString( "STR_RC_ANY_MESSAGEITEMTYPE" )
                        : ( await EISMessageItemType.FromIDAsync( Repository,
                            new ItemID( RepositoryItemType.EISMessageItemType, ObjectID ), cancellation ) ).Name;
                }

                break;
        }

        return eisCategoryName;
    }


    /// <summary>
    /// Determines whether there are any other items that contain the same name
    /// </summary>
    /// <param name="repository">The repository to search</param>
    /// <param name="name">The name of the operation</param>
    public static async Task<bool> IsNameInUseAsync(
        Repository repository,
        IEnumerable<ItemID> webServiceIDList,
        RepositoryItem? ignoreItem,
        string name,
        CancellationToken cancellation )
    {
        // The search is limited to operations under the given web service IDs.
        var matchedItems =
            await repository.TryGetItemsAsync<RepositoryItem>( name, RepositoryItemType.EISGWOperation,
                webServiceIDList, cancellation );

        // Returns false when nothing matches or when every match is ignoreItem. For example,
        // matches [A] with ignoreItem A gives false, [A, B] with ignoreItem A gives true, and one
        // match with a null ignoreItem gives true.
        return !( matchedItems.Length == 0 || ( ignoreItem != null &&
                                                matchedItems.All( o => o.ID == ignoreItem.ID ) ) );
    }

    /// <summary>
    /// Checks relationship parents, not the "WEBSERVICE" link row that EISGWWebService reads.
    /// </summary>
    public bool IsOrphaned()
    {
        return !GetParents( RepositoryItemType.EISGWWebService ).Any();
    }

    public async Task<ScopedToIdList> GetScopedToAsync( CancellationToken cancellation )
    {
        // The scope is empty when the web service cannot be loaded or the link holds ItemID.None;
        // otherwise it holds the single web service ID.
        return ( await GetEISGWWebServiceAsync( cancellation ) ) is null || EISWebServiceID == ItemID.None
            ? ScopedToIdList.Empty
            : new ScopedToIdList( EISWebServiceID );
    }

    protected override Task OnModifiedExistingItemOverrideAsync( ChangeType changeType, string? propertyName,
        CancellationToken cancellation )
    {
        // Any change to an existing item, of whatever change type or property, queues the same
        // update command.
        return Repository.ExecuteCommandAsync( new UpdateEISGWWebOperationCommand( this ), cancellation );
    }

    protected override async Task OnRepositorySavedOverrideAsync( PostRepositorySaveContext postSaveCtx )
    {
        var webServiceXOperation =
            RepositoryItemData.GetDataObject<eisgwwebsvcxoperation>( "WEBSERVICE" );
        // The stored web service number is mapped through GetUpdatedDatabaseIDAsync, and the
        // result is written back to the link row.
        long updatedDatabaseID =
            await GetUpdatedDatabaseIDAsync( RepositoryItemType.EISGWWebService,
                RepositoryItemData.GetDataObject<eisgwwebsvcxoperation>( "WEBSERVICE" )
                    .eiswebservicenum );
        webServiceXOperation.eiswebservicenum = updatedDatabaseID;

        // The link row and every keyword row take this operation's current number, so they stay
        // tied to the operation after the save.
        RepositoryItemData.GetDataObject<eisgwwebsvcxoperation>( "WEBSERVICE" ).eisgwoperationnum =
            dataObject.eisgwoperationnum;

        foreach( var eisgwopitem in RepositoryItemData.GetDataObjects<eisgwopitem>( "OPITEMS" ) )
        {
            eisgwopitem.eisgwoperationnum = dataObject.eisgwoperationnum;
        }
    }
}
