/*
 * A repository item for a floating action button on a mobile component. It wraps one rmmobilefab
 * row holding the id, title, parent component id, operation id and flags, plus rmmobilefabprop
 * rows holding string properties such as the icon and the label text. The property rows are loaded
 * into _propToValue on initialize or refresh, edited there through AddOrUpdateFabProperty, and
 * written back as data objects in OnBeforeSerializeAsync. CreateAsync builds, attaches and
 * registers a new button, and copying reuses it before copying flags, properties and
 * documentation. Deletion records a delete command, detaches the button from its parent, deletes
 * its linked operation and removes it from the repository.
 */
namespace Meldanix.Configuration.Repository.Items
{
    using Meldanix;
    using Meldanix.Common;
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Repository.Items;
    using Meldanix.Configuration.Repository.Items.Helpers;
    using Meldanix.Configuration.Repository.Items.Interfaces;
    using Meldanix.Configuration.Repository.Items.WorkView;
    using Meldanix.Localization;
    using FenteLor;
    using Guard = Meldanix.Common.Guard;
    using Meldanix.WorkView;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// The data-object attributes declare which columns of the two row types carry ids of which
    /// item types. The scope attributes tie the button to mobile components and mobile pages.
    /// </summary>
    [RepositoryItem(RepositoryItemType.WorkView_MobileFloatingActionButton)]
    [RepositoryItemDataObject(typeof(rmmobilefab), "mobilefabid", RepositoryItemType.WorkView_MobileFloatingActionButton)]
    [RepositoryItemDataObject(typeof(rmmobilefab), "mobilecomponentid", RepositoryItemType.WorkView_MobileComponent)]
    [RepositoryItemDataObject(typeof(rmmobilefab), "rmoperationid", RepositoryItemType.WorkView_Operation)]
    [RepositoryItemDataObject(typeof(rmmobilefabprop), "mobilefabid", RepositoryItemType.WorkView_MobileFloatingActionButton)]
    [RepositoryItemDataObject(typeof(rmmobilefabprop), "mobilefabpropid", RepositoryItemType.WorkView_MobileFloatingActionButtonProperty)]
    [RepositoryItemScopedTo(RepositoryItemType.WorkView_MobileComponent)]
    [RepositoryItemScopedTo(RepositoryItemType.WorkView_MobilePage)]
    public class WVMobileFloatingActionButton : RepositoryItem<rmmobilefab>, IScope, IRepositoryItem, IComparable<IRepositoryItem>, IItemDocumentation, ISimpleDeletableRepoItem, IDeletableRepositoryItem
    {
        /// <summary>
        /// The four delegates are handed to the base constructor so the generic base can read and
        /// write the id and name on the row. The name maps to fabtitle, not to the label text that
        /// FabDisplayName returns.
        /// </summary>
        private static readonly Func<rmmobilefab, long> fnGetID = new Func<rmmobilefab, long>(o => o.mobilefabid);

        private static readonly Action<rmmobilefab, long> fnSetID = new Action<rmmobilefab, long>((o, v) => o.mobilefabid = v);

        private static readonly Func<rmmobilefab, string> fnGetName = new Func<rmmobilefab, string>(o => o.fabtitle);

        private static readonly Action<rmmobilefab, string> fnSetName = new Action<rmmobilefab, string>((o, v) => o.fabtitle = v);

        /// <summary>
        /// Only these two kinds are walked by CopyPropertiesFrom, so a property kind missing from
        /// this list is not copied. Both hold plain string values and reference no other item type.
        /// </summary>
        private static readonly IReadOnlyList<WVPropertyInfo<MobileFABProperty>> _basicProperties = new List<WVPropertyInfo<MobileFABProperty>> { new WVPropertyInfo<MobileFABProperty>(MobileFABProperty.Icon, WVPropertyInfo<MobileFABProperty>.PropertyValueType.Standard, RepositoryItemType.None), new WVPropertyInfo<MobileFABProperty>(MobileFABProperty.LabelText, WVPropertyInfo<MobileFABProperty>.PropertyValueType.Standard, RepositoryItemType.None) };

