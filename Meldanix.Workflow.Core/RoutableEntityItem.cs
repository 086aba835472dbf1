/*
 * Presents an entity record as a routable workflow work item, fetching the underlying EntityItem
 * and its EntityType from the session's type repository only when they are first needed. An item
 * is built either from an entity that is already loaded, or from a session, a type ID and an
 * entity ID with an optional name and display items; in the second case it stays unhydrated until
 * something reads BackingItem. Indexer reads and writes go through GetProperty and SetProperty.
 * These split values between the entity's fields and a local dictionary, and answer a few fixed
 * names from the queue. Most of the other IWorkItem members return fixed values.
 */
using Meldanix.Core;
using Meldanix.Entity;
using Meldanix.Entity.Common;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Meldanix.Types;
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core
{
    public class RoutableEntityItem : IWorkItem, INameLocalized, IPropertyContainer, IEquatable<IWorkItem>
    {
        /// <summary>
        /// Static, so one lock object is shared by every instance. Both lazy loaders check their
        /// field again inside it, so concurrent first reads of BackingItem or EntityType call the
        /// loader only once for that instance.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// Holds values for names that are neither entity fields nor extended field addresses. Once
        /// a name is stored here, GetProperty returns this value even after the entity has been
        /// loaded.
        /// </summary>
        private readonly Dictionary<string, object> _props = new Dictionary<string, object>();
        private readonly ISession _session;
        private readonly long _entityTypeId;
        private readonly long _id;
        private readonly string _initialName;
        /// <summary>
        /// False only for items built from IDs, until LoadBackingItem succeeds. It decides whether
        /// Name uses _initialName and whether GetProperty goes straight to the entity.
        /// </summary>
        private bool _isHydrated;
        private readonly IEnumerable<IWorkItemDisplayItem> _displayItems;
        private EntityItem _backingItem;
        private EntityType _entityType;

        /// <summary>
        /// Starts hydrated because the entity is already loaded. The type ID and ID are copied from
        /// it, and no initial name or display items are kept.
        /// </summary>
        private RoutableEntityItem(EntityItem backingItem)
        {
            Guard.VerifyArgumentNotNull(backingItem, "backingItem");

            _backingItem = backingItem;
            _session = backingItem.Session;
            _entityTypeId = backingItem.Type.ID;
            _id = backingItem.ID;
            _isHydrated = true;
        }

        /// <summary>
        /// Nothing is loaded here; the entity is fetched by type ID and ID on the first read of
        /// BackingItem.
        /// </summary>
        private RoutableEntityItem(
                  ISession session
                , long entityTypeId
                , long id
                , IEnumerable<IWorkItemDisplayItem> displayitems
                , string initialName = null)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotZero(entityTypeId, "entityTypeId");
            Guard.VerifyArgumentNotZero(id, "id");
            Guard.DoNotVerify(displayitems);
            Guard.DoNotVerify(initialName);

            _session = session;
            _entityTypeId = entityTypeId;
            _id = id;
            _initialName = initialName;
            _displayItems = displayitems;
        }

        public string NameLocalized { get { return this.Name; } }

        public object this[string columnName]
        {
            get { return GetProperty(columnName); }
            set { SetProperty(columnName, value); }
        }

        public object this[EntityField field]
        {
            // Field-typed access always goes to the entity, loading it on first use, and never
            // touches _props.
            get { return BackingItem[field]; }
            set { BackingItem[field] = value; }
        }

        object IWorkItem.this[object key]
        {
            // Convert.ToString turns a null key into an empty name, whereas the IPropertyContainer
            // indexer below calls ToString on the key and so throws for null.
            get { return this[Convert.ToString(key)]; }
            set { this[Convert.ToString(key)] = value; }
        }

        object IPropertyContainer.this[object key]
        {
            get { return GetProperty(key.ToString()); }
            set { this[key.ToString()] = value; }
        }

        protected EntityItem BackingItem
        {
            get
            {
                // If LoadBackingItem throws because the repository returned nothing, the field
                // stays null, so the next access tries the load again.
                if (_backingItem == null)
                {
                    lock (_lock)
                    {
                        if (_backingItem == null)
                            LoadBackingItem();
                    }
                }
                return _backingItem;
            }
        }

        public EntityType EntityType
        {
            get
            {
                // Loaded separately from the entity, so GetProperty and SetProperty can test field
                // names without loading the entity itself.
                if (_entityType == null)
                {
                    lock (_lock)
                    {
                        if (_entityType == null)
                            LoadEntityType();
                    }
                }
                return _entityType;
            }
        }

        public WorkItemType WorkItemType { get { return WorkItemType.EntityWorkItem; } }
        public long ID { get { return _id; } }
        public long ClassID { get { return _entityTypeId; } }
        public bool UniqueWorkItemIDRequiresClassID { get { return true; } }

        public string Name
        {
            get
            {
                // Before hydration the name given at construction is used. If none was given,
                // reading BackingItem loads the entity, which also marks the item hydrated.
                return !_isHydrated ? (_initialName ?? BackingItem.Name) : BackingItem.Name;
            }
        }

        public string DecoratedNameLocalized { get { return NameLocalized; } }
        public long ItemTypeID { get { return this.ClassID; } }
        /// <summary>
        /// For ID 42 named Invoice this gives "42 'Invoice' (Type EntityWorkItem)". The long form
        /// reads Name, so it may load the entity.
        /// </summary>
        public string IdentificationStringLong { get { return string.Format("{0} '{1}' (Type {2})", ID, Name, WorkItemType); } }
        public string IdentificationStringShort { get { return string.Format("{0} (Type {1})", ID, WorkItemType); } }
        public DateTime Date { get; set; }
        public DateTime InitialDate { get { return DateTime.MinValue; } }
        public long Institution { get { return -1; } }
        public long UserID { get { return -1; } }
        public bool IsActive { get { return true; } }
        public bool IsAvailable { get { return true; } }
        public bool IsKeywordsReadOnly { get { return false; } }
        public IEnumerable<IWorkItemDisplayItem> DisplayItems { get { return _displayItems; } }
        /// <summary>
        /// When this is null, GetProperty skips the queue names entirely.
        /// </summary>
        internal IQueue Queue { get; set; }

        public static RoutableEntityItem FromEntityItem(EntityItem backingItem)
        {
            Guard.DoNotVerify(backingItem);
            // Wraps an already loaded entity, so the resulting item starts hydrated.
            return new RoutableEntityItem(backingItem);
        }

        public static RoutableEntityItem FromTypeIdAndId(ISession session, long entityTypeId, long id, string name = null)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(entityTypeId);
            Guard.DoNotVerify(id);
            Guard.DoNotVerify(name);

            return new RoutableEntityItem(session, entityTypeId, id, null, name);
        }

        public static RoutableEntityItem FromTypeIdAndIdAndDisplayItems(
                      ISession session
                    , long entityTypeId
                    , long id
                    , IEnumerable<IWorkItemDisplayItem> displayitems
                    , string name = null)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(entityTypeId);
            Guard.DoNotVerify(id);
            Guard.DoNotVerify(displayitems);
            Guard.DoNotVerify(name);

            return new RoutableEntityItem(session, entityTypeId, id, displayitems, name);
        }

        public Element ToElement()
        {
            return BackingItem.ToElement(1L);
        }

        public void Save()
        {
            // A false return from the entity's Save becomes an exception naming the entity ID.
            if (!BackingItem.Save())
                throw new InvalidOperationException("Unable to save Entity " + ID);
        }

        public EntityFieldType GetFieldDataType(string dataAddress)
        {
            Guard.DoNotVerify(dataAddress);

            return BackingItem.GetFieldDataType(dataAddress);
        }

        private void LoadEntityType()
        {
            var repo = TypeRepository.GetRepository(_session.DataSourceName);

            _entityType = repo.GetType(_entityTypeId);

            if (_entityType == null)
                throw new ApplicationException("Unable to load EntityType for type ID " + _entityTypeId);
        }

        private void LoadBackingItem()
        {
            var repo = TypeRepository.GetRepository(_session.DataSourceName);

            // Reading EntityType first means the type is loaded, or its load fails, before the
            // item lookup runs. The cast requires the session to be a Session instance.
            _backingItem = repo.GetItem((Session)_session, EntityType, _id);

            if (_backingItem == null)
                throw new ArgumentException("Invalid Session, EntityType, or ID supplied");

            // Once this is set, GetProperty reads the loaded entity for any name that has no
            // value in the _props cache.
            _isHydrated = true;
        }

        public bool Equals(IWorkItem other)
        {
            Guard.DoNotVerify(other);

            var otherItem = other as RoutableEntityItem;

            // Only another RoutableEntityItem with the same ID and type ID counts as equal. Load
            // state, name and cached properties are ignored, so two items for type 7 and ID 42
            // match whether one was built from IDs and the other from a loaded entity.
            return otherItem != null 
                   && ID == otherItem.ID 
                   && ClassID == otherItem.ClassID;
        }

        bool IWorkItem.IsEquivalentItemTypeID(long itemTypeID)
        {
            Guard.DoNotVerify(itemTypeID);

            // ItemTypeID returns the type ID, so this holds exactly when the given ID equals the
            // entity type ID.
            return ((IWorkItem)this).ItemTypeID == itemTypeID;
        }

        //
        // Membership functions defined in IWorkItem
        //
        public void Refresh()
        {
           // Re-reads the entity from the repository and replaces the backing item without taking
           // the lock. Values already cached in _props stay in place.
           LoadBackingItem();
        }

        public bool RefreshName()
        {
            return false;
        }

        public void RefreshMetadata()
        { }

        public object GetMetadataValue(string valueName)
        {
            Guard.DoNotVerify(valueName);

            // Reads through the entity, so a metadata lookup loads it if it is not loaded yet.
            return BackingItem.GetValueEx(valueName);
        }

        public void Store(ISession session, long flags, long options, bool storeMetadata, bool newItem)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(flags);
            Guard.DoNotVerify(options);

            throw new NotImplementedException();
        }

        public bool StoreMetadata(StoreMetadataValidationOptions validationOptions = StoreMetadataValidationOptions.None)
        {
            return true;
        }

        public bool AccessPermitted(ISession session)
        {
            Guard.DoNotVerify(session);

            return true;
        }

        public bool RuntimeSecurityCheck(ISession session, bool forcecheck)
        {
            Guard.DoNotVerify(session);

            return true;
        }

        /// <summary>
        /// Properties are looked up in this order: the loaded entity (for names not in the local
        /// cache), then the local cache, then the queue values, then an entity field, which forces
        /// a load. If none of these applies, the result is null.
        /// </summary>
        private object GetProperty(string propertyName)
        {
            Guard.DoNotVerify(propertyName);

            // If the EntityItem object has been loaded and no local value is cached
            // then just retrieve the EntityField value.
            if (_isHydrated && !_props.ContainsKey(propertyName))
                return BackingItem.GetValueEx(propertyName);

            // Otherwise see if this RoutableEntityItem object has a cached value
            // of the property.
            object value;

            if (_props.TryGetValue(propertyName, out value))
                return value;

            // If this entity is in a queue and the property was requested with 
            // one of the special names then return the proper queue value.
            if (Queue != null)
            {
                // These three names are answered from the queue only when no value is cached and
                // the entity is not loaded, because for a loaded entity the first check has
                // already returned.
                switch (propertyName)
                {
                    case "QueueNum":
                        return Queue.ID;

                    case "QueueName":
                        return Queue.Name;

                    case "QueueExclusiveView":
                        return Queue.IsExclusiveView;
                }
            }

            // If all else fails then attempt to locate the actual EntityField
            // using the specified property name.
            EntityField field;
            // This check loads the EntityType, and a match then loads the entity. A name that is
            // not a field, not cached and not a queue name gives null.
            if (EntityType.TryGetField(propertyName, out field))
                return BackingItem.GetValueEx(propertyName);

            return null;
        }

        private void SetProperty(string propertyName, object value)
        {
            Guard.DoNotVerify(propertyName);
            Guard.DoNotVerify(value);

            // See if this is a known EntityField name.

            EntityField field;
            // Testing the name loads the EntityType even when the value ends up in _props.
            if (EntityType.TryGetField(propertyName, out field))
            {
                // If it is then don't cache the value, just go ahead and set 
                // it on the backing EntityItem.
                BackingItem.SetValue(propertyName, value);
                return;
            }

            // Check if the property matches pattern of an extended field.
            if (EntityType.IsExtendedFieldAddress(propertyName))
            {
                // Extended field addresses are written to the entity just like regular fields, so
                // they are never cached locally.
                BackingItem.SetValue(propertyName, value);
                return;
            }

            // If it's not a known EntityField name then simply store it in 
            // the local property dictionary.
            _props[propertyName] = value;
        }
    }
}
