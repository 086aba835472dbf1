using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using Meldanix.WorkView;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents an association between a <see cref="WVClass"/> and a <see cref="FolderType"/>.
    /// There can be more than one query arguments associated to the folder type.  One of these associations
    /// will be flagged as the navigator's Default Query.
    /// </summary>
    [RepositoryItem(RepositoryItemType.WorkViewClassFolderAssociation)]
    public class WVClassFolderAssociation : RepositoryItem<rmclassxfolder>
    {
        /// <summary>
        /// ID function implementation for use in the repo data cache creation.
        /// </summary>
        private static readonly Func<rmclassxfolder, long> fnGetID = (o) => o.classxfolderid;

        /// <summary>
        /// ID function implementation for use in the repo data cache creation.
        /// </summary>
        private static readonly Action<rmclassxfolder, long> fnSetID = (o, v) => o.classxfolderid = v;

        /// <summary>
        /// Defines event arguments for the binding of the class.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Defines a <see cref="System.ComponentModel.PropertyChangedEventArgs"/>
            /// that can be used to notify subscribers when <see cref="IsDefault"/> is changed.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs IsDefault =
                PropertyHelper.CreateEventArg<WVClassFolderAssociation, bool>(o => o.IsDefault);

            /// <summary>
            /// Defines a <see cref="System.ComponentModel.PropertyChangedEventArgs"/>
            /// that can be used to notify subscribers when <see cref="FolderType"/> is changed.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs FolderType =
                PropertyHelper.CreateEventArg<WVClassFolderAssociation, FolderType>(o => o.FolderType);

            /// <summary>
            /// Defines a <see cref="System.ComponentModel.PropertyChangedEventArgs"/>
            /// that can be used to notify subscribers when <see cref="FolderTypeID"/> is changed.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs FolderTypeID =
                PropertyHelper.CreateEventArg<WVClassFolderAssociation, ItemID>(o => o.FolderTypeID);

            /// <summary>
            /// Defines a <see cref="System.ComponentModel.PropertyChangedEventArgs"/>
            /// that can be used to notify subscribers when <see cref="KeywordTypeMap"/> is changed.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs KeywordTypeMap =
                PropertyHelper.CreateEventArg<WVClassFolderAssociation, WVAttributeKeyTypeMap>(o => o.KeywordTypeMap);

            /// <summary>
            /// Defines a <see cref="System.ComponentModel.PropertyChangedEventArgs"/>
            /// that can be used to notify subscribers when <see cref="KeywordTypeMapID"/> is changed.
            /// </summary>
            public static readonly System.ComponentModel.PropertyChangedEventArgs KeywordTypeMapID =
                PropertyHelper.CreateEventArg<WVClassFolderAssociation, ItemID>(o => o.KeywordTypeMapID);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WVClassFolderAssociation"/>
        /// type, backed by the given repository item data.
        /// </summary>
        /// <param name="repository">Repository to which this class folder association belongs.</param>
        /// <param name="itemType">The type of the item.</param>
        /// <param name="itemData">The item data to utilize.</param>
        /// <exception cref="ArgumentNullException"><paramref name="itemData"/> is null.</exception>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", error: true)]
        public WVClassFolderAssociation(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, rmclassxfolder.Columns.CLASSXFOLDERID,
                string.Empty, fnGetID, fnSetID)
        {
        }

        /// <summary>
        /// Gets the item's display name.
        /// </summary>
        public override async Task<string> GetDisplayNameAsync()
        {
            // A missing folder type yields an empty display name rather than an exception.
            var fType = await GetFolderTypeAsync(CancellationToken.None);
            return (fType != null) ? await fType.GetDisplayNameAsync() : string.Empty;
        }

        /// <summary>
        /// This may return null if the foundation work item has been removed from the repository.
        /// </summary>
        public WVClass Class => WVClass.FromID(Repository, new ItemID(RepositoryItemType.WorkViewClass, dataObject.classid));

        /// <summary>
        /// The folder type associated with this query.
        /// This may return null if the folder type has been removed from the repository.
        /// </summary>
        public FolderType FolderType => AsyncUtils.RunSynchronously(() => GetFolderTypeAsync(CancellationToken.None));

        /// <summary>
        /// The folder type associated with this query.
        /// This may return null if the folder type has been removed from the repository.
        /// </summary>
        public Task<FolderType> GetFolderTypeAsync(CancellationToken cancellation) => FolderType.FromIDAsync(
            Repository, new ItemID(RepositoryItemType.WorkViewFolderType, dataObject.foldertypenum), cancellation);

        /// <summary>
        /// Gets or sets the foldertypenum according to the <see cref="ItemID"/> of the folder type associated with the query.
        /// </summary>
        public ItemID FolderTypeID
        {
            get => GetDataObjectPropertyAsItemID(RepositoryItemType.WorkViewFolderType, dataObject.foldertypenum);
            set
            {
                SetDataObjectProperty(
                    dataObject.foldertypenum,
                    value,
                    (v) => { dataObject.foldertypenum = v; },
                    BindingEventArgs.FolderTypeID);
            }
        }

        /// <summary>
        /// A mapping of attribute IDs and types to the WorkView fields used by this query.
        /// This may return null if the keyword type map has been removed from the repository.
        /// </summary>
        public WVAttributeKeyTypeMap KeywordTypeMap => WVAttributeKeyTypeMap.FromID(Repository,
            new ItemID(RepositoryItemType.WorkViewAttributeKeyTypeMap, dataObject.keymapid));

        /// <summary>
        /// Gets or sets the (database ID of the) keyword type map
        /// for the current document silo that will be used by the query.
        /// </summary>
        public ItemID KeywordTypeMapID
        {
            get => GetDataObjectPropertyAsItemID(RepositoryItemType.WorkViewAttributeKeyTypeMap, dataObject.keymapid);
            set
            {
                SetDataObjectProperty(
                    dataObject.keymapid,
                    value,
                    (v) => { dataObject.keymapid = v; },
                    BindingEventArgs.KeywordTypeMapID);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not this query should be
        /// set as the application's default query when executed.
        /// This is not meant to be set directly, use the method <see cref="SetAsDefault"/> instead.
        /// </summary>
        public bool IsDefault
        {
            get => FlagUtility.IsFlagSet(dataObject.flags, ClassxFolderFlags.ClassxFolder_Default);
            set
            {
                this.SetDataObjectFlagsProperty(dataObject.flags,
                    ClassxFolderFlags.ClassxFolder_Default, value,
                    v => { dataObject.flags = v; },
                    BindingEventArgs.IsDefault);
            }
        }

        /// <summary>
        /// Sets the query as the application's default query when executed.
        /// </summary>
        public void SetAsDefault()
        {
            // Returning early when already default avoids queuing a redundant command.
            if (IsDefault)
            {
                return;
            }

            // Tracks whether any sibling flag actually changed, so the command is queued only when
            // state moved.
            bool isModifiedMarked = false;
            // Walks every association of the owning class, clearing the flag on all others, so at
            // most one association stays default. Class is dereferenced without a null check, so
            // the owning class must still resolve.
            foreach (var assoc in Class.ClassFolderTypes)
            {
                // Reference comparison, not equality: exactly this instance gets the flag, even if
                // another item compares equal.
                bool setIsDefault = ((object)assoc == (object)this);
                if (assoc.IsDefault != setIsDefault)
                {
                    // Each assignment goes through the flags setter, raising IsDefault change
                    // notification per association.
                    assoc.IsDefault = setIsDefault;
                    isModifiedMarked = true;
                }
            }

            if (isModifiedMarked)
            {
                // One command records the new default for the whole class rather than one update
                // per sibling.
                AsyncUtils.RunSynchronously(() => Repository.AddCommandAsync(new SetDefaultClassFolderAssociationCommand(this), CancellationToken.None));
            }
        }

        /// <summary>
        /// Returns the WVClassFolderAssociation that corresponds to the specified <paramref name="id"/>
        /// </summary>
        /// <param name="repository">The repository to search for this item</param>
        /// <param name="id">The ID of the WVClassFolder association to retreive</param>
        /// <returns>Returns the corresponding item, if found; otherwise returns null.</returns>
        public static WVClassFolderAssociation FromID(Repository repository, ItemID id)
        {
            // Absence of the item yields null, never an exception.
            return repository.TryGetRepositoryItem(id, out WVClassFolderAssociation assoc)
                ? assoc
                : null;
        }

        /// <summary>
        /// Creates a new class folder association.
        /// </summary>
        /// <param name="cls">The class with which the association should be associated.</param>
        /// <param name="folderTypeID">Identifies the folder type with which the association should be associated.</param>
        /// <param name="keyMapID">The <see cref="ItemID"/> of the <see cref="WVAttributeKeyTypeMap"/>
        /// identifying which mapping of WorkView fields to attribute IDs/types should be used by this association.</param>
        /// <param name="isDefault">Whether or not this association should be used as the class binder object's default association.</param>
        /// <param name="cancellation">Cancellation token.</param>
        /// <returns>A task which, when completed, will contain the newly created association.</returns>
        public static async Task<WVClassFolderAssociation> CreateAsync(
            WVClass cls, ItemID folderTypeID, ItemID keyMapID,
            bool isDefault, CancellationToken cancellation)
        {
            var repository = cls.Repository;
            // The ID is allocated before the item exists so the data object carries its key from
            // the start; the other IDs are stored as raw database IDs and remapped after save.
            rmclassxfolder dbObj = new rmclassxfolder
            {
                classxfolderid = repository.AllocateNewID(RepositoryItemType.WorkViewClassFolderAssociation),
                classid = cls.DatabaseID,
                keymapid = keyMapID.DatabaseID,
                foldertypenum = folderTypeID.DatabaseID
            };

            var itemData = new RepositoryItemData();
            itemData.AddDataObject(dbObj, string.Empty);
            var assoc = await RepositoryItemFactory.CreateAsync<WVClassFolderAssociation>(repository,
                RepositoryItemType.WorkViewClassFolderAssociation, itemData, cancellation);
            // OnCreated runs before the item is added, so the repository receives it already
            // marked as new.
            assoc.OnCreated();
            await repository.AddRepositoryItemAsync(assoc);
            // The parent link must exist before SetAsDefault, because that method finds siblings
            // through Class.ClassFolderTypes; setting the default earlier would miss this
            // association.
            await repository.RelationshipManager.AddChildAsync(cls, assoc,
                RelationshipKeys.WorkView.Class.ClassFolderAssociation, cancellation);

            // Default is applied last so the other associations of the class are cleared in the
            // same pass.
            if (isDefault)
            {
                assoc.SetAsDefault();
            }

            return assoc;
        }

        /// <summary>
        /// Deletes the specified query association from the repository.
        /// </summary>
        /// <param name="assoc">The association to delete.</param>
        public static Task DeleteAsync(WVClassFolderAssociation assoc)
        {
            return assoc.Repository.RemoveRepositoryItemAsync(assoc);
        }

        protected override Task OnModifiedExistingItemOverrideAsync(
            ChangeType changeType, string propertyName,
            CancellationToken cancellation)
        {
            // Every change to an existing association is pushed as a full update command, whatever
            // property changed.
            return Repository.ExecuteCommandAsync(new UpdateClassFolderAssociationCommand(this), cancellation);
        }

        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // After a save, IDs allocated for new items may be replaced by their stored values, so
            // each foreign key is remapped to stay pointing at the same class, key map and folder
            // type.
            dataObject.classid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WorkViewClass, dataObject.classid);
            dataObject.keymapid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WorkViewAttributeKeyTypeMap, dataObject.keymapid);
            dataObject.foldertypenum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WorkViewFolderType, dataObject.foldertypenum);
        }

        /// <summary>
        /// Only referenced items that still resolve are reported; a removed folder type or key map
        /// is silently left out.
        /// </summary>
        protected override System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<ItemID>> GetDependenciesOverrideAsync(System.Threading.CancellationToken cancellation)
        {
            var dependencies = new System.Collections.Generic.HashSet<ItemID>();
            // Reads the synchronous property, so this blocks on the folder type lookup although
            // the method returns a task.
            var folderType = FolderType;
            if (folderType != null)
            {
                dependencies.Add(folderType.ID);
            }

            var attributeKeyTypeMap = KeywordTypeMap;
            if (attributeKeyTypeMap != null)
            {
                dependencies.Add(attributeKeyTypeMap.ID);
            }


            // A HashSet keeps the result free of duplicate IDs.
            return System.Threading.Tasks.Task.FromResult((System.Collections.Generic.IEnumerable<ItemID>)dependencies);
        }
    }
}