        /// <summary>
        /// Holds at most one row per property kind. It is null until InitializeProperties runs, so
        /// Icon, FabDisplayName and the property helpers rely on initialization having happened
        /// first.
        /// </summary>
        private ConcurrentDictionary<MobileFABProperty, rmmobilefabprop> _propToValue;

        /// <summary>
        /// Lazily yields the entries of _basicProperties in list order.
        /// </summary>
        private static IEnumerable<WVPropertyInfo<MobileFABProperty>> GetAllFabPropertyInfos()
        {
            using var enumerator = _basicProperties.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var _item = enumerator.Current;
                yield return _item;
            }
        }

        public WVMobileComponent Component { get; private set; }

        /// <summary>
        /// Marked obsolete as an error so direct construction does not compile, which leaves
        /// RepositoryItemFactory.CreateAsync as the way to build the item. The column names and
        /// delegates passed to the base bind id and name to mobilefabid and fabtitle.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WVMobileFloatingActionButton(Meldanix.Configuration.Repository.Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, rmmobilefab.Columns.MOBILEFABID, rmmobilefab.Columns.FABTITLE, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        public string Icon
        {
            // Returns an empty string rather than null when no Icon row exists.
            get { return getMobileFabPropertyAsString(MobileFABProperty.Icon, true); }
            set
            {
                // The update goes through AddOrUpdateFabProperty, which creates the Icon row with
                // a newly allocated id the first time a value is stored. The icon is compared with
                // InvariantCulture.
                SetDataObjectProperty(Icon, value, StringComparison.InvariantCulture, v => AddOrUpdateFabProperty(MobileFABProperty.Icon, v), BindingEventArgs.Icon);
            }
        }

        public string FabDisplayName
        {
            get { return getMobileFabPropertyAsString(MobileFABProperty.LabelText, true); }
            set
            {
                // Same pattern as Icon, but the label text is compared with CurrentCulture.
                SetDataObjectProperty(FabDisplayName, value, StringComparison.CurrentCulture, v => AddOrUpdateFabProperty(MobileFABProperty.LabelText, v), BindingEventArgs.FabDisplayName);
            }
        }

        public ItemID OperationID
        {
            // Converts the raw rmoperationid into an ItemID of the operation type. CreateAsync
            // stores 0 here when the button has no operation.
            get { return GetDataObjectPropertyAsItemID(RepositoryItemType.WorkView_Operation, dataObject.rmoperationid); }
            set
            {
                // Writes the new id straight into the row and raises the OperationID change
                // notification.
                SetDataObjectProperty(dataObject.rmoperationid, value, v => dataObject.rmoperationid = v, BindingEventArgs.OperationID);
            }
        }

        public ItemID MobileComponentID
        {
            // Read-only. The parent component id is written only when CreateAsync builds the row.
            get { return GetDataObjectPropertyAsItemID(RepositoryItemType.WorkView_MobileComponent, dataObject.mobilecomponentid); }
        }

        public bool ShowInFilterSelectionModeOnly
        {
            get { return FlagUtility.IsFlagSet(dataObject.flags, MobileFABFlags.ShowInFilterSelectionModeOnly); }
            set
            {
                // The current flags word is passed along with the bit to change, and the helper
                // writes the result back through the lambda.
                long flags = dataObject.flags;
                this.SetDataObjectFlagsProperty(flags, MobileFABFlags.ShowInFilterSelectionModeOnly, value, v => dataObject.flags = v, BindingEventArgs.ShowInFilterSelectionModeOnly);
            }
        }

