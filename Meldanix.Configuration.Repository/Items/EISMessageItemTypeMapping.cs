using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>Represents an EIS Message Item Type Mapping Repository Item.</summary>
    [RepositoryItemAttribute(RepositoryItemType.EISMessageItemTypeMapping)]
    [RepositoryItemScopedToAttribute(RepositoryItemType.EISMessageItemType)]
    public class EISMessageItemTypeMapping : RepositoryItem<eismsgitemmapping>, IEISMessageItemTypeScope
    {
        /// <summary>
        /// Holds XML staged for upload; it lives only on this object, not in the data object, and
        /// is cleared once the repository has been saved.
        /// </summary>
        private string _newBlobData;

        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly PropertyChangedEventArgs MsgItemTypeMappingsName = PropertyHelper.CreateEventArg<EISMessageItemTypeMapping, string>(o => o.MsgItemTypeMappingsName);
        }

        public EISMessageItemTypeMapping(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, eismsgitemmapping.Columns.EISMSGITEMMAPNUM, eismsgitemmapping.Columns.MAPPINGNAME)
        {
        }

        /// <summary>
        /// Returns whether or not the specified name is already in use on the specified EISMessageItemType
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="msgItemTypeID">The message item type to inspect.</param>
        /// <param name="name">The name to look for.</param>
        /// <param name="cancellation">The cancellation.</param>
        public static async Task<bool> IsNameInUseAsync(Repository repository, ItemID msgItemTypeID, string name, System.Threading.CancellationToken cancellation)
        {
            EISMessageItemType msgItemType = await EISMessageItemType.FromIDAsync(repository, msgItemTypeID, cancellation);
            // Each descendant is cast with "as", so anything that is not a mapping becomes null
            // and would throw when its name is read in the filter.
            var results = (await msgItemType.GetDecendantsAsync(RepositoryItemType.EISMessageItemTypeMapping, cancellation)).Select(rp => rp as EISMessageItemTypeMapping)
                                                                                    .Where(msgItemTypeMapping => string.Equals(msgItemTypeMapping.MsgItemTypeMappingsName, name, StringComparison.InvariantCultureIgnoreCase));
            // Name matching ignores case, so "Map1" and "MAP1" count as the same name. This
            // overload has no item to skip, so renaming an item to its own current name still
            // reports it as in use.
            return results != null && results.Any();
        }

        /// <summary>
        /// Maps an item type ID to an EIS Message Item Type Mapping.
        /// </summary>
        /// <param name="repository">The repository to query from.</param>
        /// <param name="id">The Message Item Type Mapping to find.</param>
        public static Task<EISMessageItemTypeMapping> FromIDAsync(Repository repository, ItemID id)
        {
            return repository.TryGetRepositoryItemAsync<EISMessageItemTypeMapping>(id);
        }
        
        /// <summary>
        /// The EIS message item type that owns this mapping.
        /// </summary>
        public EISMessageItemType EISMessageItemType 
        {
            get 
            {
                // Blocks the calling thread until the async lookup completes; use
                // GetEISMessageItemTypeAsync where the caller can await.
                return AsyncUtils.RunSynchronously(() => GetEISMessageItemTypeAsync(System.Threading.CancellationToken.None));
            }
        }

        public Task<EISMessageItemType> GetEISMessageItemTypeAsync(System.Threading.CancellationToken cancellation)
        {
            return EISMessageItemType.FromIDAsync(this.Repository, EISMessageItemTypeID, cancellation);
        }

        /// <summary>
        /// The EIS message item type that owns this mapping.
        /// </summary>
        public ItemID EISMessageItemTypeID
        {
            get
            {
                return GetDataObjectPropertyAsItemID(RepositoryItemType.EISMessageItemType, dataObject.eismsgitemtypenum);
            }
        }

        /// <summary>
        /// The string to show in the UI.
        /// </summary>
        public override Task<string> GetDisplayNameAsync()
        {
            // Unsaved edits show as the name followed by " *", e.g. "Orders *".
            if (IsDirty)
                return Task.FromResult(this.MsgItemTypeMappingsName + " *");
            else
                return Task.FromResult(MsgItemTypeMappingsName);
        }

        /// <summary>
        /// Get or set the name of this Message Item Type Mapping.
        /// </summary>
        public string MsgItemTypeMappingsName
        {
            get
            {
                return dataObject.mappingname;
            }
            set
            {
                // Change detection here uses the current culture, while IsNameInUseAsync compares
                // with the invariant culture and ignores case.
                this.SetDataObjectProperty(dataObject.mappingname, value, StringComparison.CurrentCulture,
                    v => { dataObject.mappingname = v; }, BindingEventArgs.MsgItemTypeMappingsName);
            }
        }

        /// <summary>
        /// Gets the mapdatablobnum of this Message Item Type Mapping.
        /// </summary>
        public long MapDataBlobNum
        {
            get
            {
                return dataObject.mapdatablobnum;
            }
        }

        /// <summary>
        /// Gets the eismsgitemmapnum of this Message Item Type Mapping.
        /// </summary>
        public long MsgItemTypeMappingID
        {
            get
            {
                return dataObject.eismsgitemmapnum;
            }
        }

        /// <summary>
        /// Set the xml data of the EIS Message Item Type Mapping.
        /// </summary>
        public string UploadBlobData
        {
            get { return _newBlobData; }
            set { _newBlobData = value; }
        }
        
        /// <summary>
        /// Get or set the Flags for this Message Item Type Mapping.
        /// </summary>
        public long Flags
        {
            get
            {
                return dataObject.flags;
            }
            set
            {
                // Written straight to the data object, without SetDataObjectProperty, so no
                // property-changed notification is raised for this setter.
                dataObject.flags =  value; 
            }
        }

        #region Creation/Deletion

        /// <summary>
        /// Creates a message item type mapping to the given message item type
        /// </summary>
        internal static async Task<EISMessageItemTypeMapping> CreateAsync(Repository repository, EISMessageItemType eisMessageItemType, string msgItemTypeMappingName, System.Threading.CancellationToken cancellation)
        {
            var itemData = new RepositoryItemData();
            // A new mapping starts with no stored blob (mapdatablobnum 0) and no flags set.
            var eisaapMsgItemMappingObj = new eismsgitemmapping()
            {
                eismsgitemmapnum = repository.AllocateNewID(RepositoryItemType.EISMessageItemTypeMapping),
                eismsgitemtypenum = eisMessageItemType.ID.DatabaseID,
                mappingname = msgItemTypeMappingName,
                mapdatablobnum = 0,
                flags = 0
            };
            itemData.AddDataObject(eisaapMsgItemMappingObj);
            itemData.SetProperty(nameof(CanConfigure), true);


            EISMessageItemTypeMapping eisMsgItemTypeMapping = await Items.Helpers.RepositoryItemFactory.CreateAsync<EISMessageItemTypeMapping>(repository, RepositoryItemType.EISMessageItemTypeMapping, itemData, cancellation);
            // OnCreated runs before the item is added to the repository, so the item is already in
            // its created state when the repository receives it.
            eisMsgItemTypeMapping.OnCreated();
            await repository.AddRepositoryItemAsync(eisMsgItemTypeMapping);
            return eisMsgItemTypeMapping;
        }

        internal static async Task DeleteAsync(EISMessageItemTypeMapping eisMsgItemTypeMapping)
        {
            Repository repos = eisMsgItemTypeMapping.Repository;
            EISMessageItemType msgItemType = await eisMsgItemTypeMapping.GetEISMessageItemTypeAsync(System.Threading.CancellationToken.None);
            // If the owning type cannot be resolved, nothing is detached or removed and the call
            // returns without effect.
            if (msgItemType != null)
            {
                // Detaching first removes the mapping from its owner's Mappings collection; only
                // then is it removed from the repository.
                if (msgItemType.Mappings.Contains(eisMsgItemTypeMapping))
                    msgItemType.DetachMapping(eisMsgItemTypeMapping);
                await repos.RemoveRepositoryItemAsync(eisMsgItemTypeMapping);        
            }
        }
        #endregion

        /// <summary>
        /// Get the scoped to associated with an EISMessageItemTypeMapping Object.
        /// Implementation of IScope interface.
        /// </summary>
        /// <returns>Scoped to associated with the calling EISMessageItemTypeMapping Object</returns>
        public async Task<ScopedToIdList> GetScopedToAsync(System.Threading.CancellationToken cancellation)
        {
            EISMessageItemType eisMsgItemType = await GetEISMessageItemTypeAsync(cancellation);
            // The scope is empty when the owner is missing or the stored ID resolves to
            // ItemID.None; otherwise it is that single owning type.
            if (eisMsgItemType == null || EISMessageItemTypeID == ItemID.None)
            {
                return ScopedToIdList.Empty;
            }
            else
            {
                return new ScopedToIdList(EISMessageItemTypeID);
            }
        }

        public bool IsOrphaned()
        {
            // A mapping counts as orphaned when it has no EISMessageItemType parent.
            return !this.GetParents(RepositoryItemType.EISMessageItemType).Any();
        }

        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, System.Threading.CancellationToken cancellation)
        {
            // Every change to an existing mapping is pushed as an update command; new items do not
            // pass through this path.
            return this.Repository.ExecuteCommandAsync(new UpdateEISMessageItemTypeMappingCommand(this), cancellation);
        }

        protected override Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // Once saved, the staged upload is dropped so the same data is not sent again on the
            // next save.
            if (!string.IsNullOrEmpty(UploadBlobData))
            {
                UploadBlobData = string.Empty;
            }
            return base.OnRepositorySavedOverrideAsync(postSaveCtx);
            
        }
    }
}
