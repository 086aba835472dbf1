/*
 * Wraps one WorkView resource record from the repository. It decodes the record's flag bitmask
 * into read-only properties, and createAsync builds that same bitmask when it makes a new
 * resource. The resource content is loaded lazily from the server the first time it is read. A
 * single-permit semaphore guards that first load and every update, and the cached content is
 * dropped after each repository save. Each create, update and delete goes through the repository
 * first and then queues the matching repository command. Lookups by fixed ID return the custom
 * stylesheet and script library resources, and create them if they are absent.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.WorkView;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.WorkView.Components;
using Meldanix.Configuration.Repository.Items.WorkView;
using ItemID = Meldanix.Common.Core.Configuration.ItemID;
using WVResourceData = Meldanix.Common.Core.Configuration.Repository.WVResourceData;
using Meldanix.Common.Core.OnBaseStudio;
using System.Linq.Expressions;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Repository item for a WorkView resource, whose persisted state lives in a WVResourceData
    /// object reached through dataObject.
    /// </summary>
    [RepositoryItem(RepositoryItemType.ConfigurationWorkViewResource)]
    public class WVResource : RepositoryItem_Object<WVResourceData>
    {
        /// <summary>
        /// Has a count of one, so only one caller at a time can load or replace the cached resource
        /// content. GetResourceDataAsync and UpdateResourceDataAsync both take it.
        /// </summary>
        private readonly SemaphoreSlim _lock = new SemaphoreSlim(1);

        /// <summary>
        /// Hands the ID and name setter delegates to the base class so it can write those values
        /// into the WVResourceData object.
        /// </summary>
        public WVResource(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, fnSetID, fnSetName)
        {

        }

        public string ResourceContentType
        {
            get { return dataObject.ResourceContentType; }
        }

        public string ResourceFileName
        {
            get { return dataObject.ResourceFileName; }
            // Goes through SetDataObjectProperty with a culture-sensitive comparison and the
            // ResourceFileName binding argument; nothing in this class calls it.
            private set
            {
                SetDataObjectProperty(ResourceFileName, value,
                    StringComparison.CurrentCulture,
                    v => dataObject.ResourceFileName = v,
                    BindingEventArgs.ResourceFileName);
            }
        }

        public bool IsStoredInDB
        {
            // createAsync always sets the Item flag, so resources created here report true.
            get { return GetFlag(ResourceOption.Item); }
        }

        public WorkViewFolderOption WorkViewFolderUsed
        {
            get
            {
                // createAsync never sets the Folder flag, so a newly created resource reports
                // OnBase until its flags are changed elsewhere.
                if (GetFlag(ResourceOption.Folder))
                {
                    return WorkViewFolderOption.WorkView;
                }
                return WorkViewFolderOption.OnBase;
            }
        }

        public DatabaseEncodingOption EncodingOption
        {
            get
            {
                // For example, a resource created with DatabaseEncodingOption.Compressed has the
                // Encoding flag set and reports Compressed here.
                return GetFlag(ResourceOption.Encoding)
                    ? DatabaseEncodingOption.Compressed
                    : DatabaseEncodingOption.Standard;
            }
        }

        public bool IsComponentResource
        {
            get { return GetFlag(ResourceOption.Component); }
        }

        public bool IsCARSResource
        {
            get { return GetFlag(ResourceOption.CARS); }
        }

        /// <summary>
        /// The CARS and owner properties below are plain auto-properties held only on this object,
        /// not in dataObject, so saving the item does not carry them.
        /// </summary>
        public string CARSRuleId { get; set; }

        public string CARSContextString { get; set; }

        public WVClass WvClass { get; set; }

        public WVComponentBase Component { get; set; }

        public DateTime LastModified
        {
            get { return dataObject.LastModified; }
            // LastModified is also stamped automatically in OnBeforeSerializeAsync.
            set
            {
                SetDataObjectProperty(LastModified, value,
                    v => dataObject.LastModified = v,
                    BindingEventArgs.LastModified);
            }
        }

        public string ResourceData
        {
            // Blocks the calling thread on the async load, so the first read after creation or
            // after a save can make a server call.
            get { return AsyncUtils.RunSynchronously(() => GetResourceDataAsync()); }
        }

        /// <summary>
        /// returns a shallow copy of the resource that still refers to the same ResourceData.
        /// For use with configuration migrations.
        /// </summary>
        public WVResource ShallowCopy()
        {
            // Field references are copied as they are, so the copy shares dataObject and the _lock
            // semaphore with the original.
            return (WVResource)MemberwiseClone();
        }

        public async Task<string> GetResourceDataAsync(CancellationToken cancellation = default(CancellationToken))
        {
            // The first check skips the semaphore once the content is cached. The second check,
            // after the semaphore is taken, stops a second server fetch when another caller
            // finished loading while this one waited.
            if (!dataObject.IsResourceDataInitialized)
            {
                try
                {
                    await _lock.WaitAsync();
                    //check again
                    if (!dataObject.IsResourceDataInitialized)
                    {
                        //retrieve resource data
                        dataObject.ResourceData = await Repository.ServerMethods.WorkView.GetResourceDataAsync(DatabaseID, cancellation);
                        dataObject.IsResourceDataInitialized = true;
                    }
                }
                finally
                {
                    _lock.Release();
                }
            }

            // Read outside the semaphore; once initialized, the cached value is returned until a
            // save resets it.
            return dataObject.ResourceData;
        }

        public async Task UpdateResourceDataAsync(string resourceData, CancellationToken cancellation = default(CancellationToken))
        {
            try
            {
                await _lock.WaitAsync();
                // Marking the content initialized keeps a later GetResourceDataAsync from
                // overwriting this local value with the server copy.
                dataObject.ResourceData = resourceData;
                dataObject.IsResourceDataInitialized = true;
                // The update command is queued before the modified event and property
                // notification, all while the semaphore is held.
                await AddUpdateItemRepositoryCommandAsync();
                await OnModifiedAsync(ChangeType.Unknown, "ResourceData", cancellation);
                OnPropertyChanged(BindingEventArgs.ResourceData);
            }
            finally
            {
                _lock.Release();
            }
        }

        /// <summary>
        /// Every change to an existing item queues an update command, whatever the change type or
        /// property.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            return AddUpdateItemRepositoryCommandAsync();
        }

        internal protected override Task OnBeforeSerializeAsync(CancellationToken cancellation)
        {
            // Assigning through the property setter, not dataObject, so the change goes through
            // SetDataObjectProperty before the base serialization runs.
            LastModified = DateTime.Now;
            return base.OnBeforeSerializeAsync(cancellation);
        }

        protected override Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // Drops the cached content and resets the flag, so the next GetResourceDataAsync
            // fetches the saved content from the server instead of returning the pre-save copy.
            dataObject.ResourceData = null;
            dataObject.IsResourceDataInitialized = false;
            return base.OnRepositorySavedOverrideAsync(postSaveCtx);
        }

        /// <summary>
        /// Create a WVResource item with specific settings and resource data.
        /// </summary>
        public static Task<WVResource> CreateAsync(Repository repository, ResourceCreationSettings settings, CancellationToken cancellation = default(CancellationToken))
        {
            // A fresh ID is allocated from the repository on each call. The fixed-ID helpers below
            // call createAsync directly with their own IDs instead.
            return createAsync(
                repository, 
                settings.ResourceName,
                settings.ResourceType,
                settings.ResourceData,
                repository.AllocateNewID(RepositoryItemType.ConfigurationWorkViewResource), 
                settings.EncodingOption, 
                settings.IsComponentResource, 
                settings.ISCARSResource, 
                cancellation);
        }

        private static async Task<WVResource> createAsync(
            Repository repository, 
            string resourceName, 
            Meldanix.Common.Core.WorkView.ResourceType resourceType, 
            string resourceData, 
            long id,
            DatabaseEncodingOption encoding,
            bool isComponentResource,
            bool isCarsResource,
            CancellationToken cancellation)
        {
            // The Item flag is always set; each option ORs in one more bit. For example,
            // Compressed with isComponentResource true and isCarsResource false gives Item |
            // Encoding | Component.
            long flags = (long)ResourceOption.Item;

            if (encoding == DatabaseEncodingOption.Compressed)
            {
                flags |= (long)ResourceOption.Encoding;
            }

            if (isComponentResource)
            {
                flags |= (long)ResourceOption.Component;
            }

            if (isCarsResource)
            {
                flags |= (long)ResourceOption.CARS;
            }

            var data = new RepositoryItemData();
            // The content supplied is marked initialized, so reading it back does not go to the
            // server before the first save. The content type is derived from the resource type.
            data.AddObject(new WVResourceData
            {
                ID = id,
                Name = resourceName,
                ResourceFileName = null,
                ResourceContentType = Meldanix.Common.Core.WorkView.ResourceContentType.GetContentType(resourceType),
                ResourceData = resourceData,
                IsResourceDataInitialized = true,
                Flags = flags,
            });

            var resource = await RepositoryItemFactory.CreateAsync<WVResource>(repository, RepositoryItemType.ConfigurationWorkViewResource, data, cancellation);

            // The item is marked created, then registered with the repository, then its create
            // command is queued.
            resource.OnCreated();
            await repository.AddRepositoryItemAsync(resource);
            await resource.AddCreateItemRepositoryCommandAsync();

            return resource;
        }

        public async Task<WVResource> CopyAsync(Repository repository, WVCopyContext copyContext, CancellationToken cancellation = default(CancellationToken))
        {
            // Reverses the content-type mapping used at creation to recover the resource type.
            var resourceType = Meldanix.Common.Core.WorkView.ResourceContentType.GetResourceTypeFromContentType(ResourceContentType);
            // May trigger the server load if the content is not cached yet.
            var resourceData = await GetResourceDataAsync(cancellation).ConfigureAwait(false);

            var settings = new ResourceCreationSettings(
                resourceName: await GetNameAsync(),
                resourceData: resourceData,
                resourceType: resourceType,
                encoding: EncodingOption,
                isComponentResource: IsComponentResource,
                isCARSResource: IsCARSResource);

            // Creation is handed to copyContext.GetOrAdd with this resource as the key, and the
            // result is cast back to WVResource.
            return (WVResource)await copyContext.GetOrAdd(this, () => CreateAsync(repository, settings)).ConfigureAwait(false);
        }

        public static async Task<WVResource> GetOrAddCustomStylesheetAsync(Repository repository, CancellationToken cancellation = default(CancellationToken))
        {
            // The custom stylesheet uses fixed resource ID 1. When it is missing, it is created
            // with that same ID, empty content and standard encoding, rather than with an
            // allocated ID.
            var resource = await GetResourceAsync(repository, 1, cancellation);
            if (resource == null)
            {
                resource = await createAsync(repository, "customStylesheet", Common.Core.WorkView.ResourceType.Stylesheet, string.Empty, 1, DatabaseEncodingOption.Standard, false, false, cancellation);
            }

            return resource;
        }

        public static async Task<WVResource> GetOrAddScriptLibrariesAsync(Repository repository, CancellationToken cancellation = default(CancellationToken))
        {
            // The script libraries resource uses fixed resource ID 2, and is created on the same
            // terms as the stylesheet when missing.
            var resource = await GetResourceAsync(repository, 2, cancellation);
            if (resource == null)
            {
                resource = await createAsync(repository, "scriptLibraries", Common.Core.WorkView.ResourceType.ScriptLibrary, string.Empty, 2, DatabaseEncodingOption.Standard, false, false, cancellation);
            }

            return resource;
        }


        private static Task<WVResource> GetResourceAsync(Repository repository, long resourceID, CancellationToken cancellation = default(CancellationToken))
        {
            // Wraps the raw database ID in an ItemID of the resource item type before the lookup.
            return FromIDAsync(repository, new ItemID(RepositoryItemType.ConfigurationWorkViewResource, resourceID), cancellation);
        }

        public static Task<WVResource> FromIDAsync(Repository repository, ItemID itemID, CancellationToken cancellation = default(CancellationToken))
        {
            return repository.TryGetRepositoryItemAsync<WVResource>(itemID, cancellation);
        }

        public static async Task DeleteAsync(WVResource resource, CancellationToken cancellation = default(CancellationToken))
        {
            // The item is removed from the repository first, then its delete command is queued.
            await resource.Repository.RemoveRepositoryItemAsync(resource);
            await resource.AddDeleteItemRepositoryCommandAsync();
        }

        private bool GetFlag(ResourceOption option)
        {
            // True when the option's bit is set in the stored long bitmask.
            return Common.FlagUtility.IsFlagSet(dataObject.Flags, (long)option);
        }

        private static readonly Action<WVResourceData, long> fnSetID = (r, v) => r.ID = v;
        private static readonly Action<WVResourceData, string> fnSetName = (r, v) => r.Name = v;

        /// <summary>
        /// Carries the values CreateAsync needs. The private setters make it unchangeable after
        /// construction.
        /// </summary>
        public class ResourceCreationSettings
        {
            public string ResourceName
            {
                get;
                private set;
            }

            public ResourceType ResourceType
            {
                get;
                private set;
            }

            public string ResourceData
            {
                get;
                private set;
            }

            public DatabaseEncodingOption EncodingOption
            {
                get;
                private set;
            }

            public bool IsComponentResource
            {
                get;
                private set;
            }

            public bool ISCARSResource
            {
                get;
                private set;
            }

            public ResourceCreationSettings(
                string resourceName,
                ResourceType resourceType,
                string resourceData,
                DatabaseEncodingOption encoding,
                bool isComponentResource,
                bool isCARSResource)
            {
                ResourceName = resourceName;
                ResourceType = resourceType;
                ResourceData = resourceData;
                EncodingOption = encoding;
                IsComponentResource = isComponentResource;
                ISCARSResource = isCARSResource;
            }
        }

        /// <summary>
        /// Shared PropertyChangedEventArgs instances, built from property expressions, for this
        /// class's change notifications. `new` hides the base class's BindingEventArgs.
        /// </summary>
        public new class BindingEventArgs
        {
            public static readonly PropertyChangedEventArgs LastModified =
                PropertyHelper.CreateEventArg((WVResource o) => o.LastModified);

            public static readonly PropertyChangedEventArgs ResourceFileName =
                PropertyHelper.CreateEventArg((WVResource o) => o.ResourceFileName);

            public static readonly PropertyChangedEventArgs ResourceData =
                PropertyHelper.CreateEventArg((WVResource o) => o.ResourceData);
        }
    }
}