        internal async Task<WVMobileFloatingActionButton> CopyInternalAsync(Meldanix.Configuration.Repository.Items.WVMobileComponent toComponent, string name, WVMobileApp.CopyOptions options, WVCopyContext context)
        {
            // The source operation is looked up once, before the delegate is built, and the lambda
            // captures it.
            var operation = await this.GetOperationAsync(CancellationToken.None).ConfigureAwait(false);
            // CreateAsync calls this delegate only after the new button exists, so a copied
            // operation can be created with the new button as its owner. It returns ItemID.None
            // when the source has no operation. With CopyOperations it obtains the copy through
            // context.GetOrAdd, keyed by the source operation. Otherwise it returns the same
            // operation id, so both buttons point at one operation.
            Func<WVMobileFloatingActionButton, Task<ItemID>> fnGetOpID = async fab
            =>
            {
                if (operation == null)
                {
                    return ItemID.None;
                }

                if (options.CopyOperations)
                {
                    return (await context.GetOrAdd(operation, () => operation.CopyInternalAsync(toComponent.Repository, context, fab, ObjectType.MobileFloatingActionButtonOperation))
                        .ConfigureAwait(false))
                        .ID;
                }
                else
                {
                    return operation.ID;
                }
            }
            ;

            // The base DisplayName becomes the initial label text. CopyPropertiesFrom then
            // overwrites it whenever the source has a LabelText row.
            var newFab = await CreateAsync(toComponent.Repository, toComponent, name, fnGetOpID, DisplayName).ConfigureAwait(false);
            await toComponent.GetMobileAppAsync(CancellationToken.None);
            // All flag bits are copied wholesale, including ShowInFilterSelectionModeOnly.
            newFab.dataObject.flags = dataObject.flags;

            newFab.CopyPropertiesFrom(this);
            await this.InternalCopyDocumentationToAsync(newFab).ConfigureAwait(false);

            return newFab;
        }

        /// <summary>
        /// For each listed property kind that has a row on the source, this stores the value on
        /// this button, creating a row with a new id if needed. Kinds the source lacks are left
        /// untouched here.
        /// </summary>
        private void CopyPropertiesFrom(WVMobileFloatingActionButton fromFab)
        {
            foreach (var propInfo in GetAllFabPropertyInfos())
            {
                var prop = fromFab.getMobileFabProperty(propInfo.PropertyType);
                if (prop != null)
                {
                    this.AddOrUpdateFabProperty(propInfo.PropertyType, prop.value);
                }
            }
        }

        private async Task<MessageBoxErrorInfo> getDirectDeleteError()
        {
            // Walks from the parent component to its mobile app and asks
            // WVMobileApp.AllowEditsAsync. A read-only app yields a localized error, and otherwise
            // the result is null.
            bool allowChanges = await WVMobileApp.AllowEditsAsync(await (await this.GetParentComponentAsync(CancellationToken.None).ConfigureAwait(false)).GetMobileAppAsync(CancellationToken.None).ConfigureAwait(false))
                .ConfigureAwait(false);
            if (!allowChanges)
            {
                return new MessageBoxErrorInfo(Strings.GetString("STR_OS_UNABLE_TO_DEL_FAB"),
                    Strings.GetString("STR_OS_WV_CANNOT_DELETE_APP_READONLY"), null);
            }
            return null;
        }

        /// <summary>
        /// Forwards to the static DeleteAsync; the cancellation token is not passed on.
        /// </summary>
        public async Task DeleteAsync(CancellationToken cancellation)
        {
            await DeleteAsync(this);
        }

        /// <summary>
        /// An explicit interface implementation that forwards to the public overload. It returns
        /// the ISimpleDeletableRepoItem list through IEnumerable covariance.
        /// </summary>
        async Task<IEnumerable<IDeletableRepositoryItem>> IDeletableRepositoryItem.GetAdditionalDeleteItemsAsync(
       bool includeAllDescendents, CancellationToken cancellation)
        {
            return await GetAdditionalDeleteItemsAsync(includeAllDescendents, cancellation);
        }

