using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using Meldanix.WorkView;
using ObjectType = Meldanix.WorkView.ObjectType;

namespace Meldanix.Configuration.Repository.Items
{
	/// <summary>
	/// Used to represent a WorkView.Rm.WVModuleAssociation (RepoItem Name for Legacy Config)
	/// </summary>
	[RepositoryItem(RepositoryItemType.WVModuleAssociation)]
	public class WVModuleAssociation : RepositoryItem<rmmoduleassociation>
	{
        /// <summary>
        /// PropertyChangedEventArgs for this class
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// PropertyChangedEventArg for ModuleType
            /// </summary>
            public static readonly PropertyChangedEventArgs ModuleType =
                PropertyHelper.CreateEventArg<WVModuleAssociation, ModuleType>(o => o.ModuleType);

            /// <summary>
            /// PropertyChangedEventArg for SequenceID
            /// </summary>
            public static readonly PropertyChangedEventArgs SequenceID =
                PropertyHelper.CreateEventArg<WVModuleAssociation, long>(o => o.SequenceID);

            /// <summary>
            /// PropertyChangedEventArg for ObjectType
            /// </summary>
            public static readonly PropertyChangedEventArgs ObjectType =
                PropertyHelper.CreateEventArg<WVModuleAssociation, ObjectType>(o => o.ObjectType);

            /// <summary>
            /// PropertyChangedEventArg for ObjectKey
            /// </summary>
            public static readonly PropertyChangedEventArgs ObjectKey =
                PropertyHelper.CreateEventArg<WVModuleAssociation, long>(o => o.ObjectKey);

            /// <summary>
            /// PropertyChangedEventArg for Description
            /// </summary>
            public static readonly PropertyChangedEventArgs Description =
                PropertyHelper.CreateEventArg<WVModuleAssociation, string>(o => o.Description);
        }

		private RepositoryItem _associationItem;

