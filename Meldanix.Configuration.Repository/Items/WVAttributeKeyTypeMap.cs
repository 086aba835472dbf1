using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Repository item that maps attributes of one class to keyword types; its child rows are
    /// cached in _keyTypeList and written back only when that cache has been loaded or replaced.
    /// </summary>
    [RepositoryItem(RepositoryItemType.WVAttributeKeyTypeMap)]
    public class WVAttributeKeyTypeMap : RepositoryItem<rmattributekeytypemap>
    {
        #region Lambda function helpers

        private static readonly Func<rmattributekeytypemap, long> fnGetID = o => o.keymapid;
        private static readonly Action<rmattributekeytypemap, long> fnSetID = (o, v) => o.keymapid = v;

        private static readonly Func<rmattributekeytypemap, string> fnGetName = o => o.rmname;
        private static readonly Action<rmattributekeytypemap, string> fnSetName = (o, v) => o.rmname = v;
        #endregion

        /// <summary>
        /// Null means not loaded yet; GetKeyTypes fills it lazily, SetKeyTypesAsync replaces it and
        /// RefreshDataObjectAsync clears it.
        /// </summary>
        private List<WVAttributeKeyTypeMapItem> _keyTypeList;

        [Obsolete(RepositoryItem.UseFactoryToCreateThisItemMessage, true)]
        public WVAttributeKeyTypeMap(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, rmattributekeytypemap.Columns.KEYMAPID, rmattributekeytypemap.Columns.RMNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        public WVClass Class
        {
            get
            {
                // Blocks the caller until the async lookup finishes; each access runs a new
                // lookup, so callers reading it in a loop repeat the work.
                return AsyncUtils.RunSynchronously(() => GetClassAsync(CancellationToken.None));
            }
        }

        /// <summary>
        /// The class to which the attributes that can be referenced by the keyword types belong.
        /// </summary>
        /// <param name="cancellation"></param>
        /// <returns>WVClass</returns>
        public Task<WVClass> GetClassAsync(CancellationToken cancellation)
        {
            return WVClass.FromIDAsync(Repository, GetDataObjectPropertyAsItemID(RepositoryItemType.WVClass, dataObject.classid), cancellation);
        }

        /// <summary>
        /// When the cache was never loaded, the stored child rows are left untouched; otherwise
        /// they are replaced wholesale so removed items are really dropped.
        /// </summary>
        protected internal override Task OnBeforeSerializeAsync(CancellationToken cancellation)
        {
            if (_keyTypeList != null)
            {
                // Remove before adding, or the cached rows would be appended next to the old ones
                // and duplicated.
                RemoveDataObjectsOfType<rmattributekeytype>();
                AddDataObjects(_keyTypeList.Select(o => o.dataObject));
            }

            return Task.CompletedTask;
        }


        /// <summary>
        /// Retrieves all key types of this map.
        /// </summary>
        /// <param name="documentType">The document type that decides the item type of the keyword type IDs.  If null, keyword types are assumed.</param>
        /// <returns>All key types of this map</returns>
        public IEnumerable <WVAttributeKeyTypeMapItem> GetKeyTypes(DocumentType documentType=null)
        {
            if (_keyTypeList == null)
            {
                // FolderType is the fallback when no document type is given or it matches neither
                // special ID.
                RepositoryItemType keyType = RepositoryItemType.FolderType; // override the item type in case the id is invalid.
                if (documentType != null)
                {
                    // An ItemData document type with ID -101 makes the keyword type IDs case type
                    // IDs, and -102 makes them case item type IDs.
                    if ((documentType.RepositoryItemType == RepositoryItemType.ItemData) && (documentType.DatabaseID == -101))
                    {
                        keyType = RepositoryItemType.CaseType;

                    }
                    else if ((documentType.RepositoryItemType == RepositoryItemType.ItemData) && (documentType.DatabaseID == -102))
                    {
                        keyType = RepositoryItemType.CaseItemType;
                    }
    
                }
                // Double-checked lock: the outer null test skips locking once loaded, the inner
                // one stops two threads from both building the list.
                lock (dgx)
                {
                    if (_keyTypeList == null)
                    {
                        // The list needs to be populated
                        List<WVAttributeKeyTypeMapItem> keyTypeList = new List<WVAttributeKeyTypeMapItem>();
                        foreach (rmattributekeytype item in GetDataObjects<rmattributekeytype>())
                        {
                            keyTypeList.Add(new WVAttributeKeyTypeMapItem(Repository, item, keyType));
                        }
                        // Assigned only after the list is complete, so other threads never see a
                        // half-built list.
                        _keyTypeList = keyTypeList;
                    }
                }
            }

            // The item type chosen from documentType applies only on the first load; later calls
            // return the cached list whatever documentType they pass.
            return _keyTypeList;
        }


        /// <summary>
        /// Gets all WVKeyTypeMaps of the repository
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <returns>All WVKeyTypeMaps.</returns>
        public static IEnumerable <WVAttributeKeyTypeMap> GetKeyTypeMaps(Repository repository)
        {
            return AsyncUtils.RunSynchronously(() => GetKeyTypeMapsAsync(repository, CancellationToken.None));
        }

        /// <summary>
        /// Gets all WVKeyTypeMaps of the repository
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <returns>All WVKeyTypeMaps.</returns>
        public static Task<RepositoryItemList<WVAttributeKeyTypeMap>> GetKeyTypeMapsAsync(Repository repository, CancellationToken cancellation)
        {
            return repository.GetAllItemsAsync<WVAttributeKeyTypeMap>(RepositoryItemType.WVAttributeKeyTypeMap, cancellation);
        }

        /// <summary>
        /// Returns a WVKeyTypeMap for the given ID
        /// </summary>
        /// <param name="id">The id to retrieve the item with.  If the id does not exist, null is returned.</param>
        /// <returns>The WVKeyTypeMap for the ID given.  Null if the item does not exist.</returns>
        public static WVAttributeKeyTypeMap FromID(Repository repository, ItemID id)
        {
            return AsyncUtils.RunSynchronously(() => FromIDAsync(repository, id, CancellationToken.None));
        }

        /// <summary>
        /// Returns a WVKeyTypeMap for the given ID
        /// </summary>
        /// <param name="id">The id to retrieve the item with.  If the id does not exist, null is returned.</param>
        /// <returns>The WVKeyTypeMap for the ID given.  Null if the item does not exist.</returns>
        public static Task<WVAttributeKeyTypeMap> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
        {
            return repository.TryGetRepositoryItemAsync<WVAttributeKeyTypeMap>(id, cancellation);
        }

        /// <summary>
        /// Allocates a new ID, registers the item with the repository and then queues the create
        /// command, in that order.
        /// </summary>
        public static async Task<WVAttributeKeyTypeMap> CreateAsync(Repository repository, string name, WVClass cls, CancellationToken cancellation)
        {
            var repositoryItemData = new RepositoryItemData();
            repositoryItemData.AddDataObject(new rmattributekeytypemap()
            {
                keymapid = repository.AllocateNewID(RepositoryItemType.WVAttributeKeyTypeMap),
                rmname = name,
                classid = cls.DatabaseID

            }, "");
            var keyTypeMap = await RepositoryItemFactory.CreateAsync<WVAttributeKeyTypeMap>(repository, RepositoryItemType.WVAttributeKeyTypeMap, repositoryItemData, cancellation);
            keyTypeMap.OnCreated();
            await repository.AddRepositoryItemAsync(keyTypeMap);
            await keyTypeMap.AddCreateItemRepositoryCommandAsync();
            return keyTypeMap;
        }

        /// <summary>
        /// Permanently deletes the item from the database.
        /// </summary>
        /// <param name="keyTypeMap">The item to delete</param>
        /// <returns>Awaitable task</returns>
        public static async Task DeleteAsync(WVAttributeKeyTypeMap keyTypeMap)
        {
            // Removes the item from the repository first, then queues the delete command.
            await keyTypeMap.Repository.RemoveRepositoryItemAsync(keyTypeMap);
            await keyTypeMap.AddDeleteItemRepositoryCommandAsync();
        }

        /// <summary>
        /// Updates the existing item in the database.
        /// </summary>
        /// <returns>Awaitable task</returns>
        protected override Task OnModifiedExistingItemOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            return AddUpdateItemRepositoryCommandAsync();
        }


        /// <summary>
        /// Refreshed data may change the child rows, so the cache is dropped and rebuilt on the
        /// next GetKeyTypes call.
        /// </summary>
        internal override async Task RefreshDataObjectAsync(RepositoryItemData itemData)
        {
            await base.RefreshDataObjectAsync(itemData);
            _keyTypeList = null;
        }

        /// <summary>
        /// The list is copied, so later changes to the caller's sequence do not reach this map; a
        /// null argument throws.
        /// </summary>
        public Task SetKeyTypesAsync(IEnumerable<WVAttributeKeyTypeMapItem> keyTypeList, CancellationToken cancellation)
        {
            _keyTypeList = keyTypeList.ToList();
            return OnModifiedAsync(RepositoryItem.ChangeType.Unknown, null, cancellation);
        }

        /// <summary>
        /// Dependencies are every keyword type ID plus the IDs of the attributes each data address
        /// resolves to in the class.
        /// </summary>
        protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
        {
            var set = new HashSet<ItemID>();

            foreach (var keyType in GetKeyTypes())
            {
                if (keyType != null)
                {
                    set.Add(keyType.KeywordTypeID);

                    // Class is fetched again on each use; when it is null only the keyword type
                    // IDs are collected.
                    if (Class != null && Class.GetAttributesForDataAddress(keyType.DataAddress, out var attributes))
                    {
                        set.AddRange(
                            from attribute in attributes where attribute.Attribute != null select attribute.Attribute.ID);
                    }
                }
            }

            return Task.FromResult(set.AsEnumerable());
        }
    }
}
