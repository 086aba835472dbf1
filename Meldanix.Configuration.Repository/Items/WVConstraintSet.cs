using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    ///     Data object for a WorkView constraint set. Constraint sets, which are associated with classes, are used
    ///     on filters and distributor rules to specify when the filter or rule applies to a WorkView document or folder.
    /// </summary>
    [RepositoryItem(RepositoryItemType.ConstraintSet)]
    [RepositoryItemScopedTo(RepositoryItemType.WorkViewClass)]
    public class WVConstraintSet : RepositoryItem<rmconstraintset>, IWVClassScope
    {
        private static readonly Func<rmconstraintset, long> fnGetID = o => o.constraintsetid;
        private static readonly Action<rmconstraintset, long> fnSetID = (o, v) => o.constraintsetid = v;

        private static readonly Func<rmconstraintset, string> fnGetName = o => o.rmname;
        private static readonly Action<rmconstraintset, string> fnSetName = (o, v) => o.rmname = v;

        private List<WVConstraint> _constraintList;

        [Flags]
        private enum ConstraintSetChangeType
        {
            None = 0x00,
            Constraints = 0x02
        }

        private ConstraintSetChangeType _changedItems = ConstraintSetChangeType.None;

        /// <summary>
        ///     Data bound properties for this item.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            ///     Changes when the constraint set description changes.
            /// </summary>
            public new static readonly PropertyChangedEventArgs Description =
                PropertyHelper.CreateEventArg<WVConstraintSet, string>(o => o.Description);

            /// <summary>
            ///     Changes when the value of GroupLikeConstraints changes.
            /// </summary>
            public static readonly PropertyChangedEventArgs GroupLikeConstraints =
                PropertyHelper.CreateEventArg<WVConstraintSet, bool>(o => o.GroupLikeConstraints);

            /// <summary>
            ///     Changes when the array of fixed constraints changes.
            /// </summary>
            public static readonly PropertyChangedEventArgs FixedConstraints =
                PropertyHelper.CreateEventArg<WVConstraintSet, IEnumerable<WVConstraint>>(o => o.Constraints);
        }

        /// <summary>
        ///     Internal. If you need an instance of this item, use the static 'FromID' or 'FromName' methods instead.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WVConstraintSet(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(
            repository, itemType, itemData,
            rmconstraintset.Columns.CONSTRAINTSETID, rmconstraintset.Columns.RMNAME,
            fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        /// <summary>
        ///     The unique key of the class associated with this constraint set.
        /// </summary>
        public ItemID ClassID => GetDataObjectPropertyAsItemID(RepositoryItemType.WorkViewClass, dataObject.classid);

        /// <summary>
        ///     The WorkView class associated with this constraint set.
        /// </summary>
        public WVClass Class => AsyncUtils.RunSynchronously(() => GetClassAsync(CancellationToken.None));

        /// <summary>
        /// Gets the <see cref="WVClass"/> associated with this <see cref="WVConstraintSet"/>
        /// </summary>
        /// <param name="cancellation">
        /// The <see cref="CancellationToken"/> to monitor for cancellation requests.
        /// </param>
        /// <returns>
        /// A <see cref="Task"/> object representing the asynchronous operation that returns the <see cref="WVClass"/>.
        /// </returns>
        public Task<WVClass> GetClassAsync(CancellationToken cancellation)
        {
            return WVClass.FromIDAsync(Repository, ClassID, cancellation);
        }

        /// <summary>
        ///     The description of the constraint set, up to 1023 characters.
        /// </summary>
        public string Description
        {
            get => dataObject.rmdescription;
            set
            {
                SetDataObjectProperty(dataObject.rmdescription, value, StringComparison.CurrentCulture,
                    v => dataObject.rmdescription = v, BindingEventArgs.Description);
            }
        }

        /// <summary>
        ///     Specifies whether constraint expressions from the same OR group can overlap.
        ///     <para />
        ///     See the Configuration Help for more information.
        /// </summary>
        public bool GroupLikeConstraints
        {
            get => dataObject.bgrouplikeconstraints == 1L;
            set
            {
                SetDataObjectProperty(dataObject.bgrouplikeconstraints,
                    value ? 1L : 0L,
                    v => dataObject.bgrouplikeconstraints = v, BindingEventArgs.GroupLikeConstraints);
            }
        }

        /// <summary>
        ///     The list of constraint expressions that define this constraint set.
        ///     <para />
        ///     When modifying these expressions, you must call SetConstraints to make any changes effective.
        ///     <para />
        ///     The constraints are returned in an arbitrary order.
        /// </summary>
        public IEnumerable<WVConstraint> Constraints
        {
            get
            {
                if (_constraintList == null)
                {
                    // Double-checked lazy load under the item's lock, so two readers never build
                    // the list twice; the list is only published to _constraintList once it is
                    // fully built.
                    lock (dgx)
                    {
                        if (_constraintList == null)
                        {
                            var list = new List<WVConstraint>();
                            // OrderBy twice means the second sort wins: constraints are ordered by
                            // sequenceid, and because LINQ sorting is stable, rmconstraintid only
                            // keeps the order of rows that share a sequenceid. For example, rows
                            // (id 7, seq 1) and (id 3, seq 2) come out as 7 then 3.
                            foreach (var o in GetDataObjects<rmconstraint>()
                                .OrderBy(o => o.rmconstraintid)
                                .OrderBy(o => o.sequenceid))
                            {
                                list.Add(new WVConstraint(Repository, o));
                            }

                            // The cached list is cleared by SetConstraintsAsync,
                            // RefreshDataObjectImpl and OnRepositorySavedOverrideAsync, so the
                            // next read rebuilds it from the current data objects.
                            _constraintList = list;
                        }
                    }
                }

                return _constraintList;
            }
        }

        /// <summary>
        /// Gets the specified constraint set.
        /// </summary>
        /// <param name="repository">
        /// The repository to search within.
        /// </param>
        /// <param name="id">
        /// The unique ID identifying the constraint set.
        /// </param>
        /// <param name="cancellation">
        /// The <see cref="CancellationToken"/> to monitor for cancellation requests.
        /// </param>
        /// <returns>
        /// A <see cref="Task"/> object representing the asynchronous operation that returns the <see cref="WVConstraintSet"/>.
        /// </returns>
        public static Task<WVConstraintSet> TryFindByIDAsync(
            Repository repository, ItemID id, 
            CancellationToken cancellation) => repository.TryGetRepositoryItemAsync<WVConstraintSet>(id, cancellation);

        /// <summary>
        /// Attempts to find a constraint set with the specified name.
        /// </summary>
        /// <param name="repository">
        /// The repository to search within.
        /// </param>
        /// <param name="name">
        /// The name to compare against.
        /// </param>
        /// <param name="constraintSet">
        /// When the method returns, contains the first item with the same name as the
        /// specified name, if such an item was found.  If no match was found, <code>null</code> is returned.
        /// </param>
        /// <returns>
        /// <c>True</c> if a match was found, otherwise <c>false</c>.
        /// </returns>
        /// <remarks>
        /// Use this method if an item is not guaranteed to exist.
        /// The <see cref="TryFindByNameAsync"/> is asynchronous alternative to this method.
        /// </remarks>
        public static bool TryFindByName(Repository repository, string name, out WVConstraintSet constraintSet) =>
            repository.TryGetFirstItem(name,
                    RepositoryItemType.ConstraintSet,
                    out constraintSet);

        /// <summary>
        /// Asynchronously attempts to find a constraint set with the specified name.
        /// </summary>
        /// <param name="repository">
        /// The repository to search within.
        /// </param>
        /// <param name="name">
        /// The name to compare against.
        /// </param>
        /// <param name="cancellation">
        /// The <see cref="CancellationToken"/> to monitor for cancellation requests.
        /// </param>
        /// <returns>
        /// A <see cref="Task"/> object representing the asynchronous operation that returns the <see cref="WVConstraintSet"/>.
        /// </returns>
        public static Task<WVConstraintSet> TryFindByNameAsync(
            Repository repository, string name, CancellationToken cancellation) =>
            repository.TryGetFirstItemAsync<WVConstraintSet>(name, RepositoryItemType.ConstraintSet, cancellation);

        /// <summary>
        /// Gets all constraint set instances.
        /// </summary>
        /// <param name="repository">
        /// The repository to search within.
        /// </param>
        /// <returns>
        /// A <see cref="Task"/> object representing the asynchronous operation that returns a <see cref="RepositoryItemList{WVConstraintSet}"/>.
        /// </returns>
        public static Task<RepositoryItemList<WVConstraintSet>> GetConstraintSetsAsync(Repository repository) =>
            repository.GetAllItemsAsync<WVConstraintSet>(RepositoryItemType.ConstraintSet);

        /// <summary>
        /// Gets the specified constraint set.
        /// </summary>
        /// <param name="repository">
        /// The repository to search within.
        /// </param>
        /// <param name="id">
        /// The <see cref="ItemID"/> of the constraint set to find.
        /// </param>
        /// <returns>
        /// The constraint set with the specified ID, otherwise <c>null</c> if no matching
        /// item is found.
        /// </returns>
        /// <remarks>
        /// Use this method if an item is guaranteed to exist.
        /// The <see cref="TryFindByIDAsync"/> is asynchronous alternative to this method.
        /// </remarks>
        public static WVConstraintSet FromID(Repository repository, ItemID id) => AsyncUtils.RunSynchronously(() => FromIDAsync(repository, id, CancellationToken.None));

        /// <summary>
        /// Gets the specified constraint set.
        /// </summary>
        /// <param name="repository">
        /// The repository to search within.
        /// </param>
        /// <param name="id">
        /// The <see cref="ItemID"/> of the constraint set to find.
        /// </param>
        /// <param name="cancellation">
        /// The <see cref="CancellationToken"/> to monitor for cancellation requests.
        /// </param>
        /// <returns>
        /// A <see cref="Task"/> object representing the asynchronous operation that returns the constraint set with the specified ID, otherwise <c>null</c> if no matching
        /// item is found.
        /// </returns>
        public static Task<WVConstraintSet> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation) =>
            repository.TryGetRepositoryItemAsync<WVConstraintSet>(id, cancellation);

        /// <summary>
        /// Gets the specified constraint set.
        /// </summary>
        /// <param name="repository">
        /// The repository to search within.
        /// </param>
        /// <param name="name">
        /// The name of the item to find.
        /// </param>
        /// <returns>
        /// The constraint set with the specified name, otherwise <c>null</c> if no matching
        /// item is found.
        /// </returns>
        /// <remarks>
        /// Use this method if an item is guaranteed to exist.
        /// The <see cref="TryFindByNameAsync"/> is asynchronous alternative to this method.
        /// </remarks>
        public static WVConstraintSet FromName(Repository repository, string name)
        {

            if (repository.TryGetFirstItem(name,
                RepositoryItemType.ConstraintSet,
                out WVConstraintSet constraintSet))
            {
                return constraintSet;
            }

            return null;
        }

        /// <summary>
        /// Create a constraint set and attach it to the given class. The name of the constraint set must be unique across all WorkView classes.
        /// </summary>
        /// <param name="cls">The class to attach the new constraint set to</param>
        /// <param name="name">Name of the new constraint set.</param>
        /// <param name="cancellation">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns>The newly created WVConstraintSet. If the addition of the constraint set to the class, or the creation of the
        /// AppServer command failed, an exception will be thrown</returns>
        public static async Task<WVConstraintSet> CreateAsync(WVClass cls, string name, CancellationToken cancellation)
        {
            Repository repository = cls.Repository;

            rmconstraintset newConstraintSetDataObject = new rmconstraintset
            {
                constraintsetid = repository.AllocateNewID(RepositoryItemType.ConstraintSet),
                rmname = name,
                classid = cls.DatabaseID,
                bgrouplikeconstraints = 1L
            };
            RepositoryItemData itemData = new RepositoryItemData();
            // The empty key marks the set's main data object; DuplicateAsync reads it back with
            // the same key.
            itemData.AddDataObject(newConstraintSetDataObject, "");

            WVConstraintSet constraintSet = await RepositoryItemFactory.CreateAsync<WVConstraintSet>(repository, RepositoryItemType.ConstraintSet, itemData, cancellation);
            // The steps run in order: mark created, register in the repository, attach to the
            // class, then queue the create command.
            constraintSet.OnCreated();
            await repository.AddRepositoryItemAsync(constraintSet);
            await cls.AttachConstraintSetAsync(constraintSet);
            await constraintSet.AddCreateItemRepositoryCommandAsync(null);

            // We need this so the library table gets updated.
            cls.OnConstraintSetsChanged();

            return constraintSet;
        }

        /// <summary>
        /// Create a copy of this constraint set's data, optionally in a different class. The duplicated item will be automatically attached
        /// to the specified class and a command to create it in AppServer will also be created.
        /// </summary>
        /// <param name="cancellation">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <param name="duplicateToClass">The class to attach the new constraint set to. If no value is given, this constraint
        /// set's current class will be used. If a class other than this constraint set's is specified, it must be a subclass
        /// of this item's class; otherwise an exception will be thrown.</param>
        /// <returns>The newly created WVConstraintSet</returns>
        public async Task<WVConstraintSet> DuplicateAsync(CancellationToken cancellation, WVClass duplicateToClass = null)
        {
            if (duplicateToClass == null)
            {
                // Null means the duplicate stays in this set's own class.
                duplicateToClass = Class;
            }
            else if (!ReferenceEquals(duplicateToClass, Class))
            {
                var extendedClses = await Class.GetExtendedClassesAsync(false);
                if (!extendedClses.Any(x => x.ID == duplicateToClass.ID))
                {
                    throw new Exception("The target class must be an extension of the filter's class.");
                }
            }

            Repository repository = Repository;

            string name = CreateUniqueName(repository, duplicateToClass, Name);

            // Clone the Repository Data so we can change the ID before the entry is created.
            RepositoryItemData duplicateData = RepositoryItemData.Clone();

            // The clone still carries the source set's key, name and class, so all three are
            // overwritten before the item is built from the data.
            long dupeConstraintDataID = repository.AllocateNewID(RepositoryItemType.ConstraintSet);
            rmconstraintset constraintSetData = duplicateData.GetDataObject<rmconstraintset>("");
            constraintSetData.constraintsetid = dupeConstraintDataID;
            constraintSetData.rmname = name;
            constraintSetData.classid = duplicateToClass.DatabaseID;

            duplicateData.GetDataObjects<rmconstraint>("").Action(o =>
            {
                // A zero id lets the new constraint rows be treated as new rather than as the rows
                // of the source set. Re-pointing constraintsetid ties them to the duplicate's
                // freshly allocated key.
                o.rmconstraintid = 0;
                o.constraintsetid = dupeConstraintDataID;
            });

            WVConstraintSet duplicateConstraintSet = await RepositoryItemFactory.CreateAsync<WVConstraintSet>(repository, RepositoryItemType.ConstraintSet, duplicateData, cancellation);
            // Only a duplicate that actually carries constraints is flagged, so the serialized
            // Constraints_Changed property is true when there are constraint rows to send with the
            // create command.
            if (duplicateConstraintSet.Constraints != null && duplicateConstraintSet.Constraints.Count() > 0)
            {
                // SetFlag returns the combined value untyped, so it is cast back to the enum.
                // Clearing happens only on refresh or save.
                duplicateConstraintSet._changedItems = (ConstraintSetChangeType)duplicateConstraintSet._changedItems.SetFlag(ConstraintSetChangeType.Constraints, true);
            }
            duplicateConstraintSet.OnCreated();
            await repository.AddRepositoryItemAsync(duplicateConstraintSet);
            await repository.RelationshipManager.AddChildAsync(duplicateToClass, duplicateConstraintSet,
                RelationshipKeys.WorkView.Class.ConstraintSet, cancellation);
            await duplicateConstraintSet.AddCreateItemRepositoryCommandAsync(null);

            // We need this so the library table gets updated.
            duplicateToClass.OnFiltersChanged();

            return duplicateConstraintSet;
        }

        /// <summary>
        /// Returns the first name not used by any constraint set of cls, starting from
        /// startingName.
        /// </summary>
        private static string CreateUniqueName(Repository repository, WVClass cls, string startingName)
        {
            // Uniqueness is only checked against the sets already on the target class, not across
            // all classes.
            HashSet<string> names = new HashSet<string>(cls.ConstraintSets.Select(o => o.Name));
            // Index 0 tries the starting name unchanged, and indexes 1 to 10000 try numbered
            // variants capped at 255 characters. If all 10001 candidates are taken, an exception
            // is thrown.
            for (int i = 0; i <= 10000; i++)
            {
                string name = (i == 0 ? startingName : startingName.AppendNumberInBracketsToString(255, i));
                if (!names.Contains(name))
                {
                    return name;
                }
            }

            throw new Exception("Failed to generate a unique name");
        }

        /// <summary>
        /// Deletes the specified <see cref="WVConstraintSet"/> and detaches it from the classes it belongs to.
        /// </summary>
        /// <param name="constraintSet">The constraint set to delete</param>
        /// <param name="addDeleteItemRepositoryCommand">Whether or not to create the delete command in AppServer</param>
        public static async Task DeleteAsync(WVConstraintSet constraintSet, bool addDeleteItemRepositoryCommand = true)
        {
            Repository repository = constraintSet.Repository;

            // Detach the constraints
            foreach (WVClass cls in await constraintSet.GetParentsAsync<WVClass>(CancellationToken.None, RepositoryItemType.WorkViewClass))
            {
                await cls.DetachConstraintSetAsync(constraintSet);
            }

            // We can't call RemoveChild here because we need to do extra updates in the WVClass later.
            await repository.RemoveRepositoryItemAsync(constraintSet);

            // We need this so the library table gets updated.
            if (addDeleteItemRepositoryCommand)
            {
                // Resolved after removal from the repository; the null-conditional call tolerates
                // a class that can no longer be found.
                WVClass cls = await constraintSet.GetClassAsync(CancellationToken.None);
                cls?.OnConstraintSetsChanged();

                await constraintSet.AddDeleteItemRepositoryCommandAsync(constraintSet.Class);
            }
        }

        /// <inheritdoc/>
        protected internal override void RefreshDataObjectImpl(RepositoryItemData itemData)
        {
            // The base class replaces the data objects, so both the cached constraint list and the
            // pending change flags must be discarded with them.
            base.RefreshDataObjectImpl(itemData);
            _constraintList = null;
            _changedItems = ConstraintSetChangeType.None;
        }

        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            _constraintList = null;
            _changedItems = ConstraintSetChangeType.None;
            // After a save the class key may have been reassigned, so the stored classid is
            // remapped to the class's current database id.
            dataObject.classid = await GetUpdatedDatabaseIDAsync(RepositoryItemType.WorkViewClass, dataObject.classid);
        }

        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Any edit to an existing set queues an update command, whatever property changed.
            return AddUpdateItemRepositoryCommandAsync(null);
        }

        protected override async Task<bool> CommandSerializeOverrideAsync(ClientRepositoryCommandData command, CancellationToken cancellation)
        {
            await command.AddDataObjectsAsync(this);
            // Tells the server whether the constraint rows must be rewritten along with the set's
            // own row.
            command.SetProperty("Constraints_Changed", _changedItems.IsFlagSet(ConstraintSetChangeType.Constraints));
            return true;
        }

        /// <summary>
        /// Sets the fixed constraints for this constraint set. The constraints will automatically be re-ordered
        /// so their indexes match their position in the <see cref="Constraints"/> array.
        /// </summary>
        /// <param name="constraintList">List of constraints to set for this constraint set.</param>
        /// <param name="cancellation">The <see cref="CancellationToken"/> to monitor for cancellation requests.</param>
        /// <returns>A <see cref="Task"/> object representing the asynchronous operation</returns>
        public Task SetConstraintsAsync(WVConstraint[] constraintList, CancellationToken cancellation)
        {
            // Replacing all constraint rows at once means callers must pass the complete list; any
            // constraint left out is removed from this set.
            RemoveDataObjectsOfType<rmconstraint>();
            constraintList.Action(o => o.DataObject.constraintsetid = DatabaseID);

            // Sequence ids are 1-based and follow array order, so a three-item array gets 1, 2, 3.
            // The Constraints getter sorts by these values, which makes array order the read-back
            // order.
            long index = 1;
             // Make sure they're in the right order
            foreach (WVConstraint constraint in constraintList)
            {
                constraint.DataObject.sequenceid = index;
                index++;
            }

            AddDataObjects(constraintList.Select(o => o.DataObject));

            // Taken under the same lock as the lazy loader, so a concurrent reader cannot publish
            // a list built from the old rows after this point.
            lock (dgx)
            {
                _constraintList = null;
            }

            _changedItems = (ConstraintSetChangeType)_changedItems.SetFlag(ConstraintSetChangeType.Constraints, true);

            // The change is reported through the FixedConstraints property name, which leads to an
            // update command for an existing item.
            return OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.FixedConstraints.PropertyName, cancellation);
        }

        protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
        {
            var dependencies = new List<ItemID>();
            // Class is resolved synchronously through the repository; with no class, neither the
            // class nor any attributes are listed.
            if (Class != null)
            {
                dependencies.Add(Class.ID);

                HashSet<ItemID> attributes = new HashSet<ItemID>();
                foreach (WVConstraint constraint in Constraints)
                {
                    // Only attributes that resolve from a constraint's data address are added, and
                    // the HashSet removes duplicates when several constraints use the same
                    // attribute.
                    if (constraint != null && Class.GetAttributesForDataAddress(constraint.DataAddress, out var attrs))
                    {
                        attributes.AddRange(attrs
                            .Where(o => o.Attribute != null)
                            .Select(o => o.Attribute.ID));
                    }
                }

                dependencies.AddRange(attributes);
            }

            // Computed synchronously and wrapped in a completed task.
            return Task.FromResult((IEnumerable<ItemID>)dependencies);
        }

        public async Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            var scopedTo = new ScopedToIdList();

            var cls = await GetClassAsync(cancellation);
            // A set whose class cannot be found is scoped to nothing and yields an empty list.
            if (cls != null)
            {
                scopedTo.Add(cls.ID);
            }

            return scopedTo;
        }
    }
}