        public async Task<IEnumerable<ISimpleDeletableRepoItem>> GetAdditionalDeleteItemsAsync(
       bool includeAllDescendents, CancellationToken cancellation)
        {
            // The only extra item is the linked operation. When includeAllDescendents is true, the
            // operation's own extra delete items follow it. The static DeleteAsync passes false.
            var simpleDeleteItems = new List<ISimpleDeletableRepoItem>();
            var op = await this.GetOperationAsync(CancellationToken.None).ConfigureAwait(false);

            if (op != null)
            {
                simpleDeleteItems.Add(op);

                if (includeAllDescendents)
                {
                    simpleDeleteItems.AddRange(await op.GetAdditionalDeleteItemsAsync(true, cancellation));
                }
            }
            return simpleDeleteItems;
        }

        public async Task<MessageBoxErrorInfo> GetClientSideDeleteErrorsAsync(bool deletingDirectly,
        HashSet<ItemID> itemsBeingDeleted, CancellationToken cancellation)
        {
            // The read-only check applies only when this button is deleted directly. As part of a
            // larger deletion it reports no client-side error.
            if (deletingDirectly)
            {
                var directDeleteError = await this.getDirectDeleteError();
                if (directDeleteError != null)
                {
                    return directDeleteError;
                }
            }

            return null;
        }

        public Task<MessageBoxErrorInfo> GetServerSideDeleteErrorsAsync(CancellationToken cancellation)
        {
            // There are no server-side checks, so this always completes with null.
            return Task.FromResult<MessageBoxErrorInfo>(null);
        }

        protected override async Task<IEnumerable<RepositoryItem>> GetDecendantsOverrideAsync(
        CancellationToken cancellation)
        {
            // Descendants are the base ones, then the linked operation, then that operation's own
            // descendants.
            var baseItems = (await base.GetDecendantsOverrideAsync(cancellation).ConfigureAwait(false)).ToList();
            var op = await this.GetOperationAsync(cancellation).ConfigureAwait(false);
            if (op != null)
            {
                baseItems.Add(op);
                baseItems.AddRange(await op.GetDecendantsAsync(cancellation).ConfigureAwait(false));
            }

            return baseItems;
        }

