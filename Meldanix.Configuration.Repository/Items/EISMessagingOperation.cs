/*
 * Wraps one stored operation row and its child operation-item rows as a repository item, scoped
 * both to a configuration and to the EISMessagingProject named by its "projectname" property.
 * CreateAsync builds the row and items, records that project name and registers the new item with
 * the repository. After that, every modification is persisted by running an
 * UpdateEISMessagingOperationCommand. Category and Action, decoded from raw numeric columns,
 * decide which request and response keyword lists should be shown and which related repository
 * item supplies the category's display name. A repository refresh marks the schema as changed and
 * raises SchemaChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands.EISMessaging;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem(RepositoryItemType.EISGWWebOperation)]
    [RepositoryItemScopedTo(RepositoryItemType.Configuration)]
    public class EISMessagingOperation : RepositoryItem<eisgwoperation>, IEISMessagingProjectScope
    {
        /// <summary>
        /// Backing field for HasSchemaChanged; it stays false until a refresh or an explicit
        /// assignment sets it.
        /// </summary>
        private bool _hasSchemaChanged;

        /// <summary>
        /// The obsolete-as-error marker makes a direct `new` a compile error, so instances come
        /// from RepositoryItemFactory.CreateAsync, as the static CreateAsync below does.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public EISMessagingOperation(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, eisgwoperation.Columns.EISGWOPERATIONNUM, eisgwoperation.Columns.WEBOPERATIONNAME)
        {
        }

        /// <summary>
        /// Gets or sets the cca web operation name.
        /// </summary>
        /// <value>
        /// The cca web opeartion name.
        /// </value>
        public string EISGWWebOperationName
        {
            get => this.dataObject.weboperationname;
            // Goes through SetDataObjectProperty with a case-sensitive current-culture comparison
            // and the cached BindingEventArgs instance, rather than assigning the field directly.
            set => this.SetDataObjectProperty(this.dataObject.weboperationname, value, StringComparison.CurrentCulture, v => this.dataObject.weboperationname = v, BindingEventArgs.EISGWWebOperationName);
        }

        /// <summary>
        /// Blocks the calling thread until the asynchronous project lookup finishes, with no way to
        /// cancel it.
        /// </summary>
        public EISMessagingProject EISMessagingProject => AsyncUtils.RunSynchronously(() => GetEISMessagingProjectAsync(CancellationToken.None));

        public Task<EISMessagingProject> GetEISMessagingProjectAsync(CancellationToken cancellation)
        {
            // Reads the "projectname" property written by CreateAsync; if the property is absent,
            // an empty name is passed to the lookup.
            return EISMessagingProject.FromNameAsync(Repository, RepositoryItemData.GetProperty("projectname", string.Empty), cancellation);
        }

        public string CanonicalName
        {
            get => this.dataObject.canonicalname;
            set => this.SetDataObjectProperty(this.dataObject.canonicalname, value, StringComparison.CurrentCulture, v => this.dataObject.canonicalname = v, BindingEventArgs.CanonicalName);
        }

        /// <summary>
        /// True when at least one child row is stored under the "OPITEMS" key that CreateAsync
        /// uses.
        /// </summary>
        public bool HasKeywords => RepositoryItemData.GetDataObjects<eisgwopitem>("OPITEMS").Any();

        /// <summary>
        /// Returns null rather than an empty sequence when there are no items, so callers must
        /// check HasKeywords or test for null.
        /// </summary>
        public IEnumerable<eisgwopitem> Keywords => HasKeywords ? RepositoryItemData.GetDataObjects<eisgwopitem>("OPITEMS") : null;

        /// <summary>
        /// A plain cast of the stored number: a value with no matching enum member passes through
        /// unchanged and falls into the default or no-match paths below.
        /// </summary>
        public EISCategoryName Category => (EISCategoryName)this.dataObject.objecttype;

        public EISActionType Action => (EISActionType)this.dataObject.operationtypenum;

        /// <summary>
        /// Gets a value indicating whether this instance is document object.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is document object; otherwise, <c>false</c>.
        /// </value>
        public bool IsDocumentObject
        {
            get
            {
                // Four categories count as document objects; every other value, including
                // undefined ones, gives false.
                switch (Category)
                {
                    case EISCategoryName.Document:
                    case EISCategoryName.SearchForDocuments:
                    case EISCategoryName.DocumentRevision:
                    case EISCategoryName.DocumentType:
                        return true;

                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is work view object.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is work view object; otherwise, <c>false</c>.
        /// </value>
        public bool IsWorkViewObject => Category == EISCategoryName.ObjectAttributes;

        /// <summary>
        /// Gets a value indicating whether the response keywords should be shown.
        /// </summary>
        public bool ShowResponseKeywords
        {
            get
            {
                // Each matching pair sets the flag and none clears it, so the result is an OR of
                // the pairs. For example, Document with Add gives true, Search with
                // GetObjectCounts gives true, and Document with Retrieve gives false.
                bool result = false;
                if (Category == EISCategoryName.Document
                    && Action == EISActionType.Add)
                {
                    result = true;
                }
                if (Category == EISCategoryName.DocumentType
                    && Action == EISActionType.Add)
                {
                    result = true;
                }
                if (Category == EISCategoryName.ObjectAttributes
                    && Action == EISActionType.Add)
                {
                    result = true;
                }
                // The else-if only runs when this test fails, but the two tests use different
                // categories, so it adds an independent case for ObjectAttributes with Query.
                if (Category == EISCategoryName.Search && Action == EISActionType.GetObjectCounts)
                {
                    result = true;
                }
                else if (Category == EISCategoryName.ObjectAttributes && Action == EISActionType.Query)
                {
                    result = true;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the request keywords should be shown.
        /// </summary>
        public bool ShowRequestKeywords
        {
            get
            {
                // Authenticate, Search and SearchForDocuments show request keywords whatever the
                // action. The other categories need a specific action: Document with Add gives
                // false, while Document with Update gives true.
                bool result = false;
                if (Category == EISCategoryName.Authenticate || Category == EISCategoryName.Search || Category == EISCategoryName.SearchForDocuments)
                {
                    result = true;
                }
                else
                {
                    if (Category == EISCategoryName.Document && (Action == EISActionType.CheckOut || Action == EISActionType.Update))
                    {
                        result = true;
                    }
                    if (Category == EISCategoryName.DocumentType && (Action == EISActionType.Retrieve || Action == EISActionType.Update))
                    {
                        result = true;
                    }
                    if (Category == EISCategoryName.ObjectAttributes && (Action == EISActionType.Retrieve || Action == EISActionType.Update || Action == EISActionType.Query))
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the object ID.
        /// </summary>
        public long ObjectID => this.dataObject.objectid;

        /// <summary>
        /// Gets the sub object ID.
        /// </summary>
        public long SubObjectID => this.dataObject.subobjectid;

        /// <summary>
        /// Every read builds a new wrapper and starts a fresh name lookup with no cancellation, so
        /// binding code should read it once rather than on each refresh.
        /// </summary>
        public NotifyTaskCompletion<string> CategoryObjectNameAsync => new NotifyTaskCompletion<string>(GetCategoryObjectNameAsync(CancellationToken.None));

        public bool HasSchemaChanged
        {
            get => this._hasSchemaChanged;
            // Both notifications fire on every assignment, even when the value does not change.
            set
            {
                this._hasSchemaChanged = value;
                this.OnPropertyChanged(nameof(this.HasSchemaChanged));
                this.OnSchemaChanged();
            }
        }

        internal static async Task<EISMessagingOperation> CreateAsync(Repository repository, string msgProjectName, string canonicalOperationName, string displayName,
            long objectType, long objectID, long subobjectID, long action, IEnumerable<eisgwopitem> operationItemList, CancellationToken cancellation)
        {
            var repoItemData = new RepositoryItemData();

            // The operation number comes from the repository's ID allocator for this item type,
            // and the version starts at 1.
            var eisGwOpData = new eisgwoperation
            {
                eisgwoperationnum = repository.AllocateNewID(RepositoryItemType.EISGWWebOperation),
                eisgwversion = 1,
                weboperationname = displayName,
                canonicalname = canonicalOperationName,
                flags = 2,
                operationtypenum = action,
                objecttype = objectType,
                objectid = objectID,
                subobjectid = subobjectID
            };
            repoItemData.AddDataObject(eisGwOpData, "");
            if (operationItemList != null && operationItemList.Any())
            {
                // Stamps each child item with the new operation number so the child rows point at
                // this operation; this mutates the caller's objects.
                foreach (var opItem in operationItemList)
                {
                    opItem.eisgwoperationnum = eisGwOpData.eisgwoperationnum;
                }
                repoItemData.AddDataObjects(operationItemList, "OPITEMS");
            }

            repoItemData.SetProperty("CanConfigure", true);
            // This property is the only link back to the owning project, read later by
            // GetEISMessagingProjectAsync and GetScopedToAsync.
            repoItemData.SetProperty("projectname", msgProjectName);
            var eisGWOperation = await RepositoryItemFactory.CreateAsync<EISMessagingOperation>(repository, RepositoryItemType.EISGWWebOperation, repoItemData, cancellation);
            // OnCreated runs before the item is added to the repository.
            eisGWOperation.OnCreated();
            await repository.AddRepositoryItemAsync(eisGWOperation);
            return eisGWOperation;
        }

        internal static void Delete(EISMessagingOperation webOperation)
        {
        }

        /// <summary>
        /// Gets the cca web operations.
        /// </summary>
        public static Task<RepositoryItemList<EISMessagingOperation>> GetAllOperationsAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<EISMessagingOperation>(RepositoryItemType.EISGWWebOperation);
        }

        public static Task<EISMessagingOperation> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
        {
            return repository.TryGetRepositoryItemAsync<EISMessagingOperation>(id, cancellation);
        }

        public static EISMessagingOperation FromName(Repository repository, string name)
        {
            // Returns the first item with that name, or null when none is found.
            if (repository.TryGetFirstItem<EISMessagingOperation>(name, RepositoryItemType.EISGWWebOperation, out var operation))
            {
                return operation;
            }
            return null;
        }

        private async Task<string> GetCategoryObjectNameAsync(CancellationToken cancellation)
        {
            // Stays null for categories with no mapping, which leads to the empty-string result at
            // the end.
            ItemID objectNameItemID = null;
            switch (Category)
            {
                case EISCategoryName.Document:
                case EISCategoryName.SearchForDocuments:
                    objectNameItemID = new ItemID(RepositoryItemType.DocType, this.ObjectID);
                    break;
                case EISCategoryName.DocumentType:
                    objectNameItemID = new ItemID(RepositoryItemType.KeywordType, this.ObjectID);
                    break;
                case EISCategoryName.Authenticate:
                    objectNameItemID = new ItemID(RepositoryItemType.UserGroup, this.ObjectID);
                    break;
                case EISCategoryName.Search:
                    objectNameItemID = new ItemID(RepositoryItemType.SearchType, this.ObjectID);
                    break;
                case EISCategoryName.ObjectAttributes:
                    // Query operations name their WorkView item through SubObjectID; every other
                    // ObjectAttributes action uses ObjectID.
                    if (this.Action == EISActionType.Query)
                    {
                        objectNameItemID = new ItemID(RepositoryItemType.WorkView, this.SubObjectID);
                    }
                    else
                    {
                        objectNameItemID = new ItemID(RepositoryItemType.WorkView, this.ObjectID);
                    }

                    break;
                case EISCategoryName.UserSettings:
                    objectNameItemID = new ItemID(RepositoryItemType.User, this.ObjectID);
                    break;
                case EISCategoryName.Property:
                    objectNameItemID = new ItemID(RepositoryItemType.OmniFormProperty, this.ObjectID);
                    break;
                case EISCategoryName.APITaskView:
                    {
                        // The queue is looked up with SubObjectID and the task list with ObjectID;
                        // the result reads as "TaskList (Queue)", built from the two display
                        // names.
                        var queue = await Repository.TryGetRepositoryItemAsync<WFQueue>(new ItemID(RepositoryItemType.WFQueue, this.SubObjectID), cancellation);
                        var tasklist = await Repository.TryGetRepositoryItemAsync<WFTaskList>(new ItemID(RepositoryItemType.TaskList, this.ObjectID), cancellation);
                        string taskListName = await tasklist.GetDisplayNameAsync();
                        string queueName = await queue.GetDisplayNameAsync();
                        return taskListName + " (" + queueName + ")";
                    }
            }
            // An unmapped category, or an ID that no longer resolves to an item, ends with an
            // empty string instead of an exception.
            if (objectNameItemID != null)
            {
                var repoItem = await this.Repository.TryGetRepositoryItemAsync<IRepositoryItem>(objectNameItemID, cancellation);
                if (repoItem != null)
                {
                    return await repoItem.GetDisplayNameAsync();
                }
            }
            return string.Empty;
        }

        public static async Task<bool> IsNameInUseAsync(Repository repository, IEnumerable<ItemID> webServiceIDList, RepositoryItem ignoreItem, string name, CancellationToken cancellation)
        {
            var allRepoItems = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.EISGWWebOperation, webServiceIDList, cancellation);
            // Excludes only the item being edited. If the sole match is ignoreItem, the result is
            // false; if a second item shares the name, the result is true.
            return allRepoItems.Any() && (ignoreItem == null || allRepoItems.Any(o => o.ID != ignoreItem.ID));
        }

        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Cached event args that the property setters pass to SetDataObjectProperty for their
            /// change notifications.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs EISGWWebOperationName = PropertyHelper.CreateEventArg<EISMessagingOperation, string>(o => o.EISGWWebOperationName);
            public static readonly System.ComponentModel.PropertyChangedEventArgs CanonicalName = PropertyHelper.CreateEventArg<EISMessagingOperation, string>(o => o.CanonicalName);
        }

        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Every modification, whatever its change type or property name, is saved through the
            // same update command for the whole operation.
            return Repository.ExecuteCommandAsync(new UpdateEISMessagingOperationCommand(this), cancellation);
        }

        protected override Task OnRepositoryItemRefreshedOverrideAsync()
        {
            // Setting the property here raises PropertyChanged and SchemaChanged so listeners can
            // reload after a refresh.
            this.HasSchemaChanged = true;
            return Task.CompletedTask;
        }

        public bool IsOrphaned()
        {
            return false;
        }

        public event EventHandler SchemaChanged;

        private void OnSchemaChanged()
        {
            this.SchemaChanged?.Invoke(this, EventArgs.Empty);
        }

        public async Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            // When the project name does not resolve to a project, the item reports no scope
            // instead of failing.
            var project = await GetEISMessagingProjectAsync(cancellation);
            if (project == null)
            {
                return ScopedToIdList.Empty;
            }
            return new ScopedToIdList(project.ID);
        }
    }
}
