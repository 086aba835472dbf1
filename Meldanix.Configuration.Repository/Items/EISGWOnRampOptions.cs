/*
 * Wraps one row of the eisgwonrampoptions table as a repository item and exposes its columns as
 * typed properties, where most ID columns read a stored 0 as ItemID.None. Writes go through
 * SetDataObjectProperty, each tagged with an entry from the nested BindingEventArgs. Three
 * internal CreateAsync overloads fill a new row: an ID from the repository, ItemIDs mapped so None
 * becomes 0, and flags built by setFlags. Each then builds the item with RepositoryItemFactory,
 * calls OnCreated and adds it to the repository. After a save, OnRepositorySavedOverrideAsync
 * remaps the stored IDs, and each modification runs an UpdateEISGWOnRampOptionsCommand.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Repository item that represents a database row in the eisgwonrampoptions
    /// table.
    /// </summary>
    [RepositoryItem(RepositoryItemType.EISOnRampOptions)]
    [RepositoryItemScopedTo(RepositoryItemType.EISOperation)]
    public class EISGWOnRampOptions : RepositoryItem<FenteLor.eisgwonrampoptions>,
        Interfaces.IEISWebOperationScope
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="EISGWOnRampOptions"/> for the
        /// given repository.
        /// </summary>
        /// <param name="repository">The repository that owns this item.</param>
        /// <param name="itemType">The enumerated repository type.</param>
        /// <param name="itemData">
        /// The data used to create this item. Should contain a dataObject of type
        /// eisgwonrampoptions.
        /// </param>
        [System.Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public EISGWOnRampOptions( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData ) :
            base( repository, itemType, itemData, eisgwonrampoptions.Columns.EISONRAMPOPTNSNUM, null )
        {
        }

        /// <summary>
        /// Resolves the owning EIS operation by passing EISOperationID to
        /// EISGWOperation.FromIDAsync; GetScopedToAsync uses the result to decide whether this item
        /// has a scope.
        /// </summary>
        public System.Threading.Tasks.Task<EISGWOperation> GetEISGWOperationAsync(CancellationToken cancellation)
        {
            return EISGWOperation.FromIDAsync(Repository, EISOperationID, cancellation);
        }

        /// <summary>
        /// Gets the EIS operation ID for this OnRamp. Will be <see cref="Meldanix.Common.Core.Configuration.ItemID.None"/> if this is not an EIS OnRamp
        /// </summary>
        public ItemID EISOperationID
        {
            get 
            {
                // Unlike the other ID getters there is no explicit zero check here; a 0 in
                // eisgwoperationnum is handed to GetDataObjectPropertyAsItemID as is.
                return GetDataObjectPropertyAsItemID( RepositoryItemType.EISOperation, dataObject.eisgwoperationnum ); 
            }
        }

        /// <summary>
        /// Gets or sets the message item Type ID for this on-ramp.
        /// </summary>
        public ItemID DefaultMsgItemTypeID
        {
            get 
            {
                // A 0 in the column means no default message type is chosen, so it is reported as
                // ItemID.None instead of being converted as database ID 0.
                if( dataObject.defaultmsgitemtypenum == 0 )
                {
                    return ItemID.None;
                }
                return GetDataObjectPropertyAsItemID( RepositoryItemType.MessageType, dataObject.defaultmsgitemtypenum ); 
            }
            set
            {
                // SetDataObjectProperty gets the current column value, the new ItemID, a lambda
                // that writes the converted value back to the row, and the event args that name
                // the changed property.
                SetDataObjectProperty( dataObject.defaultmsgitemtypenum, value,
                                       v => dataObject.defaultmsgitemtypenum = v,
                                       BindingEventArgs.DefaultMsgItemTypeID );
            }
        }

        /// <summary>
        /// Sets the message Life Cycle for the given eisGWOnRamp.
        /// </summary>
        public ItemID MessageLifeCycleID
        {
            get
            {
                // Same zero-means-unset rule as DefaultMsgItemTypeID: lcnum 0 reads as ItemID.None
                // and any other value as a LifeCycle ID.
                if( dataObject.lcnum == 0 )
                {
                    return ItemID.None;
                }
                return GetDataObjectPropertyAsItemID( RepositoryItemType.LifeCycle, dataObject.lcnum );
            }
            set
            {
                SetDataObjectProperty( dataObject.lcnum, value,
                                       v => dataObject.lcnum = v,
                                       BindingEventArgs.MessageLifeCycleID );
            }
        }

        /// <summary>
        /// Sets the normalize script ID for the given eisGWOnRamp.
        /// </summary>
        public ItemID NormalizeScriptID
        {
            get
            {
                // normalizescriptid 0 reads as ItemID.None; any other value is read as a WFScript
                // ID.
                if( dataObject.normalizescriptid == 0 )
                {
                    return ItemID.None;
                }
                return GetDataObjectPropertyAsItemID( RepositoryItemType.WFScript, dataObject.normalizescriptid );
            }
            set
            {
                SetDataObjectProperty( dataObject.normalizescriptid, value,
                                       v => dataObject.normalizescriptid = v,
                                       BindingEventArgs.NormalizeScriptID );
            }
        }

        /// <summary>
        /// Sets the non XML message item type for the given eisGWOnRamp.
        /// </summary>
        public ItemID NonXMLMessageItemTypeID
        {
            get
            {
                // nonxmlmsgitemtypenum 0 reads as ItemID.None; any other value is read as a
                // MessageType ID, the same item type as DefaultMsgItemTypeID.
                if( dataObject.nonxmlmsgitemtypenum == 0 )
                {
                    return ItemID.None;
                }
                return GetDataObjectPropertyAsItemID( RepositoryItemType.MessageType, dataObject.nonxmlmsgitemtypenum );
            }
            set
            {
                SetDataObjectProperty( dataObject.nonxmlmsgitemtypenum, value,
                                       v => dataObject.nonxmlmsgitemtypenum = v,
                                       BindingEventArgs.NonXmlMsgItemTypeID );
            }
        }

        /// <summary>
        /// Sets the ObjectID for the given eisGWOnRamp.
        /// </summary>
        public ItemID ObjectID
        {
            get
            {
                // objectid is only read as an EISRepositoryItem ID when ObjectType is
                // Repository_EISREPOSITORYOBJECTS; for any other category the getter returns None
                // even if objectid is non-zero. The setter writes objectid whatever ObjectType is,
                // so such a value reads back as None.
                if( ObjectType == EISCategoryName.Repository_EISREPOSITORYOBJECTS )
                {
                    return GetDataObjectPropertyAsItemID( RepositoryItemType.EISRepositoryItem, dataObject.objectid );
                }
                return ItemID.None;
            }
            set
            {
                SetDataObjectProperty( dataObject.objectid, value,
                    v => dataObject.objectid = v,
                    BindingEventArgs.ObjectID );
            }
        }

        /// <summary>
        /// Gets the ObjectType for the given eisGWOnRamp.
        /// </summary>
        public EISCategoryName ObjectType
        {
            get
            {
                // The stored long is cast straight to the enum, so a value with no matching member
                // passes through unchanged. There is no setter; of the code here, only the third
                // CreateAsync overload assigns objecttype.
                return (EISCategoryName) dataObject.objecttype;
            }
        }

        /// <summary>
        ///     AutoConverter options for the event message
        /// </summary>
        public AutoConverterType AutoTransform
        {
            // The converter kind is stored as a long in convertertype. It is independent of the
            // UseAutoTransform bit in flags, which the create overloads set separately.
            get => (AutoConverterType)dataObject.convertertype;
            set => SetDataObjectProperty(dataObject.convertertype, (long)value,
                v => dataObject.convertertype = v,
                BindingEventArgs.OnRampAutoTransform);
        }

        /// <summary>
        /// Gets or sets the flags for this on-ramp.
        /// </summary>
        public long Flags
        {
            get
            {
                // The raw bit field read by IsSystemEvent, IsLifeCycle, IsMsgPropertiesSupported
                // and UseAutoTransform. Assigning it replaces every bit at once.
                return dataObject.flags;
            }
            set
            {
                SetDataObjectProperty( dataObject.flags, value,
                                       v => dataObject.flags = v,
                                       BindingEventArgs.EisOnRampFlagValue );
            }
        }

        /// <summary>
        /// The getter returns the resolved display name from GetNameAsync, while the setter writes
        /// only the onrampname column. When an operation is linked, the value read back can
        /// therefore differ from the value just set.
        /// </summary>
        public string OnRampName
        {
            get
            {
                // Blocks the calling thread until GetNameAsync finishes, because resolving the
                // name may need an awaited repository lookup.
                return AsyncUtils.RunSynchronously( async () => await GetNameAsync() );
            }
            set
            {
                // The name column is compared with StringComparison.CurrentCulture when the new
                // value is checked against the current one.
                SetDataObjectProperty(dataObject.onrampname, value, StringComparison.CurrentCulture,
                    v => dataObject.onrampname = v, BindingEventArgs.EisOnRampName);
            }
        }

        /// <summary>
        /// True because GetNameAsync may have to await a lookup of the linked operation.
        /// </summary>
        public override bool NameRequiresAsync => true;

        public async override Task<string> GetNameAsync()
        {
            string name = dataObject.onrampname;
            // The operation's name replaces the stored onrampname when an operation is linked and
            // objecttype is not 13. Example: eisgwoperationnum 5 with objecttype 0 returns
            // operation 5's name; eisgwoperationnum 0 returns onrampname.
            if (dataObject.eisgwoperationnum != 0 && dataObject.objecttype != 13)
            {
                var item = await Repository.TryGetRepositoryItemAsync<EISGWOperation>(RepositoryItemType.EISOperation, dataObject.eisgwoperationnum);
                // If the linked operation cannot be found, an empty string is returned rather than
                // the stored onrampname.
                if (item is null) return string.Empty;
                name = await item.GetNameAsync();
            }
            return name;
        }

        /// <summary>
        /// Gets whether or not the EIS On-Ramp represents system event.
        /// </summary>
        public bool IsSystemEvent => FlagUtility.IsFlagSet( dataObject.flags, EISGWOnRampFlags.MessageItemTypeSystemEvent );

        /// <summary>
        /// Gets whether or not the EIS On-Ramp represents a life cycle event.
        /// </summary>
        public bool IsLifeCycle => FlagUtility.IsFlagSet( dataObject.flags, EISGWOnRampFlags.MessageItemTypeLifeCycle );

        /// <summary>
        /// Gets whether or not the EIS On-Ramp supports message properties.
        /// </summary>
        public bool IsMsgPropertiesSupported => FlagUtility.IsFlagSet( dataObject.flags, EISGWOnRampFlags.SupportMsgProperties );
        
        /// <summary>
        /// Set by the first two CreateAsync overloads when useAutoTransform is true, or through the
        /// Flags setter.
        /// </summary>
        public bool UseAutoTransform => FlagUtility.IsFlagSet(dataObject.flags, EISGWOnRampFlags.UseAutoTransform);

        /// <summary>
        /// Synchronous wrapper that blocks on GetWFEventAsync and passes no cancellation token.
        /// </summary>
        public IEnumerable<WFEvent> WFEvent => AsyncUtils.RunSynchronously(async () => await GetWFEventAsync(CancellationToken.None));

        /// <summary>
        /// The workflow events are looked up as parents of this item in the repository's
        /// relationship manager, not read from a column.
        /// </summary>
        public Task<IEnumerable<WFEvent>> GetWFEventAsync(CancellationToken cancellation) => Repository.RelationshipManager.GetAllParentsAsync<WFEvent>(this, cancellation);

        /// <summary>
        /// Gets the list of ItemIDs that this item is scoped to.
        /// </summary>
        async public Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            // The operation lookup runs first; the list is empty if it returns null or the ID is
            // None, and otherwise holds just the operation ID.
            if (await GetEISGWOperationAsync(cancellation) == null ||
                this.EISOperationID == ItemID.None)
            {
                return ScopedToIdList.Empty;
            }

            return new ScopedToIdList(this.EISOperationID);
        }

        /// <summary>
        /// Checks if this item is scoped to anything, and returns "true" if not.
        /// </summary>
        public bool IsOrphaned()
        {
            // Reads parent relationships of type EISOperation, not the eisgwoperationnum column
            // that GetScopedToAsync relies on.
            return !GetParents( RepositoryItemType.EISOperation ).Any();
        }

        /// <summary>
        /// Gets a list of all EIS On-Ramps stored in the repository.
        /// </summary>
        public static Task<RepositoryItemList<EISGWOnRampOptions>> GetAllOnRampOptionsListAsync(Repository repository,
            CancellationToken cancellation)
        {
            // Fetches every item of type EISOnRampOptions from the given repository, whatever its
            // operation or name.
            return repository.GetAllItemsAsync<EISGWOnRampOptions>(RepositoryItemType.EISOnRampOptions, cancellation);
        }

        public async static Task<bool> IsNameInUseAsync(Repository repository, RepositoryItem ignoreItem, string name, CancellationToken cancellation)
        {
            var existingItems = await repository.TryGetItemsAsync<EISGWOnRampOptions>(name, RepositoryItemType.EISOnRampOptions, cancellation);
            // With no ignoreItem, any match means the name is in use. Otherwise at least one match
            // must have a different ID. Example: if the only match is ignoreItem, the result is
            // false; if ignoreItem and one other item match, it is true.
            return existingItems.Length > 0 && (ignoreItem == null || existingItems.Any(o => o.ID != ignoreItem.ID));
        }

        public async Task<bool> IsOnRampNameInUse(Repository repository, string name, CancellationToken cancellation)
        {
            var existingItems = await repository.TryGetItemsAsync<EISGWOnRampOptions>(name, RepositoryItemType.EISOnRampOptions, cancellation);
            // Has no item to ignore, so a match on this instance itself also counts. A null result
            // from the lookup is treated as no match.
            return existingItems != null && existingItems.Any();
        }
        public override bool AllowRetrievalByName
        {
            get
            {
                // Only on-ramps whose eisgwoperationnum is 0 or less can be fetched by name. Those
                // with a linked operation show that operation's name.
                if (dataObject.eisgwoperationnum > 0) return false;
                else return true;
            }
        }
        /// <summary>
        /// Builds an on-ramp tied to an operation. It sets no name, default message type, object ID
        /// or object type, and always passes false for message-property support to setFlags.
        /// </summary>
        internal static async Task<EISGWOnRampOptions> CreateAsync(Repository repository,
                ItemID eisGWOperationID,
                ItemID msgLifeCycleID,
                ItemID normalizeScriptID,
                ItemID nonXmlMessageItemTypeID,
                AutoConverterType onrampAutoTransform,
                bool useAutoTransform,
                CancellationToken cancellation)
        {
            var itemData = new RepositoryItemData();
            var dataObject = new eisgwonrampoptions();
            // This ID is allocated before save; OnRepositorySavedOverrideAsync later replaces it
            // through GetUpdatedDatabaseIDAsync.
            dataObject.eisonrampoptnsnum = repository.AllocateNewID(RepositoryItemType.EISOnRampOptions);
            dataObject.eisgwoperationnum = eisGWOperationID == ItemID.None ? 0 : eisGWOperationID.DatabaseID;
            dataObject.lcnum = msgLifeCycleID == ItemID.None ? 0 : msgLifeCycleID.DatabaseID;
            dataObject.normalizescriptid = normalizeScriptID == ItemID.None ? 0 : normalizeScriptID.DatabaseID;
            dataObject.nonxmlmsgitemtypenum = nonXmlMessageItemTypeID == ItemID.None ? 0 : nonXmlMessageItemTypeID.DatabaseID;
            // setFlags assigns a fresh value, so it must run before the UseAutoTransform bit is
            // added on the next lines. In the other order the bit would be lost.
            dataObject.flags = setFlags( msgLifeCycleID, false );
            dataObject.convertertype = (long)onrampAutoTransform;
            if (useAutoTransform) dataObject.flags = FlagUtility.SetFlag(dataObject.flags, EISGWOnRampFlags.UseAutoTransform, true);
            // The row is added under an empty key before the item is built from itemData.
            itemData.AddDataObject( dataObject, "" );
            var item = await RepositoryItemFactory.CreateAsync<EISGWOnRampOptions>( repository, RepositoryItemType.EISOnRampOptions, itemData, cancellation );
            // OnCreated runs on the factory-built item before it is registered with the repository
            // on the next line.
            item.OnCreated();
            await repository.AddRepositoryItemAsync( item );
            return item;
        }

        /// <summary>
        /// Builds an on-ramp with no operation (eisgwoperationnum 0) and its own name. GetNameAsync
        /// therefore returns onrampname, and AllowRetrievalByName is true for it.
        /// </summary>
        internal static async Task<EISGWOnRampOptions> CreateAsync(Repository repository,
                ItemID msgLifeCycleID,
                bool isMsgPropertiesSupported,
                ItemID normalizeScriptID,
                ItemID nonXmlMessageItemTypeID,
                ItemID defaultMessageItemTypeID,
                string onRampName,
                AutoConverterType onrampAutoTransform,
                bool useAutoTransform,
                CancellationToken cancellation)
        {
            var itemData = new RepositoryItemData();
            var dataObject = new eisgwonrampoptions();
            dataObject.eisonrampoptnsnum = repository.AllocateNewID(RepositoryItemType.EISOnRampOptions);
            dataObject.eisgwoperationnum = 0;
            dataObject.lcnum = msgLifeCycleID == ItemID.None ? 0 : msgLifeCycleID.DatabaseID;
            dataObject.normalizescriptid = normalizeScriptID == ItemID.None ? 0 : normalizeScriptID.DatabaseID;
            dataObject.nonxmlmsgitemtypenum = nonXmlMessageItemTypeID == ItemID.None ? 0 : nonXmlMessageItemTypeID.DatabaseID;
            dataObject.flags = setFlags( msgLifeCycleID, isMsgPropertiesSupported );
            dataObject.onrampname = onRampName;
            dataObject.defaultmsgitemtypenum = defaultMessageItemTypeID == ItemID.None ? 0 : defaultMessageItemTypeID.DatabaseID;
            dataObject.convertertype = (long)onrampAutoTransform;
            if (useAutoTransform) dataObject.flags = FlagUtility.SetFlag(dataObject.flags, EISGWOnRampFlags.UseAutoTransform, true);
            itemData.AddDataObject( dataObject, "" );
            var item = await RepositoryItemFactory.CreateAsync<EISGWOnRampOptions>( repository, RepositoryItemType.EISOnRampOptions, itemData, cancellation );
            item.OnCreated();
            await repository.AddRepositoryItemAsync( item );
            return item;
        }

        /// <summary>
        /// Exactly one of the LifeCycle and SystemEvent bits is set, chosen by whether a life cycle
        /// is given. Example: a life cycle ID with isMsgPropertiesSupported true sets the LifeCycle
        /// and SupportMsgProperties bits; None with false sets only the SystemEvent bit.
        /// </summary>
        private static long setFlags( ItemID msgLifeCycleID, bool isMsgPropertiesSupported )
        {
            long flags = 0;
            if( msgLifeCycleID != ItemID.None )
            {
                flags = FlagUtility.SetFlag( flags, EISGWOnRampFlags.MessageItemTypeLifeCycle, true );
            }
            else
            {
                flags = FlagUtility.SetFlag( flags, EISGWOnRampFlags.MessageItemTypeSystemEvent, true );
            }
            if( isMsgPropertiesSupported )
            {
                flags = FlagUtility.SetFlag( flags, EISGWOnRampFlags.SupportMsgProperties, true );
            }
            return flags;
        }

        /// <summary>
        /// Creates an on-ramp bound to an object: objectid and objecttype are set from the
        /// arguments. Normalize script, non-XML message type, converter type and the
        /// UseAutoTransform bit are not assigned.
        /// </summary>
        internal static async Task<EISGWOnRampOptions> CreateAsync(Repository repository,
                ItemID eisgwoperationID,
                ItemID msgLifeCycleID,
                bool isMsgPropertiesSupported,
                ItemID defaultMessageItemTypeID,
                string onRampName,
                long objectID,
                EISCategoryName eisCategoryName,
                CancellationToken cancellation)
        {
            var itemData = new RepositoryItemData();
            var dataObject = new eisgwonrampoptions();
            dataObject.eisonrampoptnsnum = repository.AllocateNewID( RepositoryItemType.EISOnRampOptions );
            dataObject.eisgwoperationnum = eisgwoperationID == ItemID.None ? 0 : eisgwoperationID.DatabaseID;
            dataObject.lcnum = msgLifeCycleID == ItemID.None ? 0 : msgLifeCycleID.DatabaseID;
            dataObject.flags = setFlags( msgLifeCycleID, isMsgPropertiesSupported );
            dataObject.onrampname = onRampName;
            dataObject.defaultmsgitemtypenum = defaultMessageItemTypeID == ItemID.None ? 0 : defaultMessageItemTypeID.DatabaseID;
            dataObject.objectid = objectID;
            // Stores the category as its long value; ObjectType casts it back, and GetNameAsync
            // and the post-save remap branch on it.
            dataObject.objecttype = (long)eisCategoryName;
            itemData.AddDataObject( dataObject, "" );
            var item = await RepositoryItemFactory.CreateAsync<EISGWOnRampOptions>( repository, RepositoryItemType.EISOnRampOptions, itemData, cancellation );
            item.OnCreated();
            await repository.AddRepositoryItemAsync( item );
            return item;
        }

        internal static async Task DeleteAsync(EISGWOnRampOptions eisOnRamp)
        {
            // Removal goes through the repository that owns the item.
            await eisOnRamp.Repository.RemoveRepositoryItemAsync(eisOnRamp);
        }

        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // The base post-save handling runs first, before this row's IDs are remapped.
            await base.OnRepositorySavedOverrideAsync(postSaveCtx);

            // Replaces the pre-save ID from AllocateNewID with the one returned by
            // GetUpdatedDatabaseIDAsync.
            dataObject.eisonrampoptnsnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.EISOnRampOptions, dataObject.eisonrampoptnsnum);

            // The operation column is remapped as an EISOperation ID only when an operation is set
            // and objecttype is 0.
            if (dataObject.eisgwoperationnum != 0 &&
                dataObject.objecttype == 0)
            {
                dataObject.eisgwoperationnum = await GetUpdatedDatabaseIDAsync(
                    RepositoryItemType.EISOperation,
                    dataObject.eisgwoperationnum);
            }
            // The default message type column is remapped with no zero check, unlike the guarded
            // remaps around it.
            dataObject.defaultmsgitemtypenum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.MessageType, dataObject.defaultmsgitemtypenum);

            // When both objectid and objecttype are positive, eisgwoperationnum is remapped as an
            // EISRWFolder ID and objectid is left as is. Example: objecttype 13, objectid 4,
            // eisgwoperationnum 7 skips the EISOperation remap above and takes this branch
            // instead.
            if (dataObject.objectid > 0 &&
                dataObject.objecttype > 0)
            {
                dataObject.eisgwoperationnum = await GetUpdatedDatabaseIDAsync(
                    RepositoryItemType.EISRWFolder,
                    dataObject.eisgwoperationnum);
            }
        }

        protected override Task OnModifiedOverrideAsync( ChangeType changeType,
            string propertyName,
            CancellationToken cancellation )
        {
            // Every change, whatever its changeType or propertyName, runs a new
            // UpdateEISGWOnRampOptionsCommand for this item through the repository.
            return this.Repository.ExecuteCommandAsync(
                new UpdateEISGWOnRampOptionsCommand( this ),
                cancellation );
        }

        /// <summary>
        /// Holds one shared PropertyChangedEventArgs per property, each built from a property
        /// expression. The setters pass these to SetDataObjectProperty to name what changed.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public BindingEventArgs()
            {
            }

            public static readonly PropertyChangedEventArgs MessageLifeCycleID = PropertyHelper.CreateEventArg<EISGWOnRampOptions, ItemID>( o => o.MessageLifeCycleID );
            public static readonly PropertyChangedEventArgs NormalizeScriptID = PropertyHelper.CreateEventArg<EISGWOnRampOptions, ItemID>( o => o.NormalizeScriptID );
            public static readonly PropertyChangedEventArgs NonXmlMsgItemTypeID = PropertyHelper.CreateEventArg<EISGWOnRampOptions, ItemID>( o => o.NonXMLMessageItemTypeID );
            public static readonly PropertyChangedEventArgs EisOnRampFlagValue = PropertyHelper.CreateEventArg<EISGWOnRampOptions, long>( o => o.Flags );
            /// <summary>
            /// Tied to OnRampName, whose getter returns the resolved name, while the setter that
            /// raises this event changes only the onrampname column.
            /// </summary>
            public static readonly PropertyChangedEventArgs EisOnRampName = PropertyHelper.CreateEventArg<EISGWOnRampOptions, string>( o => o.OnRampName );
            public static readonly PropertyChangedEventArgs DefaultMsgItemTypeID = PropertyHelper.CreateEventArg<EISGWOnRampOptions, ItemID>( o => o.DefaultMsgItemTypeID );
            public static readonly PropertyChangedEventArgs ObjectID = PropertyHelper.CreateEventArg<EISGWOnRampOptions, ItemID>( o => o.ObjectID );
            public static readonly PropertyChangedEventArgs ObjectType = PropertyHelper.CreateEventArg<EISGWOnRampOptions, EISCategoryName>( o => o.ObjectType );
            public static readonly PropertyChangedEventArgs OnRampAutoTransform = PropertyHelper.CreateEventArg<EISGWOnRampOptions, AutoConverterType>(o => o.AutoTransform);
        }
    }
}