        protected override async Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation = default)
        {
            var dependencies = new HashSet<ItemID>();
            // The app is reached through the parent component. When
            // ConsiderDeleteDependenciesAsync returns false, an empty set is returned and the
            // operation is not counted.
            var app = await (await this.GetParentComponentAsync(cancellation).ConfigureAwait(false)).GetMobileAppAsync(cancellation).ConfigureAwait(false);
            if (!await WVMobileApp.ConsiderDeleteDependenciesAsync(app).ConfigureAwait(false))
            {
                return dependencies;
            }

            var op = await this.GetOperationAsync(CancellationToken.None).ConfigureAwait(false);

            if (op != null)
            {
                dependencies.Add(op.ID);
            }
            return dependencies;
        }

        public override Task<string> GetDisplayNameAsync()
        {
            // The display name is the label text, an empty string when no LabelText row exists,
            // not the fabtitle name.
            return Task.FromResult(FabDisplayName);
        }

        public async Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation = default)
        {
            // The scope is the parent component's page id. If the parent component is not found,
            // the list stays empty.
            var scopeList = new ScopedToIdList();

            var parentComp = await GetParentComponentAsync(cancellation).ConfigureAwait(false);
            if (parentComp != null)
            {
                scopeList.Add(parentComp.PageID);
            }

            return scopeList;
        }

        public static async Task<bool> IsNameInUseAsync(Repository repository, IEnumerable<ItemID> pageIDs, RepositoryItem ignoreItem, string name, CancellationToken cancellation = default)
        {
            // Searches the given pages for buttons with this name. The result is true when
            // something is found and either there is no ignoreItem or some match has a different
            // id. Example: if the only match is ignoreItem itself, Any finds no other id and the
            // result is false. If ignoreItem and one other button match, the result is true.
            var foundNamedOobjects = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.WorkView_MobileFloatingActionButton, pageIDs, cancellation).ConfigureAwait(false);
            return foundNamedOobjects.Length != 0 && (ignoreItem == null || foundNamedOobjects.Any(o => o.ID != ignoreItem.ID));
        }

        /// <summary>
        /// Initialize and refresh share this step, so the map is rebuilt from the rows the item
        /// currently holds.
        /// </summary>
        private void OnInitializeOrRefresh()
        {
            InitializeProperties();
        }

        protected internal override Task InitializeAsync(CancellationToken cancellation = default)
        {
            // The map is built before base initialization runs.
            OnInitializeOrRefresh();
            return base.InitializeAsync(cancellation);
        }

        protected override Task OnRepositoryItemRefreshedOverrideAsync()
        {
            OnInitializeOrRefresh();
            return Task.CompletedTask;
        }

        private void InitializeProperties()
        {
            // A fresh map replaces any previous one. When two rows share a property kind, TryAdd
            // keeps the first one and the later rows are not in the map. The stored long kind is
            // cast through int to the enum.
            _propToValue = new ConcurrentDictionary<MobileFABProperty, rmmobilefabprop>();
            foreach (var prop in this.GetDataObjects<rmmobilefabprop>())
            {
                _propToValue.TryAdd((MobileFABProperty)(int)prop.mobilefabproperty, prop);
            }
        }

        private void AddOrUpdateFabProperty(MobileFABProperty property, string value)
        {
            // When the kind is missing, a new row is created with flags 0, owned by this button's
            // DatabaseID, with a newly allocated id and the given value. An existing row is
            // returned unchanged by GetOrAdd.
            var onValues = _propToValue.GetOrAdd(property, c =>
            {
                return new rmmobilefabprop
                {
                    mobilefabproperty = (long)property,
                    flags = 0,
                    mobilefabid = DatabaseID,
                    mobilefabpropid = Repository.AllocateNewID(RepositoryItemType.WorkView_MobileFloatingActionButtonProperty),
                    value = value
                };
            });

            // This assignment is what updates an existing row; a newly created row already carries
            // the value.
            if (onValues != null)
            {
                onValues.value = value;
            }
        }

        public async Task<WVMobileComponent> GetParentComponentAsync(CancellationToken cancellation = default)
        {
            // Resolves the parent from the stored component id on each call, without caching it.
            return await WVMobileComponent.FromIDAsync(Repository, MobileComponentID, cancellation).ConfigureAwait(false);
        }

        public async Task<WVOperation> GetOperationAsync(CancellationToken cancellation = default)
        {
            return await WVOperation.FromIDAsync(Repository, OperationID, cancellation).ConfigureAwait(false);
        }

        public static Task<WVMobileFloatingActionButton> FromIDAsync(Meldanix.Configuration.Repository.Repository repository, ItemID id,
        CancellationToken cancellation = default)
        {
            return repository.TryGetRepositoryItemAsync<WVMobileFloatingActionButton>(id, cancellation);
        }

        /// <summary>
        /// Every change to an existing button records an update command, whatever the change type
        /// or property name.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation = default)
        {
            return AddUpdateItemRepositoryCommandAsync();
        }

        public static async Task<WVMobileFloatingActionButton> CreateAsync(
            Meldanix.Configuration.Repository.Repository repository, WVMobileComponent parentComponent, string name, Func<WVMobileFloatingActionButton, Task<ItemID>> fnGetOpID, string displayName = "")
        {
            // Both the repository and the parent component must be non-null. The row gets a new
            // id, the parent's database id and the title. The factory then creates the item, and
            // the label text is set through the FabDisplayName setter.
            Guard.VerifyArgumentNotNull(repository);
            Guard.VerifyArgumentNotNull(parentComponent);
            var data = new RepositoryItemData();
            var dataObject =
            new rmmobilefab
            {
                mobilefabid = repository.AllocateNewID(RepositoryItemType.WorkView_MobileFloatingActionButton),
                mobilecomponentid = parentComponent.ID.DatabaseID,
                fabtitle = name,
            };

            data.AddDataObject(dataObject, "");
            var newFab = await Meldanix.Configuration.Repository.Items.Helpers.RepositoryItemFactory
                .CreateAsync<WVMobileFloatingActionButton>(repository, RepositoryItemType.WorkView_MobileFloatingActionButton, data).ConfigureAwait(false);
            newFab.FabDisplayName = displayName;

            // The operation id is resolved only after the button exists because the delegate
            // receives the new button. ItemID.None is stored as 0.
            var opID = await fnGetOpID(newFab);
            newFab.dataObject.rmoperationid = opID == ItemID.None ? 0 : opID.DatabaseID;

            // Order: attach to the parent, add to the repository, then record the create command
            // against the parent.
            await parentComponent.AttachMobileFabAsync(newFab).ConfigureAwait(false);
            await repository.AddRepositoryItemAsync(newFab).ConfigureAwait(false);
            await newFab.AddCreateItemRepositoryCommandAsync(parentComponent).ConfigureAwait(false);
            return newFab;
        }

        private rmmobilefabprop getMobileFabProperty(MobileFABProperty property)
        {
            // Returns null when the map has no row for the kind.
            _propToValue.TryGetValue(property, out var value);
            return value;
        }

        private string getMobileFabPropertyAsString(MobileFABProperty property, bool returnEmptyIfNull = true)
        {
            var mobileFabProp = getMobileFabProperty(property);
            // With returnEmptyIfNull true, the default and the value both getters pass, a missing
            // row gives an empty string; with false it gives null.
            return mobileFabProp != null ? mobileFabProp.value : returnEmptyIfNull ? string.Empty : null;
        }

        protected internal override Task OnBeforeSerializeAsync(CancellationToken cancellation = default)
        {
            // Before serializing, all rmmobilefabprop data objects are replaced by the map's
            // current rows, so edits made in the map reach the stored data. This is skipped while
            // the map has never been built.
            if (this._propToValue != null)
            {
                this.RemoveDataObjectsOfType<rmmobilefabprop>();
                this.AddDataObjects(this._propToValue.Values);
            }

            return Task.CompletedTask;
        }

        public static async Task DeleteAsync(WVMobileFloatingActionButton fab)
        {
            // Order: the delete command is recorded against the parent before the button is
            // detached from it. The linked operation is then deleted, non-recursively as listed,
            // and finally the button is removed from the repository.
            var repository = fab.Repository;
            var parentComp = await fab.GetParentComponentAsync(CancellationToken.None).ConfigureAwait(false);
            await fab.AddDeleteItemRepositoryCommandAsync(parentComp).ConfigureAwait(false);

            await parentComp.DetachMobileFabAsync(fab).ConfigureAwait(false);

            var deleteConfigItems = await fab.GetAdditionalDeleteItemsAsync(false, CancellationToken.None);
            foreach (var item in deleteConfigItems)
            {
                await item.DeleteAsync(CancellationToken.None);
            }

            await repository.RemoveRepositoryItemAsync(fab).ConfigureAwait(false);
        }

        /// <summary>
        /// Cached change-notification arguments, one per bindable property, that the setters pass
        /// when a value changes.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public static readonly PropertyChangedEventArgs OperationID = PropertyHelper.CreateEventArg<WVMobileFloatingActionButton, ItemID>((WVMobileFloatingActionButton o) => o.OperationID);

            public static readonly PropertyChangedEventArgs MobileComponentID = PropertyHelper.CreateEventArg<WVMobileFloatingActionButton, ItemID>((WVMobileFloatingActionButton o) => o.MobileComponentID);

            public static readonly PropertyChangedEventArgs ShowInFilterSelectionModeOnly = PropertyHelper.CreateEventArg<WVMobileFloatingActionButton, bool>((WVMobileFloatingActionButton o) => o.ShowInFilterSelectionModeOnly);

            public static readonly PropertyChangedEventArgs Icon = PropertyHelper.CreateEventArg<WVMobileFloatingActionButton, string>((WVMobileFloatingActionButton o) => o.Icon);

            public static readonly PropertyChangedEventArgs FabDisplayName = PropertyHelper.CreateEventArg<WVMobileFloatingActionButton, string>((WVMobileFloatingActionButton o) => o.FabDisplayName);
        }
    }
}