		/// <summary>
		/// Constructs a new Module Association. You must use <see cref="CreateAsync(WVFilter,ModuleType,CancellationToken)"/> to create a Module Association.
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="itemType"></param>
		/// <param name="itemData"></param>
		[Obsolete("You must use " + nameof(RepositoryItemFactory) + "." + nameof(RepositoryItemFactory.CreateAsync) + " to create this item", true)]
		public WVModuleAssociation(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
			: base(repository, itemType, itemData, rmmoduleassociation.Columns.MODULEASSOCID, rmmoduleassociation.Columns.RMNAME, fnGetID, fnSetID, fnGetName, fnSetName)
		{
		}

		/// <summary>
		/// ModuleType of this Association
		/// </summary>
		public ModuleType ModuleType
		{
			get { return (ModuleType)dataObject.rmmoduletype; }
			// The enum is stored as a long in the data object; the getter casts it back without
			// checking that the value is a defined ModuleType.
			set { SetDataObjectProperty(dataObject.rmmoduletype, (long)value, v => dataObject.rmmoduletype = v, BindingEventArgs.ModuleType); }
		}

		/// <summary>
		/// Description of this Association
		/// </summary>
		public string Description
		{
			get { return dataObject.rmdescription; }
			// The comparison uses the current culture, so whether a change is detected can differ
			// from one culture setting to another.
			set { SetDataObjectProperty(dataObject.rmdescription, value, StringComparison.CurrentCulture, v => dataObject.rmdescription = v, BindingEventArgs.Description); }
		}

		/// <summary>
		/// <see cref="WorkView.ObjectType"/> of the object that this Association is associated to.
		/// </summary>
		public ObjectType ObjectType
		{
			get { return (ObjectType)dataObject.rmobjecttype; }
			// The setter is private so that the type and key can change only together, through
			// SetRepositoryItem.
			private set { SetDataObjectProperty(dataObject.rmobjecttype, (long)value, v => dataObject.rmobjecttype = v, BindingEventArgs.ObjectType); }
		}

		/// <summary>
		/// Database Key (Legacy Component Key) of what the association is associated to (e.g. RepoItemType.Filter, the FilterKey)
		/// </summary>
		public long ObjectKey
		{
			get { return dataObject.rmobjectkey; }
			private set { SetDataObjectProperty(dataObject.rmobjectkey, value, v => dataObject.rmobjectkey = v, BindingEventArgs.ObjectKey); }
		}

		/// <summary>
		/// Number the association is in the sequence of associations under the object, starting at 1
		/// </summary>
		public long SequenceID
		{
			get { return dataObject.sequenceid; }
			// The value is not checked here; keeping the sequence starting at 1 and free of gaps
			// is left to callers.
			set { SetDataObjectProperty(dataObject.sequenceid, value, v => dataObject.sequenceid = v, BindingEventArgs.SequenceID); }
		}

		/// <summary>
		/// Gets the item for this Association, using <see cref="ObjectKey"/> and <see cref="ObjectType"/>
		/// </summary>
		/// <param name="cancellation"></param>
		/// <returns>The RepoItem, or NULL if the object doesn't exist in the repo</returns>
		public async Task<RepositoryItem> GetAssociationItemAsync(CancellationToken cancellation = default)
		{
			// The linked item is looked up once and then cached. A null result from the lookup is
			// not cached, so a missing item is looked up again on each call. SetRepositoryItem
			// replaces the cache, but ObjectKey being remapped after a save does not clear it.
			if (_associationItem == null)
			{
				ItemID itemID = new ItemID(ObjectType.GetRepoItemTypeForObjectType(), ObjectKey);

				// TryGet returns null rather than throwing when no item has this type and key,
				// which is what callers of this method receive.
				_associationItem = await Repository.TryGetRepositoryItemAsync<RepositoryItem>(itemID, cancellation);
			}

			return _associationItem;
		}

		/// <summary>
		/// Gets the user groups that this Module Association grants access to
		/// </summary>
		/// <param name="cancellation"></param>
		/// <returns>The UserGroups the Module Association grants access to</returns>
		public Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation = default)
		{
			return Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this, RelationshipKeys.WorkView.ModuleAssociation.UserGroup, cancellation);
		}

		/// <summary>
		/// Add a user group to this Module Association
		/// </summary>
		/// <param name="userGroup"></param>
		/// <param name="cancellation"></param>
		public async Task AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation = default)
		{
			// ModuleAssociation and UserGroup must be in the same repository
			if (Repository != userGroup.Repository)
			{
				// Relationships cannot span repositories, so this is checked before the
				// relationship manager is touched.
				throw new ArgumentException($"User Group {userGroup.Name} does not belong in the same repository as Module Association {Name}");
			}

			// A false result here means the group was already attached, and it is reported as an
			// error so that no duplicate add command is queued.
			bool added = await Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.WorkView.ModuleAssociation.UserGroup, cancellation);

			// The above evaluates to False only if the user group already exists in the collection
			if (!added)
			{
				throw new ArgumentException($"Module Association {Name} already contains User Group {userGroup.Name}");
			}

			// The repository command is queued only after the relationship change has succeeded,
			// so a rejected attach leaves nothing to save.
			await AddAddUserGroupToItemRepositoryCommandAsync(userGroup, cancellation).ConfigureAwait(false);
		}

		/// <summary>
		/// Remove a user group from this Module Association
		/// </summary>
		/// <param name="userGroup"></param>
		/// <param name="cancellation"></param>
		public async Task DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation = default)
		{
			// A false result means the group was not attached; the error is thrown before any
			// remove command is queued.
			bool removed = await Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.WorkView.ModuleAssociation.UserGroup, cancellation);

			// The above evaluates to False only if the user group doesn't exist in the collection
			if (!removed)
			{
				throw new ArgumentException($"Filter Bar {Name} does not contain User Group {userGroup.Name}");
			}

			// As with attach, the remove command is queued only after the relationship was
			// actually removed.
			await AddRemoveUserGroupFromItemRepositoryCommandAsync(userGroup, cancellation).ConfigureAwait(false);
		}
		
		/// <summary>
		/// Sets the item for this Association using <see cref="WVFilter"/>
		/// </summary>
		/// <param name="filter"></param>
		public void SetItemForAssociation(WVFilter filter)
		{
			SetRepositoryItem(filter);
		}

		/// <summary>
		/// Sets the item referenced by this association to the passed in RepolItem.
		/// This sets the <see cref="ObjectType"/> property to be the <see cref="WorkView.ObjectType"/> for the passed in item.
		/// This sets the <see cref="ObjectKey"/> property to be the Database ID of the passed in item.
		/// </summary>
		/// <param name="item"></param>
		protected void SetRepositoryItem(RepositoryItem item)
		{
			// The cache is set together with ObjectType and ObjectKey so that
			// GetAssociationItemAsync returns this item without a lookup.
			_associationItem = item;

			ItemID itemID = item.ID;
			// ObjectType and ObjectKey are always set as a pair from the same ItemID; the lookup,
			// the dependency list and the post-save remap all rebuild the ItemID from both.
			ObjectType = itemID.Type.GetObjectTypeForRepoItemType();
			ObjectKey = itemID.DatabaseID;
		}


		#region CreateAsync

		/// <summary>
		/// Creates a new Module Association asynchronously
		/// </summary>
		/// <param name="filter">The filter to associate to</param>
		/// <param name="moduleType">The Module Type of the new Module Association</param>
		/// <param name="cancellation"></param>
		/// <returns>A created Module Association</returns>
		public static async Task<WVModuleAssociation> CreateAsync(WVFilter filter, ModuleType moduleType, CancellationToken cancellation = default)
		{
			return await CreateAsync(filter.Repository, filter.Name, moduleType, filter, cancellation);
		}

		/// <summary>
		/// Creates a new Module Association asynchronously
		/// </summary>
		/// <param name="repository"></param>
		/// <param name="defaultName"></param>
		/// <param name="moduleType"></param>
		/// <param name="item"></param>
		/// <param name="cancellation"></param>
		/// <returns>A created Module Association</returns>
		protected static async Task<WVModuleAssociation> CreateAsync(Repository repository, string defaultName, ModuleType moduleType, RepositoryItem item, CancellationToken cancellation)
		{
			// ObjectType and ObjectKey are written straight into the new data object rather than
			// through the private setters, so creation raises no per-property change
			// notifications; the create command covers the whole item.
			rmmoduleassociation dataObject = new rmmoduleassociation()
			{
				moduleassocid = repository.AllocateNewID(RepositoryItemType.WVModuleAssociation),
				rmname = defaultName,	// Specific modules can change these after they call Create
                rmmoduletype = (long) moduleType,
                rmobjecttype = (long) item.ID.Type.GetObjectTypeForRepoItemType(),
                rmobjectkey = item.ID.DatabaseID,
            };
            RepositoryItemData itemData = new RepositoryItemData();
            itemData.AddDataObject(dataObject);

            WVModuleAssociation retVal = await RepositoryItemFactory.CreateAsync<WVModuleAssociation>(repository, RepositoryItemType.WVModuleAssociation, itemData, cancellation);
            // OnCreated runs before the item is added to the repository and before the create
            // command is queued, so the item is in its created state when the repository first
            // sees it.
            retVal.OnCreated();
            
            // The item is added to the repository before the create command is queued; the same
            // order, remove then delete command, is kept in DeleteAsync.
            await repository.AddRepositoryItemAsync(retVal);
            await retVal.AddCreateItemRepositoryCommandAsync();
            
            return retVal;
		}

        #endregion

        /// <summary>
        /// Removes the Module Association from the repository and marks it to be deleted
        /// this item with the repository
        /// </summary>
        /// <param name="moduleAssociation"></param>
        /// <param name="cancellation"></param>
        public static async Task DeleteAsync(WVModuleAssociation moduleAssociation, CancellationToken cancellation = default)
        {
            await moduleAssociation.Repository.RemoveRepositoryItemAsync(moduleAssociation);
            await moduleAssociation.AddDeleteItemRepositoryCommandAsync();
        }

        #region Overrides

        /// <summary>
        /// Occurs when an existing unsaved item is modified.
        /// This is normally called by the 'OnDirtyAsync' event of 'ModifiedAsync' though may be called separately through the repository.
        /// Override this method to perform any actions when an existing item is modified.
        /// </summary>
        /// <param name="changeType"></param>
        /// <param name="propertyName"></param>
        /// <param name="cancellation"></param>
        protected override Task OnModifiedExistingItemOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Every change to an existing item queues an update command, whatever the change type
            // or property name.
            return AddUpdateItemRepositoryCommandAsync();
        }

        /// <summary>
        /// Occurs when the repository holding this item has been saved. This could be
        /// when the repository containing this item has been saved or when the repository has been discarded in this session (transition from working to base).
        /// Override this method to perform any actions after an item is it saved. It is important
        /// to get the updated 'DatabaseID' for any items that are added. You can do this using '<see cref="RepositoryItem.GetUpdatedDatabaseIDAsync"/>'
        /// </summary>
        /// <param name="postSaveCtx"></param>
        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // After a save, a linked item created in the same session may receive a different
            // database ID, so the stored key is remapped through GetUpdatedDatabaseIDAsync;
            // without this the association would keep pointing at the pre-save key. It writes the
            // data object field directly instead of going through the ObjectKey setter, so this
            // remap raises no property change and does not mark the item modified.
            dataObject.rmobjectkey = await GetUpdatedDatabaseIDAsync(ObjectType.GetRepoItemTypeForObjectType(), dataObject.rmobjectkey);
        }

        /// <summary>
        /// Gets a collection of dependencies for this item
        /// </summary>
        /// <param name="cancellation"></param>
        /// <returns>An IEnumerable of Item IDs that this item depends on.  If there are no dependencies, return an empty list.</returns>
        protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
        {
            // The linked item is the only dependency, so it is handled before this association
            // when the repository orders its saves.
            var dependencies = new ItemID(ObjectType.GetRepoItemTypeForObjectType(), ObjectKey);

            return Task.FromResult(dependencies.AsEnumerable());
        }

        #endregion

        #region Static Helpers

        /// <summary>
        /// These accessors let the base class read and write the ID and name columns without
        /// knowing about this data object type.
        /// </summary>
        private static readonly Func<rmmoduleassociation, long> fnGetID = o => o.moduleassocid;
        private static readonly Action<rmmoduleassociation, long> fnSetID = (o, v) => o.moduleassocid = v;
        private static readonly Func<rmmoduleassociation, string> fnGetName = o => o.rmname;
        private static readonly Action<rmmoduleassociation, string> fnSetName = (o, v) => o.rmname = v;

		#endregion
	}
}
