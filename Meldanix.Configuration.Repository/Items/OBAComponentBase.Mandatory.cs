/*
 * Keeps a component's property rows in a dictionary keyed by TEnum. The dictionary is rebuilt from
 * the item's data objects on initialize and on refresh, and the typed GetComponentPropertyAs...
 * and AddOrUpdateComponentProperty helpers read and write it. Rows whose obacompnum is a different
 * component's number are grouped by that number instead. On serialization the item's
 * obacomponentprop data objects are replaced by the dictionary's rows, so values set through the
 * helpers are what the command carries. The class also links and unlinks user groups through the
 * repository's relationship manager, running a command and raising an event for each, and builds
 * new child components through CreateBaseComponentAsync.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Diagnostics;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Commands.OnBaseApps;
using Meldanix.Configuration.Repository.Events.OnBaseApps;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.OnBaseApps;
using Meldanix.Localization;
using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Components;
using Meldanix.OnBaseApps.Enumerations;
using FenteLor;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Base class for OnBaseApps components, includes helper methods for managing component properties.
    /// </summary>
    public class OBAComponentBase<TEnum> : OBAComponentBase, IOBAComponent
    {
        /// <summary>
        /// Rows of this component, keyed by the enum value parsed from each row's obacompprop. Null
        /// until a load finds rows or a property is first written; the getters treat null as every
        /// property missing.
        /// </summary>
        private Dictionary<TEnum, obacomponentprop> _prop2Value;
        /// <summary>
        /// Rows whose obacompnum names another component, grouped by that number. Set to null after
        /// a load that finds rows but none of this kind.
        /// </summary>
        private Dictionary<long, List<obacomponentprop>> _additionalID2Prop;

        /// <inheritdoc cref="RepositoryItemBase" />
        /// <param name="repository"><inheritdoc cref="RepositoryItemBase" path="/param[@name='repository']" /></param>
        /// <param name="itemType"><inheritdoc cref="RepositoryItemBase" path="/param[@name='itemType']" /></param>
        /// <param name="itemData"><inheritdoc cref="RepositoryItemBase" path="/param[@name='itemData']" /></param>
        public OBAComponentBase(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) :
            base(repository, itemType, itemData)
        {
        }

        /// <inheritdoc />
        protected internal override Task InitializeAsync(CancellationToken cancellation)
        {
            // Properties are loaded synchronously before the base initialization is started.
            onInitializeOrRefresh();
            return base.InitializeAsync(cancellation);
        }

        /// <inheritdoc />
        protected override Task OnRepositoryItemRefreshedOverrideAsync()
        {
            onInitializeOrRefresh();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Hook for subclasses. It runs after the property dictionaries are rebuilt, on both
        /// initialize and refresh, so overrides can already read component properties.
        /// </summary>
        protected virtual void OnInitializeOrRefresh()
        {
        }

        private void onInitializeOrRefresh()
        {
            // Order matters: the subclass hook may read properties, so the rows must be loaded
            // first.
            initializeProperties();
            OnInitializeOrRefresh();
        }

        private void initializeProperties()
        {
            // Rebuilds under the same lock that GetOrAdd holds while it checks and adds entries.
            lock (dgx)
            {
                IEnumerable<obacomponentprop> props = GetDataObjects<obacomponentprop>();
                // Resource rows are keyed by obacomppropnum so that RESOURCE-flagged properties
                // can pick up their text. ToDictionary throws if two resource rows share a number.
                Dictionary<long, obaresource> resourceMap = GetDataObjects<obaresource>()
                    .ToDictionary(r => r.obacomppropnum, r => r);

                // With no rows, both dictionaries keep whatever they held before. On a first load
                // this leaves _prop2Value null, which the getters read as empty values.
                if (props.Any())
                {
                    _prop2Value = new Dictionary<TEnum, obacomponentprop>();
                    _additionalID2Prop = new Dictionary<long, List<obacomponentprop>>();
                    foreach (obacomponentprop prop in props)
                    {
                        // A resource-backed property takes the text of the resource row with the
                        // same obacomppropnum, or null when there is no such row.
                        if (FlagUtility.IsFlagSet(prop.flags, ComponentPropertyFlags.RESOURCE))
                        {
                            resourceMap.TryGetValue(prop.obacomppropnum, out obaresource value);
                            prop.obavalue = value?.obaresource_;
                        }
                        // The member is found by Enum.Parse on the number's string form, ignoring
                        // case. For example, obacompprop 3 parses to the TEnum value 3. Add throws
                        // if two rows map to the same value.
                        if (prop.obacompnum == ID.DatabaseID)
                        {
                            //real set
                            _prop2Value.Add(
                                (TEnum) Enum.Parse(typeof(TEnum), prop.obacompprop.ToString(), true),
                                prop);
                        }
                        else
                        {
                            //additional
                            if (!_additionalID2Prop.TryGetValue(prop.obacompnum, out List<obacomponentprop> set))
                            {
                                // The first row seen for a given other component creates its list.
                                set = new List<obacomponentprop>();
                                _additionalID2Prop.Add(prop.obacompnum, set);
                            }

                            set.Add(prop);
                        }
                    }

                    // Left null rather than empty when every row belonged to this component.
                    if (_additionalID2Prop.Count == 0)
                    {
                        _additionalID2Prop = null;
                    }
                }
            }
        }

        /// <inheritdoc />
        protected override Task OnModifiedExistingItemOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation = default)
        {
            // Any change to an existing item queues an update command, whatever the change type or
            // property name.
            return AddUpdateItemRepositoryCommandAsync(null);
        }

        #region User Group Specific

        /// <summary>
        /// Raised after the relationship is added and the AddUserGroupToComponentCommand has run.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;
        /// <summary>
        /// Raised after the relationship is removed and the RemoveUserGroupFromComponentCommand has
        /// run.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;

        /// <summary>
        /// Returns the collection of User Groups with access to this Application component.
        /// </summary>
        public IEnumerable<UserGroup> UserGroupsWithAccess
        {
            get
            {
                // Reads the relationship under the OnBaseApps key, the same key the async getter,
                // attach and detach use, so the two getters agree.
                foreach (IRelationshipChildItemData childData in Repository.RelationshipManager.GetChildrenValues(this,
                             RelationshipKeys.OnBaseApps.Component.UserGroup))
                {
                    // Direct cast of each child item found under the user-group key.
                    yield return (UserGroup) childData.Item;
                }
            }
        }

        /// <summary>
        /// Asynchronously returns the collection of User Groups with access to this Application component.
        /// </summary>
        public Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation)
        {
            return Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this,
                RelationshipKeys.OnBaseApps.Component.UserGroup, cancellation);
        }

        /// <summary>
        /// Attaches a User Group to this component.
        /// </summary>
        /// <param name="userGroup">User group to attach</param>
        public async Task AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            // Both items must belong to the same repository; this is checked before any
            // relationship changes.
            if (Repository != userGroup.Repository)
            {
                throw new ArgumentException(
                    $"User Group {userGroup.Name} does not belong in the same repository as Screen Component {Name}");
            }

            // The relationship is changed first. The command and the event follow only when the
            // add succeeds, and a false result (the link already exists) becomes an
            // ArgumentException.
            if (!await Repository.RelationshipManager
                    .TryAddChildAsync(this, userGroup, RelationshipKeys.OnBaseApps.Component.UserGroup, cancellation)
                    .ConfigureAwait(false))
            {
                throw new ArgumentException($"Application {Name} already contains User Group {userGroup.Name}");
            }

            // Records the attachment as a repository command, then notifies subscribers.
            await Repository.ExecuteCommandAsync(new AddUserGroupToComponentCommand(this, userGroup));
            OnUserGroupAttached(userGroup);
        }

        /// <summary>
        /// Detaches a User Group from this component.
        /// </summary>
        /// <param name="userGroup">User group to detach</param>
        public async Task DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            // A false result means the group was not linked under this key, which is reported as
            // ArgumentException. The command and the event run only after a successful removal.
            if (!await Repository.RelationshipManager
                    .RemoveChildAsync(this, userGroup, RelationshipKeys.OnBaseApps.Component.UserGroup, CancellationToken.None)
                    .ConfigureAwait(false))
            {
                throw new ArgumentException(
                    $"Application Component {Name} does not contain User Group {userGroup.Name}");
            }

            await Repository.ExecuteCommandAsync(new RemoveUserGroupFromComponentCommand(this, userGroup));
            OnUserGroupDetached(userGroup);
        }

        /// <summary>
        /// Handlers run synchronously on the calling thread, before AttachUserGroupAsync completes.
        /// </summary>
        protected void OnUserGroupAttached(UserGroup userGroup)
        {
            UserGroupAttached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
        }

        /// <summary>
        /// Handlers run synchronously on the calling thread, before DetachUserGroupAsync completes.
        /// </summary>
        protected void OnUserGroupDetached(UserGroup userGroup)
        {
            UserGroupDetached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
        }

        #endregion UserGroup Specific

        /// <summary>
        /// Builds a new obacomponent row, wraps it in an item through RepositoryItemFactory,
        /// registers it with the repository, and links it under the parent. A create command is
        /// queued last, once the item is fully set up.
        /// </summary>
        internal static async Task<T> CreateBaseComponentAsync<T>(Repository repository, OBAComponentBase parentComponent, ItemID primaryComponentId, Guid guid, string componentType, string name, CancellationToken cancellation) where T : OBAComponentBase<TEnum>
        {
            RepositoryItemFactory.OBAComponentTypes.TryGetValue(componentType, out var obaComponentTypeData);
            // The type's entry from OBAComponentTypes supplies the Item1 passed to
            // CanAddChildComponent, and a false answer throws CreationLimitReachedException. The
            // component type equal to this literal skips that check.
            if (componentType != "922990fd-9c5f-4aa0-a811-682c70e1eb14"
                && !parentComponent.CanAddChildComponent(obaComponentTypeData.Item1))
            {
                throw new CreationLimitReachedException();
            }
            var repositoryData = new RepositoryItemData();
            obacomponent data = new obacomponent();
            // The ID comes from the repository's allocator for component items, and all flags
            // start cleared.
            data.obacompnum = repository.AllocateNewID(RepositoryItemType.OBAComponent);
            data.flags = 0;
            data.obacomptype = componentType;
            // Item IDs are stored in the row as 64-bit values, using the same conversion as the
            // parent number below.
            data.primarycompnum = Utility.GetItemIDAsInt64PropertyValue(primaryComponentId);
            data.obaname = name;
            data.obacompguid = guid.ToString();
            if (parentComponent != null)
            {
                data.parentnum = Utility.GetItemIDAsInt64PropertyValue(parentComponent.ID);
            }

            repositoryData.AddDataObject(data);

            T newComponent = await RepositoryItemFactory
                .CreateAsync<T>(repository, RepositoryItemType.OBAComponent, repositoryData)
                .ConfigureAwait(false);

            newComponent.OnCreated();

            await repository.AddRepositoryItemAsync(newComponent).ConfigureAwait(false);

            // Without a parent, the item is registered but gets no link, no sequence number and no
            // event.
            if (parentComponent != null)
            {
                await parentComponent.AttachChildComponentAsync(newComponent).ConfigureAwait(false);
                // SequenceNum is the child count the parent reports after the attach. For example,
                // a parent reporting 3 children gives the new component SequenceNum 3.
                newComponent.SequenceNum = (await parentComponent.GetChildComponentsAsync<OBAComponentBase>(cancellation)).Count();
                // The parent's listeners are told about the sequence change only after the number
                // is set.
                await parentComponent
                    .ChildComponentSequenceChangedEvent
                    .FireEventAsync(parentComponent, new OBAComponentChildrenEventArgs(parentComponent, newComponent))
                    .ConfigureAwait(false);
            }

            // mark the item as new
            await newComponent.AddCreateItemRepositoryCommandAsync(null).ConfigureAwait(false);
            return newComponent;
        }

        /// <summary>
        /// Sealed, so subclasses cannot change how property rows are written. The item's property
        /// data objects are rebuilt from _prop2Value before the item is handed to the command, and
        /// the method always reports success.
        /// </summary>
        protected sealed override async Task<bool> CommandSerializeOverrideAsync(ClientRepositoryCommandData command, CancellationToken cancellation)
        {
            // remove anything we know about as props
            RemoveDataObjectsOfType<obacomponentprop>();
            if (_prop2Value != null)
            {
                // save the props
                AddDataObjects(_prop2Value.Values);
            }
            // save out any data objects that have been modified or that we don't recognize
            await command.AddDataObjectsAsync(this);
            return true;
        }

        /// <summary>
        /// Returns a property's stored text. When there is no dictionary or no row,
        /// returnEmptyIfNull chooses between an empty string and null. A row that exists but holds
        /// null returns null either way.
        /// </summary>
        protected string GetComponentPropertyAsString(TEnum property, bool returnEmptyIfNull = true,
            bool getActualDescriptionText = true)
        {
            if (_prop2Value == null)
            {
                return returnEmptyIfNull ? string.Empty : null;
            }
            if (_prop2Value.TryGetValue(property, out obacomponentprop val))
            {
                return val.obavalue;
            }
            return returnEmptyIfNull ? string.Empty : null;
        }

        protected ItemID GetComponentPropertyAsItemID(TEnum property, RepositoryItemType itemType)
        {
            // A missing or unparsable value reads as 0, and that 0 is then converted to an item ID
            // of the given type.
            long id = GetComponentPropertyAsLong(property);
            return GetDataObjectPropertyAsItemID(itemType, id);
        }

        protected long GetComponentPropertyAsLong(TEnum property)
        {
            // TryParse leaves 0 on failure, so missing, null or non-numeric text all give 0, while
            // "12" gives 12.
            long.TryParse(GetComponentPropertyAsString(property, false, false), out var longProp);
            return longProp;
        }

        protected bool GetComponentPropertyAsBool(TEnum property)
        {
            // Only text that parses to exactly 1 is true. "0", "2", "true" and a missing value all
            // give false.
            long.TryParse(GetComponentPropertyAsString(property, false), out var longProp);
            return longProp == 1;
        }

        /// <summary>
        /// Adds a component property or sets it to the given value.
        /// </summary>
        /// <param name="property">The property</param>
        /// <param name="value">The new value</param>
        protected void AddOrUpdateComponentProperty(TEnum property, bool value)
        {
            // Convert.ToInt64 maps true to 1 and false to 0, the form GetComponentPropertyAsBool
            // reads back.
            AddOrUpdateComponentProperty(property, Convert.ToInt64(value));
        }

        /// <summary>
        /// Adds a component property or sets it to the given value.
        /// </summary>
        /// <param name="property">The property</param>
        /// <param name="value">The new value</param>
        protected void AddOrUpdateComponentProperty(TEnum property, long value)
        {
            // Numbers are stored as decimal text; for example, 42 becomes "42".
            AddOrUpdateComponentProperty(property, value.ToString());
        }

        /// <summary>
        /// Adds a component property or sets it to the given value.
        /// </summary>
        /// <param name="property">The property</param>
        /// <param name="value">The new value</param>
        protected void AddOrUpdateComponentProperty(TEnum property, string value)
        {
            // The row is created on first write. The value is trimmed, so " a " is stored as "a",
            // and null stays null.
            obacomponentprop cp = getOrAddComponentProperty(property);
            if (cp != null)
            {
                cp.obavalue = value?.Trim();
            }
        }

        private obacomponentprop getOrAddComponentProperty(TEnum property)
        {
            if (_prop2Value == null)
            {
                // Created lazily so that a component loaded without rows can still be written to.
                _prop2Value = new Dictionary<TEnum, obacomponentprop>();
            }
            // The enum value's number becomes obacompprop, the same number initializeProperties
            // parses back into TEnum.
            long prop = ((IConvertible)property).ToInt64(null);
            // A new row gets a freshly allocated property number, this component's DatabaseID as
            // its owner, and cleared flags.
            obacomponentprop GenValue(TEnum c) => new obacomponentprop()
            {
                obacompprop = prop,
                obacomppropnum = Repository.AllocateNewID(RepositoryItemType.OBAComponentProperty),
                obacompnum = DatabaseID,
                flags = 0
            };
            return GetOrAdd(_prop2Value, property, GenValue);
        }

        /// <summary>
        /// The value is generated and inserted only when the key is absent, with the check and the
        /// insert under one lock, so two callers for the same key get the same row.
        /// </summary>
        private TVal GetOrAdd<TKey, TVal>(Dictionary<TKey, TVal> dictionary, TKey key, Func<TKey, TVal> fnGenValue)
        {
            // lock while checking or modifying the prop collection
            TVal val;
            lock (dgx)
            {
                if (!dictionary.TryGetValue(key, out val))
                {
                    val = fnGenValue(key);
                    dictionary.Add(key, val);
                }
            }
            return val;
        }

        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // After a save, primarycompnum is replaced with the number the save context returns
            // for that primary component type and old number.
            dataObject.primarycompnum = await postSaveCtx.GetUpdatedDatabaseIDAsync(PrimaryComponentType, dataObject.primarycompnum);
        }
    }
}
