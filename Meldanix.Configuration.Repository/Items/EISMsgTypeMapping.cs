/*
 * Wraps one eismbmsgtypemapping data object as a repository item that belongs to an
 * EISMessagingType. CreateAsync fills a new data object with a freshly allocated ID and the
 * parent's database ID, builds the item through RepositoryItemFactory, calls OnCreated and then
 * adds it to the repository. Once the item exists, each modification runs an
 * UpdateEISMsgTypeMappingCommand. Uploaded blob text is kept in memory outside the data object and
 * cleared after the repository saves. DeleteAsync detaches the mapping from its parent before
 * removing it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Configuration.Repository.Commands.EISMessaging;
using Meldanix.Configuration.Repository.Items.Interfaces;
using FenteLor;
using Meldanix.Configuration.Repository.Items.Helpers;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.EISMsgTypeMapping)]
    [RepositoryItemScopedTo(RepositoryItemType.EISMessagingType)]
    public class EISMsgTypeMapping : RepositoryItem<eismbmsgtypemapping>, IEISMessagingTypeScope
    {
        #region BindingEvents

        /// <remarks>
        ///     Making these event fields public is easily misused; care should be taken
        ///     when invoking the event since other subscribers will also be notified.
        ///     Consider moving this logic within a protected method.
        /// </remarks>
        /// <note>
        ///     We don't want these to be a single event because we don't want events to be fired all the time
        ///     if the user enters data into more than a couple of textboxes
        /// </note>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Passed to the MsgTypeMappingsName setter so that binding listeners learn which
            /// property changed.
            /// </summary>
            public static readonly PropertyChangedEventArgs MsgTypeMappingsName =
                PropertyHelper.CreateEventArg<EISMsgTypeMapping, string>(o => o.MsgTypeMappingsName);
        }

        #endregion

        public const long MAXBLOBSIZE = 10240000;
        /// <summary>
        /// Pending upload text, held only in memory and reached through UploadBlobData.
        /// </summary>
        private string _newBlobData;

        #region Constructors

        /// <summary>
        /// The Obsolete error flag turns any direct call in source into a compile error, so
        /// instances come from RepositoryItemFactory.CreateAsync, as CreateAsync below does.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public EISMsgTypeMapping(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, eismbmsgtypemapping.Columns.EISMBMSGTYPMAPNUM, eismbmsgtypemapping.Columns.MAPPINGNAME)
        {
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Compares against the names of every mapping under the messaging type, ignoring case with
        /// invariant rules. For example, "ORDERS" matches an existing "Orders". There is no item to
        /// exclude, so an existing mapping's own name also counts as in use.
        /// </summary>
        public static async Task<bool> IsNameInUseAsync(Repository repository, ItemID msgTypeID, string name, CancellationToken cancellation)
        {
            var mappings = (await (await EISMessagingType.FromIDAsync(repository, msgTypeID, cancellation))
                .GetDecendantsAsync(new[] { RepositoryItemType.EISMsgTypeMapping }, cancellation))
                .Select(rp => rp as EISMsgTypeMapping)
                .Where(msgTypeMapping =>
                    string.Equals(msgTypeMapping.MsgTypeMappingsName, name, StringComparison.InvariantCultureIgnoreCase));
            // Where builds a lazy query, and Any is the call that actually enumerates the
            // descendants.
            if (mappings != null && mappings.Any())
            {
                return true;
            }

            return false;
        }

        public static Task<EISMsgTypeMapping> FromIDAsync(Repository repository, ItemID id)
        {
            return repository.TryGetRepositoryItemAsync<EISMsgTypeMapping>(id);
        }

        /// <summary>
        /// Uses CancellationToken.None, so callers cannot cancel this lookup.
        /// </summary>
        public static Task<EISMsgTypeMapping> FromNameAsync(Repository repository, string name)
        {
            return repository.TryGetFirstItemAsync<EISMsgTypeMapping>(name, RepositoryItemType.EISMsgTypeMapping, CancellationToken.None);
        }

        #endregion

        #region API

        public EISMessagingType EISMessagingType
        {
            // Runs the async lookup synchronously without a cancellation token; async callers
            // should use GetEISMessagingTypeAsync instead.
            get { return AsyncUtils.RunSynchronously(() => GetEISMessagingTypeAsync(CancellationToken.None)); }
        }

        public Task<EISMessagingType> GetEISMessagingTypeAsync(CancellationToken cancellation)
        {
            return EISMessagingType.FromIDAsync(Repository, EISMessagingTypeID, cancellation);
        }

        /// <summary>
        ///     Retrieves the EISMESSAGINGTYPENUM from the database.
        /// </summary>
        /// <returns></returns>
        public ItemID EISMessagingTypeID
        {
            // Turns the raw eismsgtypenum column into an ItemID of the messaging type.
            // GetScopedToAsync checks this value against ItemID.None.
            get { return GetDataObjectPropertyAsItemID(RepositoryItemType.EISMessagingType, dataObject.eismsgtypenum); }
        }

        /// <summary>
        /// While there are unsaved changes, the name gets a " *" suffix, so "Orders" is shown as
        /// "Orders *".
        /// </summary>
        public override Task<string> GetDisplayNameAsync()
        {
            if (IsDirty)
            {
                return Task.FromResult(MsgTypeMappingsName + " *");
            }

            return Task.FromResult(MsgTypeMappingsName);
        }

        public string MsgTypeMappingsName
        {
            get { return dataObject.mappingname; }
            set
            {
                // Hands the old and new values, a current-culture comparison, the assignment and
                // this property's event arg to SetDataObjectProperty.
                SetDataObjectProperty(dataObject.mappingname, value, StringComparison.CurrentCulture,
                    v => { dataObject.mappingname = v; }, BindingEventArgs.MsgTypeMappingsName);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Only existing items take this path. changeType and propertyName are ignored, and every
        /// change queues the same update command.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            return Repository.ExecuteCommandAsync(new UpdateEISMsgTypeMappingCommand(this), cancellation);
        }

        protected override Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // now that the _newBlobData has been saved to the db, clear the data, since we don't need to support saving it
            // again
            if (!string.IsNullOrWhiteSpace(UploadBlobData))
            {
                // Null or whitespace-only text is left as it is. Any other text is replaced by an
                // empty string, not null, before the base save handling runs.
                UploadBlobData = string.Empty;
            }
            return base.OnRepositorySavedOverrideAsync(postSaveCtx);
        }

        #endregion

        #region Public Methods

        public long MapDataBlobNum
        {
            // Starts at 0, which CreateAsync sets when the item is created.
            get { return dataObject.mapdatablobnum; }
        }

        /// <summary>
        ///     Retrieves the EISMBMSGTYPMAPNUM from the database.
        /// </summary>
        /// <returns></returns>
        public long MsgTypeMappingID
        {
            get { return dataObject.eismbmsgtypmapnum; }
        }

        /// <summary>
        ///     The MessagingStudio creation form will allow users to upload a translation to the database.  The data should be
        ///     set here.
        /// </summary>
        public string UploadBlobData
        {
            get { return _newBlobData; }
            // Setting this raises no property-changed event and does not mark the item dirty.
            set { _newBlobData = value; }
        }

        #endregion

        #region Internal Creation Methods

        internal static async Task<EISMsgTypeMapping> CreateAsync(Repository repository, EISMessagingType eisMessagingType,
            string msgTypeMappingName, CancellationToken cancellation)
        {
            // Setup the initial data object
            var repositoryItemData = new RepositoryItemData();
            // The new ID comes from the repository's allocator for this item type, and the parent
            // is stored by its database ID.
            var dataObject = new eismbmsgtypemapping
            {
                eismbmsgtypmapnum = repository.AllocateNewID(RepositoryItemType.EISMsgTypeMapping),
                eismsgtypenum = eisMessagingType.ID.DatabaseID,
                mappingname = msgTypeMappingName,
                mapdatablobnum = 0
            };

            repositoryItemData.AddDataObject(dataObject);
            repositoryItemData.SetProperty(RepositoryPropertyIDs.CanConfigure, true);

            // The order matters here: the factory constructs the item, OnCreated runs, and only
            // then is the item added to the repository.
            var eisMsgTypeMapping = await RepositoryItemFactory.CreateAsync<EISMsgTypeMapping>(repository, RepositoryItemType.EISMsgTypeMapping,
                repositoryItemData, cancellation);
            eisMsgTypeMapping.OnCreated();
            await repository.AddRepositoryItemAsync(eisMsgTypeMapping);
            return eisMsgTypeMapping;
        }

        /// <summary>
        /// When the parent messaging type cannot be found, nothing is detached or removed.
        /// </summary>
        internal static async Task DeleteAsync(EISMsgTypeMapping eisMsgTypeMapping)
        {
            var repo = eisMsgTypeMapping.Repository;
            var eisMsgType = await eisMsgTypeMapping.GetEISMessagingTypeAsync(CancellationToken.None);

            if (eisMsgType != null)
            {
                // The mapping is detached only if the parent still lists it; removal from the
                // repository happens either way.
                if (eisMsgType.Mappings.Contains(eisMsgTypeMapping))
                {
                    eisMsgType.DetachMapping(eisMsgTypeMapping);
                }
                await repo.RemoveRepositoryItemAsync(eisMsgTypeMapping);
            }
        }

        #endregion


        public bool IsOrphaned()
        {
            // Returns true when no EISMessagingType parent is linked.
            return !GetParents(RepositoryItemType.EISMessagingType).Any();
        }

        public async Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            var scopeParent = await GetEISMessagingTypeAsync(cancellation);
            // The scope is empty when the parent cannot be loaded or the stored ID is None.
            // Otherwise it holds just the parent's ID.
            if (scopeParent == null || EISMessagingTypeID == ItemID.None)
            {
                return ScopedToIdList.Empty;
            }

            return new ScopedToIdList(EISMessagingTypeID);
        }
    }
}
