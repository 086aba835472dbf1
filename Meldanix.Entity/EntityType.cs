/*
 * Holds the metadata for one entity type (names, table, key, name and lock fields, flags,
 * relationships, query definitions and optional code-behind classes) and turns it into items,
 * queries, Elements and pipe-separated resource text. A type is filled from an entitytype
 * EntityItem, an Element, a resource line or direct arguments. AddField then registers fields,
 * fills the special-field slots and links this type to the types it points at. Item and query
 * creation first resolves the code-behind classes once through GetCodeOverrides and then calls
 * compiled constructor delegates when they were found. Many members look up other types through
 * Repository, so it has to be set before they run.
 */
using Meldanix;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Resources;
using System.Text;
using Meldanix.Entity.Common;
using Schema = FenteLor;

namespace Meldanix.Entity
{
    /// <summary>
    /// State built on first use (code-behind delegates, log types, notifications) is cached on each
    /// instance. Later changes to the settings behind that state are not picked up, except that
    /// ClearNotifications lets notifications be fetched again.
    /// </summary>
    public class EntityType
    {
        /// <summary>
        /// Lookup source for related, security, log and system types. The EntityItem and (id, name,
        /// ...) constructors leave it null, and any member that calls Repository.GetType then
        /// throws a NullReferenceException until it is set.
        /// </summary>
        private TypeRepository _repository;
        /// <summary>
        /// Every field passed to AddField, including the primary key and the key fields.
        /// </summary>
        protected EntityFieldList _fields = new EntityFieldList();
        /// <summary>
        /// Holds only non-primary fields flagged IsKey. A non-empty list makes GenerateKey return 0
        /// because composite keys are not generated.
        /// </summary>
        protected EntityFieldList _keyFields = new EntityFieldList();
        /// <summary>
        /// Types that hold a relationship field pointing at this type. Other types' AddField calls
        /// fill it, and a Contains check keeps each type in it once.
        /// </summary>
        private readonly EntityTypeList _dependentTypes = new EntityTypeList();
        /// <summary>
        /// Relationship fields of other types that are flagged IsDependentRelation and target this
        /// type. GetStronglyDependentTypes maps them back to their owning types.
        /// </summary>
        private readonly EntityFieldList _cascadingDependents = new EntityFieldList(true);
        private QueryDefinitionList _queryDefinitions = new QueryDefinitionList();
        /// <summary>
        /// Set to true at the start of GetCodeOverrides, before any assembly is loaded. A failed
        /// load or a missing class is therefore never retried for this instance.
        /// </summary>
        private bool _codeOverridesResolved = false;
        /// <summary>
        /// Compiled parameterless constructor of the code-behind item class. When it is null, plain
        /// EntityItem objects are created.
        /// </summary>
        private Func<EntityItem> _emptyConstructorDelegate;
        /// <summary>
        /// Compiled constructor of the query class. When it is null, CreateQuery builds a base
        /// Query.
        /// </summary>
        private QueryConstructorDelegate _queryConstructorDelegate;
        /// <summary>
        /// InitializeQueryForType(Query) found on the code-behind class. It is invoked with a null
        /// target, so only a static method of that name can work.
        /// </summary>
        private MethodInfo _initializeQueryForType;
        private NotificationList _notifications;
        /// <summary>
        /// Security type name read from resource text. resolveSecurityType later turns it into
        /// SecurityTypeID once the named type is in the repository.
        /// </summary>
        private string _securityTypeName;
        private RelationshipList _relationships = new RelationshipList();
        private EntityField _optLockField;
        /// <summary>
        /// Raw display name. The DisplayName getter passes it through translation, while ToResource
        /// writes this raw value.
        /// </summary>
        private string _displayName;
        /// <summary>
        /// Cache of the event-log type (slot 0) and the change-log type (slot 1), built on first
        /// access by logTypes.
        /// </summary>
        private EntityType[] _logTypes;

        /// <summary>
        /// Builds a user-defined type from a stored entitytype row. Repository and ModuleVisibility
        /// are not set here.
        /// </summary>
        public EntityType(EntityItem typeItem)
        {
            ID = typeItem.GetLongValue("entitytypenum");
            Name = typeItem.GetStringValue("etname");
            string t = typeItem.GetStringValue("ettablename");
            string d = typeItem.GetStringValue("etdisplayname");
            // An empty ettablename or etdisplayname falls back to the name. For example, etname
            // "invoice" with an empty ettablename gives TableName "invoice".
            TableName = (t.Length == 0 ? Name : t);
            DisplayName = (d.Length == 0 ? Name : d);
            TypeAssemblyName = typeItem.GetStringValue("clrassemblyname");
            TypeClassName = typeItem.GetStringValue("clrtypename");
            QueryClassName = typeItem.GetStringValue("queryclrtypename");
            UIAssemblyName = typeItem.GetStringValue("uiclrassemblyname");
            UIClassName = typeItem.GetStringValue("uiclrtypename");
            Description = typeItem.GetStringValue("etdescription");
            SchemaName = typeItem.GetStringValue("etschemaname");
            GroupName = typeItem.GetStringValue("etgroupname");
            ExtensionTypeName = typeItem.GetStringValue("etexttable");
            Visibility = typeItem.GetLongValue("etvisibility");
            SecurityTypeID = typeItem.GetLongValue("securitytypenum");
            TrackChanges = typeItem.GetBooleanValue("ettrackchanges");
            EventLogging = typeItem.GetLongValue("eteventlogging");
            PublishedTypeNum = typeItem.GetLongValue("etpublishedid");
            Flags = typeItem.GetLongValue("flags");
            // Points key generation at the entitykey table under this type's name. GenerateKey
            // uses these two values when LegacyKeyID is 0 and there are no composite keys.
            IsUserDefined = true;
            KeyTableName = "entitykey";
            KeyName = Name;
            IsQueryable = true;
        }

        /// <summary>
        /// Creates a new Type object.
        /// It will be untracked in the database until someone SaveChanges()s with it.
        /// </summary>
        public EntityType(long id, string name, string tableName, string displayName)
        {
            // Do NOT UpdateFromElement here; use standard construction
            ID = id;
            Name = name;
            // Both tableName and displayName must be non-null because .Length is read. An empty
            // string falls back to name.
            TableName = (tableName.Length == 0 ? name : tableName);
            DisplayName = (displayName.Length == 0 ? name : displayName);
            IsQueryable = true;   // default - others may adjust it
            Visibility = 0x1L;     // Admin visibility
            TrackChanges = false;  // default
            EventLogging = 0;      // default
        }

        /// <summary>
        /// Creates a fully-populated Type object from the given data element
        /// </summary>
        public EntityType(TypeRepository repo, Element typeElement)
        {
            // Repository is set before UpdateFromElement so that lookups made afterwards have a
            // source. IsQueryable is set separately because UpdateFromElement never touches it.
            this.Repository = repo;
            IsQueryable = true; // default - will be adjusted if appropriate
            UpdateFromElement(typeElement);
        }

        /// <summary>
        /// Empty constructor for creation of previously-saved types.
        /// </summary>
        internal EntityType() { IsQueryable = true; /* default - will be adjusted if appropriate */ }

        /// <summary>
        /// Resolves code overrides on first use. It then calls the compiled query-class constructor
        /// if one was found, or builds a plain Query otherwise. Either way the query is bound to
        /// this type and the given repository.
        /// </summary>
        internal Query CreateQuery(TypeRepository tr, ISession session)
        {
            if (!_codeOverridesResolved)
                GetCodeOverrides();
            // The delegate's second parameter is typed as Meldanix.Core.Session, so the ISession
            // is passed through Utility.BadCast first.
            Query q = (_queryConstructorDelegate != null)
                ? _queryConstructorDelegate(tr, Utility.BadCast(session), this)
                : new Query(tr, session, this);

            return q;
        }

        /// <summary>
        /// Resets this type to reflect the data in the given Element
        /// </summary>
        public void UpdateFromElement(Element typeElement)
        {
            // id and etname are read unconditionally, unlike the optional properties further down.
            ID = Convert.ToInt64(typeElement["id"]);
            Name = typeElement["etname"].ToString();
            // Both results are checked with .Length, so they must come back non-null. An empty one
            // falls back to Name.
            string t = Utility.GetStringProperty(typeElement, "ettablename");
            string d = Utility.GetStringProperty(typeElement, "etdisplayname");
            TableName = t.Length == 0 ? Name : t;
            DisplayName = d.Length == 0 ? Name : d;
            // Each optional property is applied only when it is present. Re-applying a partial
            // Element therefore keeps the existing values for every property it lacks.
            if (typeElement.ContainsProperty("clrassemblyname"))
                TypeAssemblyName = typeElement["clrassemblyname"].ToString();
            if (typeElement.ContainsProperty("clrtypename"))
                TypeClassName = typeElement["clrtypename"].ToString();
            if (typeElement.ContainsProperty("queryclrtypename"))
                QueryClassName = typeElement["queryclrtypename"].ToString();
            if (typeElement.ContainsProperty("uiclrassemblyname"))
                UIAssemblyName = typeElement["uiclrassemblyname"].ToString();
            if (typeElement.ContainsProperty("uiclrtypename"))
                UIClassName = typeElement["uiclrtypename"].ToString();
            if (typeElement.ContainsProperty("etgroupname"))
                GroupName = typeElement["etgroupname"].ToString();
            if (typeElement.ContainsProperty("etvisibility"))
                Visibility = Convert.ToInt64(typeElement["etvisibility"]);
            if (typeElement.ContainsProperty("securitytypenum"))
                SecurityTypeID = Convert.ToInt64(typeElement["securitytypenum"]);
            // Any non-zero number turns change tracking on: 1 gives true and 0 gives false.
            if (typeElement.ContainsProperty("ettrackchanges"))
                TrackChanges = Convert.ToInt64(typeElement["ettrackchanges"]) != 0;
            if (typeElement.ContainsProperty("eteventlogging"))
                EventLogging = Convert.ToInt64(typeElement["eteventlogging"]);
            if (typeElement.ContainsProperty("etpublishedid"))
                PublishedTypeNum = Convert.ToInt64(typeElement["etpublishedid"]);
            if (typeElement.ContainsProperty("etschemaname"))
                SchemaName = typeElement["etschemaname"].ToString();
            if (typeElement.ContainsProperty("flags"))
                Flags = Convert.ToInt64(typeElement["flags"]);
            if (typeElement.ContainsProperty("etexttable"))
                ExtensionTypeName = Convert.ToString(typeElement["etexttable"]);
            // Unlike the optional properties above, this one is assigned on every call. A partial
            // Element still resets ModuleVisibility to whatever Utility.GetNumericProperty returns
            // for it.
            ModuleVisibility = (ModuleVisibility)Utility.GetNumericProperty(typeElement, "etmodulevisibility");
        }

        /// <summary>
        /// Save treats a value of 0 or less as a type that has not been inserted yet. AddField
        /// copies the current value into each field's TypeID.
        /// </summary>
        public long ID
        {
            get;
            internal set;
        }

        public string Name
        {
            get;
            protected set;
        }

        /// <summary>
        /// The name of the SQL table in which the data for this object type is stored.
        /// </summary>
        public string TableName
        {
            get;
            protected set;
        }

        /// <summary>
        /// The friendly name of this object type, typically displayed in the user interface.
        /// Returns translated string of property/resource key if exists, otherwise returns the value in the DB or class file
        /// </summary>
        public string DisplayName
        {
            get
            {
                return Utility.CheckForStringTranslation(_displayName);
            }
            set
            {
                _displayName = value;
            }
        }

        /// <summary>
        /// A list of all EntityField objects that make up the definition of this object type.
        /// </summary>
        public EntityFieldList Fields
        {
            get
            {
                return _fields;
            }
        }

        /// <summary>
        /// The field information on the object's primary key
        /// </summary>
        public EntityField PrimaryKey
        {
            get
            {
                return _primaryKey;
            }
            set
            {
                // Setting a new key marks it IsPrimary. The previous key keeps its flag and stays
                // in Fields.
                _primaryKey = value;
                if (_primaryKey != null)
                    _primaryKey.IsPrimary = true;
            }
        }
        /// <summary>
        /// Backing field. AddField writes it directly because a field it passes on is already
        /// IsPrimary.
        /// </summary>
        protected EntityField _primaryKey;

        /// <summary>
        /// The list of fields which constitute the object's (potentially complex) primary key.
        /// </summary>
        internal EntityFieldList KeyFields { get { return _keyFields; } }

        /// <summary>
        /// The name of the ID field
        /// </summary>
        public string PrimaryKeyName
        {
            // Throws rather than returning null when no primary key is set, so code that may meet
            // keyless types must check PrimaryKey first.
            get
            {
                if (PrimaryKey == null)
                    throw new NullReferenceException("No Primary Key defined for type " + Name + ". Primary Type is null and thius its Name cannot be provided.");
                return PrimaryKey.Name;
            }
        }

        public string PrimaryKeyColumnName
        {
            get
            {
                // Same rule as PrimaryKeyName, but returns the column name, which can differ from
                // the field name.
                if (PrimaryKey == null)
                    throw new NullReferenceException("No Primary Key defined for type " + Name + ". Primary Type is null and thius its ColumnName cannot be provided.");
                return PrimaryKey.ColumnName;
            }
        }

        /// <summary>
        /// Holds the field flagged IsOptLock. It is set only through AddField, and only when that
        /// field is not also primary, key or name.
        /// </summary>
        public EntityField OptLockField
        {
            get
            {
                return _optLockField;
            }
            private set
            {
                _optLockField = value;
            }
        }

        /// <summary>
        /// An alias for the previous method name, which should be removed once customers externally using
        /// this method have had a chance to update.
        /// </summary>
        public EntityFieldList CompositeKeys { get { return _keyFields; } }

        /// <summary>
        /// Set by the repository-aware constructor, UpdateFromResource and Save. Save fills it from
        /// the data source name when it is null.
        /// </summary>
        internal TypeRepository Repository
        {
            get
            {
                return _repository;
            }
            set
            {
                _repository = value;
            }
        }

        /// <summary>
        /// Path or file name of the code-behind assembly. When it is null or empty, the type is
        /// generic and GetCodeOverrides loads nothing.
        /// </summary>
        private string TypeAssemblyName
        {
            get;
            set;
        }
        /// <summary>
        /// Name of the item class looked up in that assembly. It needs a public parameterless
        /// constructor.
        /// </summary>
        private string TypeClassName
        {
            get;
            set;
        }
        /// <summary>
        /// Name of the query class looked up in the same assembly. It needs a public constructor
        /// taking TypeRepository, Session and EntityType in that order.
        /// </summary>
        private string QueryClassName
        {
            get;
            set;
        }
        /// <summary>
        /// Passed through Element and resource text only; nothing else in this class reads it.
        /// </summary>
        private string UIAssemblyName
        {
            get;
            set;
        }
        private string UIClassName
        {
            get;
            set;
        }
        /// <summary>
        /// When non-zero, GenerateKey asks the data layer for the next key by this number instead
        /// of by table and key name. AddField fills it from a primary key's MaxNumKey while it is
        /// still 0.
        /// </summary>
        internal long LegacyKeyID
        {
            get;
            set;
        }
        /// <summary>
        /// Bit 1 clear means AllowNulls, and bit 2 set means NoAutomaticKeyGeneration. For example,
        /// Flags 3 gives AllowNulls false and NoAutomaticKeyGeneration true, while Flags 0 gives
        /// true and false.
        /// </summary>
        public long Flags
        {
            get;
            set;
        }
        public ModuleVisibility ModuleVisibility
        {
            get;
            protected set;
        }
        public bool IsRoutable
        {
            get
            {
                // Only the View bit is tested, so other bits in ModuleVisibility don't matter. A
                // value with View set still gives false when no primary key exists.
                bool hasViewVisibility = ((int)ModuleVisibility & (int)ModuleVisibility.View) == (int)ModuleVisibility.View;
                bool hasPrimaryKey = PrimaryKey != null;
                return hasViewVisibility && hasPrimaryKey;
            }
        }

        internal RelationshipList Relationships
        {
            get
            {
                return _relationships;
            }
        }

        public bool NoAutomaticKeyGeneration
        {
            get
            {
                return (Flags & 2L) != 0;
            }
        }

        public bool AllowNulls
        {
            get
            {
                return (Flags & 1L) == 0;
            }
        }
        /// <summary>
        /// Only the EntityItem constructor sets this to entitykey. Empty table or key names send
        /// GenerateKey to its warning branch.
        /// </summary>
        internal string KeyTableName
        {
            get;
            set;
        }
        internal string KeyName
        {
            get;
            set;
        }
        public string ExtensionTypeName
        {
            get;
            set;
        }
        /// <summary>
        /// AddField sets it to 1 when a primary key is added, and resource text can also supply it.
        /// A value above 1 stops GenerateKey from producing a key.
        /// </summary>
        public long KeyCount
        {
            get;
            set;
        }
        public EntityType ExtensionType
        {
            get;
            set;
        }
        public bool IsUserExtended
        {
            get;
            set;
        }

        public bool IsUserExtension
        {
            get;
            set;
        }
        /// <summary>
        /// Supplies the log type names and the alternate data source. When it is null, the default
        /// log names and an empty data source are used.
        /// </summary>
        public Schema Schema
        {
            get;
            internal set;
        }
        /// <summary>
        /// True for any non-empty extension type name, whether or not ExtensionType has been
        /// resolved.
        /// </summary>
        public bool IsUserExtendable
        {
            get
            {
                return ((ExtensionTypeName != null) && (ExtensionTypeName.Length > 0));
            }
        }
        public bool IsUserDefined
        {
            get;
            set;
        }
        public bool IsView
        {
            get
            {
                // Decided by the runtime class, so only instances created as View return true.
                return this is View;
            }
        }
        public string Description
        {
            get;
            private set;
        }
        public string SchemaName
        {
            get;
            set;
        }
        public string GroupName
        {
            get;
            private set;
        }
        public long Visibility
        {
            get;
            private set;
        }
        /// <summary>
        /// Every constructor starts it at true. UpdateFromElement and UpdateFromResource leave it
        /// unchanged.
        /// </summary>
        public bool IsQueryable
        {
            get;
            internal set;
        }
        public long SecurityTypeID
        {
            get;
            internal set;
        }
        public EntityType SecurityType
        {
            get
            {
                // Looked up through Repository on every read. A SecurityTypeID of 0 means there is
                // no security type and gives null.
                return (SecurityTypeID == 0) ? null : Repository.GetType(SecurityTypeID);
            }
        }
        public EntityField NameField
        {
            get;
            set;
        }
        public bool TrackChanges
        {
            get;
            set;
        }
        public long PublishedTypeNum
        {
            get;
            set;
        }
        public long TypeNumToRecord
        {
            // This value is written as the first resource column. For example, ID 42 with
            // PublishedTypeNum 0 records 42, while PublishedTypeNum 7 records 7.
            // UpdateFromResource reads that column back into ID, so a published number becomes the
            // ID of a reloaded type.
            get { return (PublishedTypeNum == 0) ? ID : PublishedTypeNum; }
        }
        public long EventLogging
        {
            get;
            set;
        }

        public string AlternateDataSource
        {
            get
            {
                // Gives an empty string when no Schema is attached; otherwise it passes the
                // Schema's value through.
                return this.Schema != null ? this.Schema.AlternateDataSource : "";
            }
        }

        /// <summary>
        /// Determines if the given fieldName points to a field in a related type.
        /// Used by Forms to decide of a edit control should be loaded as a nested control.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public bool IsExtendedFieldAddress(String fieldName)
        {
            // A name counts as extended when it starts with the primary key name plus a dot; with
            // key "id", "id.title" is extended and "title" is not. PrimaryKey.Name is read without
            // a null check, so a primary key is required.
            if (fieldName.StartsWith(PrimaryKey.Name + "."))
                return true;

            return false;

        }

        /// <summary>
        /// Works in the opposite direction to IsExtendedFieldAddress. A known field flagged IsLocal
        /// gets the key prefix, so "notes" becomes "id.notes" when the key is "id". Unknown and
        /// non-local names come back unchanged.
        /// </summary>
        public string GetLocalFieldsDataAddress(string fieldName)
        {
            EntityField field = null;
            if (Fields.TryGetValue(fieldName, out field))
            {
                if (field.IsLocal)
                    return PrimaryKey.Name + "." + fieldName;
                return fieldName;
            }
            return fieldName;
        }

        private EntityType[] logTypes
        {
            get
            {
                // The first null test skips the lock once the cache is built. The second, inside
                // the lock, stops two threads that both saw null from building it twice.
                if (_logTypes == null)
                {
                    lock (this)
                    {
                        if (_logTypes == null)
                        {
                            EntityType[] loggingTypes = new EntityType[3];
                            // Default log type names. A Schema name, when non-empty, replaces each
                            // slot independently.
                            string[] logTypeNames = new string[] { "entityeventlog", "entityitemhistory" };
                            if (this.Schema != null)
                            {
                                if (!String.IsNullOrEmpty(this.Schema.EventLogName))
                                {
                                    logTypeNames[0] = this.Schema.EventLogName;
                                }
                                if (!String.IsNullOrEmpty(this.Schema.ChangeLogName))
                                {
                                    logTypeNames[1] = this.Schema.ChangeLogName;
                                }
                            }

                            // Looked up in Repository once. Whatever it returns, null included,
                            // stays cached for the life of this instance, which is why ToElement
                            // checks both log types for null.
                            loggingTypes[0] = Repository.GetType(logTypeNames[0]);
                            loggingTypes[1] = Repository.GetType(logTypeNames[1]);

                            // Assigned only after both lookups have finished, so the unlocked
                            // outer check never sees a half-filled array.
                            _logTypes = loggingTypes;
                        }
                    }
                }
                return _logTypes;
            }
        }

        internal EntityType EventLogType
        {
            get
            {
                return logTypes[0];
            }
        }

        internal EntityType ChangeLogType
        {
            get
            {
                return logTypes[1];
            }
        }

        public bool IsGeneric
        {
            get
            {
                // A type without an assembly name has no code-behind item or query class.
                return String.IsNullOrEmpty(TypeAssemblyName);
            }
        }

        public void InitializeQueryForType(Query query)
        {
            // Overrides are resolved first, so the static method is found before it is checked
            // for.
            if (!_codeOverridesResolved)
                GetCodeOverrides();
            if (_initializeQueryForType != null)
            {
                if (query.Constraints != null && query.Constraints.Count > 0)
                {
                    // Only the last constraint's connector is set to None. A query with no
                    // constraints is left untouched before the type's method runs.
                    query.Constraints[query.Constraints.Count - 1].Connector = QueryConnector.None;
                }
                object[] paramList = new object[] { query };
                // The query is passed as the single argument, and any constraints the method adds
                // land on the same Query object.
                _initializeQueryForType.Invoke(null, paramList);
            }
        }

        /// <summary>
        /// Called from the EntityItem constructor: this method gives the Type an
        /// opportunity to create an initialized instance of its code-behind class
        /// for any one particular object instance.
        /// </summary>
        /// <remarks>
        /// If the Type doesn't have code overrides, then this function just runs
        /// the EntityItem constructor.
        /// </remarks>
        internal EntityItem createStronglyTypedItem(ISession session, EntityItem sourceItem)
        {
            // Resolved once per type, so creating the first item may load the code-behind
            // assembly.
            if (!_codeOverridesResolved)
                GetCodeOverrides();
            // The compiled constructor gives the code-behind subclass; without one, a plain
            // EntityItem is created.
            EntityItem item = _emptyConstructorDelegate != null
                ? _emptyConstructorDelegate()
                : new EntityItem();

            // Source values are copied in before Type and session are attached. A null sourceItem
            // gives an empty item.
            if (sourceItem != null)
                sourceItem.Copy(item);

            item.Type = this;
            item.SetSession(session);
            // Runs last, after data, Type and session are all in place.
            item.OnItemInitialized();
            return item;
        }

        /// <summary>
        /// Set by GetCodeOverrides. It stays false for generic types, when the item class is
        /// missing, and until overrides are resolved.
        /// </summary>
        internal bool InitializationMethodIsOverridden
        {
            get;
            private set;
        }

        internal EntityItem CreateItem()
        {
            // Creates an item with no session and no source data.
            return createStronglyTypedItem(null, null);
        }

        public EntityItem CreateItem(ISession session)
        {
            return createStronglyTypedItem(session, null);
        }

        /// <summary>
        /// Creates an EntityItem object based on a Meldanix.Types.Element's content.
        /// This item will not be ready for adding until you set its AddAllowed property to true.
        /// </summary>
        /// <param name="sourceElement"></param>
        /// <returns></returns>
        public EntityItem CreateItem(Element sourceElement)
        {
            return CreateItem(null, sourceElement);
        }

        /// <summary>
        /// Creates an EntityItem object based on a Meldanix.Types.Element's content.
        /// This item will not be ready for adding until you set its AddAllowed property to true.
        /// </summary>
        /// <param name="sourceElement"></param>
        /// <returns></returns>
        public EntityItem CreateItem(ISession session, Element sourceElement, bool fillNullValues = false)
        {
            // Defaults are filled first so that values from the Element overwrite them afterwards.
            EntityItem newItem = (EntityItem)createStronglyTypedItem(session, null);
            newItem.FillInDefaultValues(session, fillNullValues);
            newItem.SetSession(session);
            // Stores the given Element as the item's last update source.
            newItem._lastUpdateSource = sourceElement;
            newItem.Type = this;
            EntityFieldList typeFields = newItem.Type.Fields;

            // Copies only keys this type accepts: its own field names, names starting with an
            // underscore, and a field name followed by RelatedTextFieldNameSuffix. All other keys
            // are silently dropped.
            foreach (string key in sourceElement.Properties.Keys)
            {
                if (typeFields.Find(key) != null)
                {  // Normal type field
                    newItem.SetValue(key, sourceElement[key]);
                }
                else if (key.StartsWith("_"))
                {  // Extended field
                    newItem.SetValue(key, sourceElement[key]);
                }

                else if (key.EndsWith(EntityItem.RelatedTextFieldNameSuffix))
                {
                    // Strips the suffix to find the field the text belongs to. The value is still
                    // stored under the full suffixed key.
                    string relatedTextColumn = key.Substring(0, key.Length - EntityItem.RelatedTextFieldNameSuffix.Length);
                    if (typeFields.Find(relatedTextColumn) != null)
                    {  // Normal type field
                        newItem.SetValue(key, sourceElement[key]);
                    }
                }
            }

            // The item ID is taken from the primary key value when the Element carries one. A
            // value Convert.ToInt64 cannot parse throws.
            if (PrimaryKey != null && PrimaryKey.Name != null && sourceElement.ContainsProperty(PrimaryKey.Name))
                newItem.ID = Convert.ToInt64(sourceElement[PrimaryKey.Name]);
            return newItem;
        }

        /// <summary>
        /// Creates an item from a source data item and this type. The resulting item will be ready for addition.
        /// </summary>
        public EntityItem CreateItem(ISession session, EntityItem sourceData)
        {
            // sourceData's values are copied during creation. The Element built below only records
            // the prior state.
            EntityItem newItem = (EntityItem)createStronglyTypedItem(session, sourceData);

            // grab the source element which would have been the data before any updates to the sourceData object.
            // this way when we send the sourceData later, it will only have the new information.
            Element source = sourceData.ToElement();
            // ToElement wraps the data under an item property. If that property is not an Element,
            // the as cast gives null, which is what gets stored.
            source = source["item"] as Element;
            newItem._lastUpdateSource = source;

            // The ID is taken from the source item's primary key value when present; otherwise the
            // item keeps its created ID.
            if (PrimaryKey != null && PrimaryKey.Name != null && sourceData.ContainsValue(PrimaryKey.Name))
                newItem.ID = Convert.ToInt64(sourceData.GetValue(PrimaryKey.Name));
            return newItem;
        }

        /// <summary>
        /// Creates a new EntityItem containing the data of the type this method is called on
        /// using the default field values in the entitydef MetaData and row values from the
        /// ADO.NET IDataReader set as the data.
        /// </summary>
        public EntityItem CreateItem(ISession session, System.Data.IDataReader reader)
        {
            // Starts from a session-bound item and loads it from the reader. Then every column of
            // the current row is written again by name through the indexer.
            EntityItem newItem = CreateItem(session);
            newItem.LoadFromReader(reader);
            newItem.Type = this;

            // Only the current row is read, so the caller must already have moved the reader onto
            // a row with Read.
            for (int i = 0; i < reader.FieldCount; i++)
            {
                newItem[reader.GetName(i)] = reader.GetValue(i);
            }


            // The ID comes from the loaded key column when it is present.
            if (PrimaryKey != null && PrimaryKey.Name != null && newItem.ContainsKey(PrimaryKey.Name))
                newItem.ID = newItem.GetLongValue(PrimaryKey.Name);
            return newItem;
        }

        /// <summary>
        /// The special-field checks form an else-if chain, so a field flagged both primary and name
        /// is used only as the primary key. Relationship linking below runs for every kind of
        /// field.
        /// </summary>
        public void AddField(EntityField field)
        {
            _fields.Add(field);
            // Copies this type's current ID into the field. A later change to ID does not update
            // fields that were already added.
            field.TypeID = ID;
            if (field.IsPrimary)
            {
                _primaryKey = field;
                // Adding any primary key sets KeyCount to 1, replacing a count that came from
                // resource text.
                KeyCount = 1;
                // Inherit value from primary key field - this will override anything
                // set as the type's LegacyKeyID if both are present.
                if (LegacyKeyID == 0 && !String.IsNullOrEmpty(field.MaxNumKey))
                    LegacyKeyID = Convert.ToInt64(field.MaxNumKey);
            }
            else if (field.IsKey)
            {
                _keyFields.Add(field);
            }
            else if (field.IsName)
            {
                NameField = field;
            }
            else if (field.IsOptLock)
            {
                OptLockField = field;
            }
            // A relationship field links the two types. The target lists this type as dependent
            // once, and dependent-relation fields are added to the target's DependentFields
            // without a duplicate check. Repository must be set for the target lookup.
            if (field.RelatedTypeID > 0)
            {
                EntityType relatedType = Repository.GetType(field.RelatedTypeID);
                if (!relatedType.DependentTypes.Contains(this))
                    relatedType.addDependentType(this);
                if (field.IsDependentRelation)
                    relatedType.AddDependentField(field);
            }
        }

        internal void AddQueryDefinition(QueryDefinition queryDef)
        {
            _queryDefinitions.Add(queryDef);
        }

        internal void RemoveQueryDefinition(QueryDefinition queryDef)
        {
            _queryDefinitions.Remove(queryDef);
        }

        public QueryDefinitionList QueryDefinitions
        {
            get
            {
                return _queryDefinitions;
            }
        }

        /// <summary>
        /// Extracts the field information corresponding to the given field ID, if available.
        /// </summary>
        /// <param name="id">the ID of the field to return</param>
        /// <param name="field">receives the field definition</param>
        /// <returns>True if the specified field exists; false otherwise.</returns>
        public bool TryGetField(long id, out EntityField field)
        {
            return Fields.TryGetValue(id, out field);
        }

        /// <summary>
        /// A name whose first character is a digit is treated as a field ID, so "15" looks up field
        /// 15. "1abc" makes Convert.ToInt64 throw, and an empty name throws on name[0].
        /// </summary>
        public bool TryGetField(String name, out EntityField field)
        {
            if (Char.IsDigit(name[0]))
                return TryGetField(Convert.ToInt64(name), out field);
            return Fields.TryGetValue(name, out field);
        }

        /// <summary>
        /// Retrieves the collection of EntityField objects in this type that represent
        /// the relationship(s) that point to the specified EntityType.
        /// </summary>
        /// <returns>A possibly-empty but never-null list of EntityFields.</returns>
        public EntityFieldList FindRelationshipFields(string typeName)
        {
            // Resolves the name through Repository, then matches on the type ID.
            EntityType type = Repository.GetType(typeName);
            return FindRelationshipFields(type);
        }

        /// <summary>
        /// Retrieves the collection of EntityField objects in this type that represent
        /// the relationship(s) that point to the specified EntityType.
        /// </summary>
        /// <returns>A possibly-empty but never-null list of EntityFields.</returns>
        public EntityFieldList FindRelationshipFields(EntityType forType)
        {
            // Matches on RelatedTypeID alone and returns every matching field in Fields order.
            // forType must be non-null because its ID is read.
            long forTypeID = forType.ID;
            EntityFieldList relationshipFields = new EntityFieldList();
            foreach (EntityField field in Fields)
            {
                if (field.RelatedTypeID == forTypeID)
                {
                    relationshipFields.Add(field);
                }
            }
            return relationshipFields;
        }

        /// <summary>
        /// List of all items of this type that have a relationship to this type item.
        /// i.e. if I-9 TYPE has a "docnum" relationship field, Document TYPE's DependentTypes will include I-9.
        /// </summary>
        public EntityTypeList DependentTypes
        {
            get
            {
                return _dependentTypes;
            }
        }

        /// <summary>
        /// List of foreign key fields in other types that are marked as being required
        /// and for which this type is the target.
        /// </summary>
        /// <remarks>
        /// Due to bugs in the Legacy translation layer's handling of aspects of the
        /// Entity relationship definition, the dependent relationship properties might
        /// not all be available. Until that is resolved, this property is semi-internal.
        /// </remarks>
        public EntityFieldList DependentFields
        {
            get
            {
                return _cascadingDependents;
            }
        }

        /// <summary>
        /// Retrieves the types that are completely dependent upon this one.
        /// </summary>
        public EntityTypeList GetStronglyDependentTypes(ISession session)
        {
            // Uses the repository for the session's data source rather than this type's
            // Repository. Each dependent field adds the type found by its TypeID.
            TypeRepository repo = TypeRepository.GetRepository(session.DataSourceName);
            EntityFieldList relationFields = DependentFields;
            EntityTypeList types = new EntityTypeList();
            if (relationFields.Count > 0)
            {
                // Inspect the fields for required relationships and include their type
                // owners if they weren't already included in the list.
                foreach (EntityField rf in relationFields)
                {
                    EntityType et = repo.GetType(rf.TypeID);
                    types.Add(et);
                }
            }
            return types;
        }
        /// <summary>
        /// Returns the targets of this type's own relationship fields. With
        /// onlyGetDependentParentTypes true, only IsDependentRelation fields count. A target
        /// referenced by two fields appears twice in the list.
        /// </summary>
        public List<EntityType> GetTypesOfContainedRelationships(bool onlyGetDependentParentTypes = false)
        {
            List<EntityType> relatedTypes = new List<EntityType>();
            foreach (EntityField field in Fields)
            {
                if (field.RelatedTypeID != 0)
                {
                    if (field.IsDependentRelation || !onlyGetDependentParentTypes)
                        relatedTypes.Add(Repository.GetType(field.RelatedTypeID));
                }
            }
            return relatedTypes;
        }

        /// <summary>
        /// Called on the target type from another type's AddField, after that call's Contains
        /// check.
        /// </summary>
        private void addDependentType(EntityType relatedType)
        {
            _dependentTypes.Add(relatedType);
        }

        internal void AddDependentField(EntityField dependentField)
        {
            _cascadingDependents.Add(dependentField);
        }

        /// <summary>
        /// Reads the name-field value for one row by ID directly from TableName. It returns an
        /// empty string when the type has no name field or no primary key.
        /// </summary>
        public string GetInstanceNameValue(ISession session, long id)
        {
            if (NameField == null || PrimaryKey == null)
                return "";
            EntityDataAccess eda = new EntityDataAccess(session);

            return eda.GetRelatedValue(session, TableName, id, NameField.Name, PrimaryKey.ColumnName);
        }

        internal long GenerateKey()
        {
            long key = 0;
            EntityDataAccess eda = new EntityDataAccess(Repository.DataSourceName);
            // LegacyKeyID wins whenever it is non-zero. Otherwise composite keys give 0, set
            // KeyTableName and KeyName are used, and a single primary key without key names falls
            // back to entitykey under Name. For example, a type from the EntityItem constructor
            // with LegacyKeyID 0 calls GenerateKey("entitykey", Name).
            if (LegacyKeyID == 0)
            {
                // A KeyCount above 1 or any extra key field returns 0, so no key source is used.
                if (KeyCount > 1 || _keyFields.Count > 0)
                {
                    // We don't support generating composite keys
                    return 0L;
                }
                else if (String.IsNullOrEmpty(KeyTableName) || String.IsNullOrEmpty(KeyName))
                {
                    // KeyCount 0 means no primary key was ever added. The error is logged and key
                    // stays 0.
                    if (KeyCount == 0)
                    {
                        ErrorViewerWriter.Write(0,
                            String.Format("Warning: Type {0} has no key fields defined", Name),
                            Microsoft.Extensions.Logging.LogLevel.Error);
                    }
                    else
                    {
                        ErrorViewerWriter.Write(0, String.Format(
                            "Warning: Type {0} is not registered with a legacy maxnumkey value but a primary key is defined - " +
                            "generating Entity-based key value", Name), Microsoft.Extensions.Logging.LogLevel.Error);
                        // Uses the same entitykey table and Name key as the EntityItem
                        // constructor's defaults.
                        key = eda.GenerateKey("entitykey", Name);
                    }
                }
                else
                {
                    key = eda.GenerateKey(KeyTableName, KeyName);
                }
            }
            else
            {
                key = eda.GenerateKey(LegacyKeyID);
            }
            return key;
        }

        /// <summary>
        /// Converts this type to an Element
        /// </summary>
        public Element ToElement()
        {
            // Writes every persisted setting under its column name, so the result can feed
            // CreateItem and UpdateFromElement. It also adds read-only extras such as
            // uidisplayname, log type names, keycount and primarykeyfieldname.
            Element typeElement = new Element("Type");
            typeElement["etname"] = Name;
            // Stores the translated DisplayName through the getter, not the raw _displayName.
            typeElement["etdisplayname"] = DisplayName;
            typeElement["uidisplayname"] = Strings.GetString(DisplayName);
            typeElement["etexttable"] = ExtensionTypeName;
            // Written as both id and entitytypenum. UpdateFromElement reads id, while the
            // EntityItem constructor reads entitytypenum.
            typeElement["id"] = ID; //for backwards compatibility
            typeElement["entitytypenum"] = ID;
            typeElement["isuserdefined"] = IsUserDefined;
            typeElement["isuserextendable"] = IsUserExtendable;
            typeElement["isuserextended"] = IsUserExtended;
            typeElement["isuserextension"] = IsUserExtension;
            typeElement["isqueryable"] = IsQueryable;
            typeElement["legacykeyid"] = LegacyKeyID;
            typeElement["keytablename"] = KeyTableName;
            typeElement["keyname"] = KeyName;
            typeElement["ettablename"] = TableName;
            typeElement["clrassemblyname"] = TypeAssemblyName;
            typeElement["clrtypename"] = TypeClassName;
            typeElement["uiclrassemblyname"] = UIAssemblyName;
            typeElement["uiclrtypename"] = UIClassName;
            typeElement["etdescription"] = Description;
            typeElement["etexttable"] = ExtensionTypeName;
            typeElement["etschemaname"] = SchemaName;
            typeElement["etgroupname"] = GroupName;
            typeElement["etvisibility"] = Visibility;
            typeElement["securitytypenum"] = SecurityTypeID;
            typeElement["ettrackchanges"] = TrackChanges ? 1 : 0;
            typeElement["eteventlogging"] = EventLogging;
            typeElement["etpublishedid"] = PublishedTypeNum;
            // Reading the log types here builds and caches them, so Repository must be set.
            typeElement["eventlogtypename"] = EventLogType == null ? "" : EventLogType.Name;
            typeElement["changelogtypename"] = ChangeLogType == null ? "" : ChangeLogType.Name;
            typeElement["flags"] = Flags;
            typeElement["AlternateDataSource"] = AlternateDataSource;

            // Adds the security type's name next to its number. This also needs Repository and an
            // ID that resolves.
            if (SecurityTypeID != 0)
                typeElement["securitytypenum.etname"] = Repository.GetType(SecurityTypeID).Name;
            typeElement["etmodulevisibility"] = (long)ModuleVisibility;
            typeElement["queryclrtypename"] = QueryClassName;
            typeElement["keycount"] = KeyCount;
            typeElement["primarykeyfieldname"] = (PrimaryKey == null ? "" : PrimaryKey.Name);
            return typeElement;
        }

        public string ToResource()
        {
            // Values equal to Name are written as empty columns because UpdateFromResource falls
            // back to Name for empty columns 2 and 3. For example, TableName "invoice" with Name
            // "invoice" is written as an empty column.
            string tableName = TableName == Name ? "" : TableName;
            // Uses the raw _displayName, so a translation key is kept instead of its translated
            // text.
            string displayName = _displayName == Name ? "" : _displayName;
            // The security type is stored by name, not by number. resolveSecurityType turns it
            // back into an ID after loading.
            string securityTypeName = SecurityTypeID == 0 ? "" : Repository.GetType(SecurityTypeID).Name;
            StringBuilder res = new StringBuilder(2048);
            // Writes twenty columns in the positions UpdateFromResource reads. Only the name and
            // display name pass through EscapeResourceData; the other text columns are written as
            // they are.
            res.AppendFormat("\r\n>{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}|{12}|{13}|{14}|{15}|{16}|{17}|{18}|{19}\r\n",
                TypeNumToRecord, ResourceEntry.EscapeResourceData(Name), tableName, ResourceEntry.EscapeResourceData(displayName), LegacyKeyID,
                TypeAssemblyName, TypeClassName, ExtensionTypeName, KeyCount, SchemaName, GroupName, Visibility,
                securityTypeName, TrackChanges ? 1 : 0, EventLogging, Flags, UIAssemblyName, UIClassName, (long)ModuleVisibility,
                QueryClassName);

            bool isForSingleUser = true;

            // With isForSingleUser true, each of the three filters passes every field, query
            // definition and relationship.
            foreach (EntityField field in Fields)
            {
                if (isForSingleUser || !IsUserExtension || !field.IsUserExtension)
                    res.Append(field.ToResource(Repository));
            }

            foreach (QueryDefinition qd in QueryDefinitions)
            {
                if (isForSingleUser || !IsUserExtension || !qd.IsLocal)
                {
                    res.Append("\r\n");
                    res.Append(qd.ToResource(Repository));
                }
            }

            foreach (Relationship rel in Relationships)
            {
                if (isForSingleUser || !IsUserExtension || !rel.IsLocal)
                {
                    res.Append("\r\n");
                    res.Append(rel.ToResource());
                }
            }

            return res.ToString();
        }

        internal void resolveSecurityType(TypeRepository repo)
        {
            // A null or empty name leaves SecurityTypeID unchanged. Otherwise the named type must
            // be found in repo.
            if (_securityTypeName != null && _securityTypeName.Length > 0)
                SecurityTypeID = repo.GetType(_securityTypeName).ID;
        }

        public static EntityType FromResource(TypeRepository repo, string resource)
        {
            // The parameterless constructor starts IsQueryable at true; everything else comes from
            // the resource header line.
            EntityType et = new EntityType();
            et.UpdateFromResource(repo, resource);
            return et;
        }

        protected void UpdateFromResource(TypeRepository repo, string resource)
        {
            // Reads columns by position, in the order ToResource writes them. Column 0 becomes ID,
            // and optional columns fall back to defaults, so an empty column 2 gives TableName
            // equal to Name.
            EntityType t = this;
            t.Repository = repo;
            ResourceEntry resEntry = new ResourceEntry(resource);
            t.ID = resEntry.GetLongAt(0);
            t.Name = resEntry.GetStringAt(1);
            t.TableName = resEntry.GetOptionalString(2, t.Name);
            t.DisplayName = resEntry.GetOptionalString(3, t.Name);
            t.LegacyKeyID = resEntry.GetOptionalLong(4, 0L);
            t.TypeAssemblyName = resEntry.GetStringAt(5);
            t.TypeClassName = resEntry.GetStringAt(6);
            t.ExtensionTypeName = resEntry.GetStringAt(7);
            t.KeyCount = resEntry.GetOptionalLong(8, 0);
            t.SchemaName = resEntry.GetStringAt(9);
            t.GroupName = resEntry.GetStringAt(10);
            t.Visibility = resEntry.GetLongAt(11);
            // The security type stays a name here. SecurityTypeID means nothing until
            // resolveSecurityType runs.
            t._securityTypeName = resEntry.GetStringAt(12, null);
            t.TrackChanges = resEntry.GetBoolAt(13);
            t.EventLogging = resEntry.GetOptionalLong(14, 0L);
            t.Flags = resEntry.GetOptionalLong(15, 0L);
            t.UIAssemblyName = resEntry.GetStringAt(16);
            t.UIClassName = resEntry.GetStringAt(17);
            // A missing column 18 gives ModuleVisibility 0, so IsRoutable is false.
            t.ModuleVisibility = (ModuleVisibility)resEntry.GetOptionalLong(18, 0);
            t.QueryClassName = resEntry.GetOptionalString(19, "");
        }

        /// <summary>
        /// Creates an Entity Types FROM a Database Table
        /// </summary>
        /// <param name="tableName">The name of the Database Table to find and generate metadata from.</param>
        internal static void CreateFromDBTable(ISession session, string tableName)
        {
            // Uses the session's data source both for reading columns and for inserting rows.
            CreateFromDBTable(session, session.DataSourceName, tableName, "");
        }

        /// <summary>
        /// Creates an Entity Types FROM a Database Table
        /// </summary>
        /// <param name="tableName">The name of the Database Table to find and generate metadata from.</param>
        internal static void CreateFromDBTable(ISession session, string dataSourceName, string tableName, string schemaName)
        {
            // Column metadata comes from dataSourceName, but the new type and field rows go into
            // the session's data source through its repository.
            TypeRepository repo = TypeRepository.GetRepository(session.DataSourceName);
            EntityAdminDataAccess typeEda = new EntityAdminDataAccess(dataSourceName);
            EntityDataAccess entityItemEda = new EntityAdminDataAccess(session.DataSourceName);
            ElementList columns = typeEda.GetColumnListForTable(tableName);
            // A table that returns no columns inserts nothing.
            if (columns.Count > 0)
            {
                EntityType typeType = repo.GetType("entitytype");
                EntityType fieldType = repo.GetType("entityfield");
                EntityItem statusTypeItem = repo.CreateItem(session, typeType);
                statusTypeItem.SetValue("etname", tableName);
                statusTypeItem.SetValue("etdisplayname", tableName);
                statusTypeItem.SetValue("ettablename", tableName);
                // This value is written as the type row's etvisibility.
                statusTypeItem.SetValue("etvisibility", 1); // visible will Admin rights        
                if (!String.IsNullOrEmpty(schemaName))
                {
                    statusTypeItem.SetValue("etschemaname", schemaName);
                }
                // Insert returns the new type number, which each field row below points to through
                // entitytypenum.
                long typeNum = entityItemEda.Insert(statusTypeItem);
                foreach (Element column in columns)
                {
                    string datatype = column["datatype"].ToString();

                    // A numeric column with scale 0 is treated as an integer. numeric(10,0) maps
                    // to integer, while numeric(10,2) stays numeric.
                    if (datatype == "numeric" && Utility.GetNumericProperty(column, "scale") == 0)
                        datatype = "integer";

                    // The column Element is reused as the field row, with entityfield column names
                    // added alongside the raw metadata.
                    column["etdatatypecode"] = (long)EntityField.FieldTypeFromLit(datatype);
                    column["entitytypenum"] = typeNum;
                    column["etcolumnname"] = column["name"];
                    column["etdisplayname"] = column["name"];
                    column["etlength"] = column["length"];
                    column["etvisibility"] = 1L;
                    // CreateItem(Element) keeps only entityfield field names, underscore names and
                    // related-text keys. Raw metadata keys such as datatype are dropped unless
                    // entityfield defines them.
                    EntityItem fieldItem = fieldType.CreateItem(column);
                    entityItemEda.Insert(fieldItem);
                }
            }
        }

        /// <summary>
        /// Creates a new Type object as a result of a database change.
        /// </summary>
        /// <param name="tableName">The name of the database object in question - this could be a view or a table.</param>
        internal static void CreateFromDBChanges(TypeRepository repo, string tableName)
        {
            // Row 0 describes the type and every later row describes one field. Nothing happens
            // when no rows come back.
            ElementList rows = EntityDataAccess.GetPublishedTypeInfo(tableName);
            if (rows.Count > 0)
            {
                EntityType typeType = repo.GetType("entitytype");
                EntityType fieldType = repo.GetType("entityfield");

                Element row0 = rows[0] as Element;
                // Built from row 0 with this repo, then given the number from entitytypenum, which
                // replaces the id UpdateFromElement read.
                EntityType t = new EntityType(repo, row0);
                t.ID = Convert.ToInt64(row0["entitytypenum"]);
                t.Visibility = 1;
                // The type is added to repo before any of its fields are added.
                repo.AddType(t);

                for (int i = 1; i < rows.Count; i++)
                {
                    Element rowN = rows[i] as Element;
                    // Literal type and usage names are turned into codes before the EntityField is
                    // built from the row.
                    rowN["etdatatypecode"] = (long)EntityField.FieldTypeFromLit(rowN["dtlit"].ToString());
                    rowN["etusagetype"] = (long)EntityField.UsageTypeFromLit(rowN["usagelit"].ToString());
                    rowN["etvisibility"] = 1;
                    EntityField fieldData = new EntityField(rowN);
                    fieldData.ID = Convert.ToInt64(rowN["entityfieldnum"]);
                    repo.AddFieldToType(t, fieldData);
                }
            }
        }

        internal EntityField UserNumField
        {
            get
            {
                // Returns the first field, in Fields order, that relates to the useraccount type,
                // or null if there is none.
                long userTypeID = Repository.GetType("useraccount").ID;
                foreach (EntityField @field in Fields)
                {
                    if (@field.RelatedTypeID == userTypeID)
                        return @field;
                }
                return null;
            }
        }

        internal EntityField UserGroupNumField
        {
            get
            {
                // Same search as UserNumField, but against the usergroup type.
                long userGroupTypeID = Repository.GetType("usergroup").ID;
                foreach (EntityField @field in Fields)
                {
                    if (@field.RelatedTypeID == userGroupTypeID)
                        return @field;
                }
                return null;
            }
        }

        internal EntityField SecureIDField
        {
            get
            {
                // A field named entityitemid wins outright.
                EntityField entityitemid = Fields.Find("entityitemid");
                if (entityitemid != null)
                    return entityitemid;

                long userTypeID = Repository.GetType("useraccount").ID;
                long userGroupTypeID = Repository.GetType("usergroup").ID;
                // Otherwise the first relationship field whose target is neither useraccount nor
                // usergroup is used. If none exists, the result is null.
                foreach (EntityField @field in Fields)
                {
                    long relatedTypeID = @field.RelatedTypeID;
                    if (relatedTypeID != 0 && relatedTypeID != userTypeID && relatedTypeID != userGroupTypeID)
                        return @field;
                }
                return null;
            }
        }

        internal EntityField RightsMapField
        {
            get
            {
                // Returns the first field with the Security usage type, or null if there is none.
                foreach (EntityField @field in Fields)
                {
                    if (@field.UsageType == EntityFieldUsageType.Security)
                        return @field;
                }
                return null;
            }
        }

        public NotificationList Notifications
        {
            get
            {
                // Fetched from Repository on first read and cached. ClearNotifications drops the
                // cache so the next read fetches again.
                if (_notifications == null)
                    _notifications = Repository.GetNotifications(NotificationSources.Types, ID);
                return _notifications;
            }
        }

        public void ClearNotifications()
        {
            if (_notifications != null)
            {
                // The list is emptied before it is dropped, so any caller still holding the old
                // reference also sees it empty.
                _notifications.Clear();
                _notifications = null;
            }
        }

        /// <summary>
        /// This is used to (mostly) duplicate this type in a local data source.
        /// Only the bare type (and its fields) are created - not relationships
        /// or subordinate object types.
        /// </summary>
        /// <param name="dataSourceName"></param>
        internal void PersistAsNew(string dataSourceName)
        {
            // Inserts this type's row into the given data source and takes on the returned ID. A
            // TableName containing * is then rewritten using that ID.
            EntityDataAccess justPrint = new EntityDataAccess(dataSourceName);
            EntityType typeType = TypeRepository.GetRepository(dataSourceName).GetType("entitytype");

            // IDs at or below this value are reset to 0 so the insert assigns a new number. Higher
            // IDs are written into the row and kept.
            if (ID <= 700001L)
                ID = 0;
            Element es = this.ToElement();
            EntityItem e = typeType.CreateItem(es);
            if (ID != 0)
            {
                e["entitytypenum"] = ID;
                e.ID = ID;
            }
            ID = justPrint.Insert(e);
            // For example, TableName ext_* with new ID 812 becomes ext_812 as both name and table,
            // and the row is updated to match.
            if (TableName.Contains("*"))
            {
                string finalTableName = TableName.Replace("*", ID.ToString());
                e["etname"] = finalTableName;
                e["ettablename"] = finalTableName;
                justPrint.Update(e);
                TableName = finalTableName;
                Name = finalTableName;
            }
        }
        private void GetCodeOverrides()
        {
            // Loads the assembly, then builds the item constructor delegate, finds the static
            // InitializeQueryForType, checks OnItemInitialized, and finally builds the query
            // constructor delegate.
            if (!_codeOverridesResolved)
            {
                // Marked as resolved before anything is loaded, so an exception or a missing class
                // below is not retried on later calls.
                _codeOverridesResolved = true;

                if (!string.IsNullOrEmpty(TypeAssemblyName))
                {
                    Assembly ta = null;
                    try
                    {
                        // Tries LoadFrom with the name as given first. Any failure retries
                        // relative to the executing assembly's base path, and a failure there
                        // propagates to the caller.
                        ta = Assembly.LoadFrom(TypeAssemblyName);
                    }
                    catch (Exception)
                    {
                        // Not a fully-qualified path - can we find it in our current working directory?
                        ta = Assembly.LoadFrom(Utility.GetExecutingAssemblyBasePath() + TypeAssemblyName);
                    }

                    if (!string.IsNullOrEmpty(TypeClassName))
                    {
                        Type clazz = ta.GetType(TypeClassName);
                        // A missing item class is logged and ends the method before the query
                        // class is looked up, so the query override is skipped too.
                        if (clazz == null)
                        {
                            ErrorViewerWriter.Write(0, "Business Object class not resolved; type not found: " + TypeClassName, Microsoft.Extensions.Logging.LogLevel.Error);
                            return;
                        }
                        // GetConstructor(Type.EmptyTypes) looks up the public parameterless
                        // constructor.
                        ConstructorInfo emptyConstructor = clazz.GetConstructor(Type.EmptyTypes);
                        _emptyConstructorDelegate = makeConstructorDelegate(emptyConstructor);
                        _initializeQueryForType = clazz.GetMethod("InitializeQueryForType",
                            new Type[] { typeof(Query) });
                        InitializationMethodIsOverridden = methodIsOverridden(clazz, "OnItemInitialized");
                    }
                    if (!string.IsNullOrEmpty(QueryClassName))
                    {
                        // The query class's constructor must take TypeRepository, Session and
                        // EntityType in this order, matching the dynamic method built by
                        // makeQueryConstructorDelegate.
                        ConstructorInfo qce = ta.GetType(QueryClassName).GetConstructor(
                            new Type[] { typeof(TypeRepository), typeof(Meldanix.Core.Session), typeof(EntityType) });
                        _queryConstructorDelegate = makeQueryConstructorDelegate(qce);
                    }
                }
            }
        }

        /// <summary>
        /// Somewhat hackish function to determine if an OnItemInitialized method
        /// exists on a known subtype. It was made a function so that it could run
        /// once to set state rather than every time an item was created.
        /// </summary>
        private bool methodIsOverridden(Type type, string methodName)
        {
            // True only when the class itself declares OnItemInitialized and that method overrides
            // one first declared on EntityItem. An override inherited from an intermediate class
            // gives false because its DeclaringType is that intermediate class.
            MethodInfo derivedMethod = type.GetMethod("OnItemInitialized");
            MethodInfo baseMethod = derivedMethod.GetBaseDefinition();
            return derivedMethod.DeclaringType == type
                && baseMethod.DeclaringType == typeof(EntityItem);
        }

        private Func<EntityItem> makeConstructorDelegate(ConstructorInfo emptyConstructor)
        {
            // Emits a dynamic method that only does newobj and ret. The returned delegate creates
            // an instance with a direct call instead of invoking the ConstructorInfo each time.
            Type t = emptyConstructor.DeclaringType;
            DynamicMethod dm = new DynamicMethod(t.Name + "_EntityItemDynamicConstructor_", t,
                Type.EmptyTypes);
            ILGenerator il = dm.GetILGenerator();
            il.Emit(OpCodes.Newobj, emptyConstructor);
            il.Emit(OpCodes.Ret);
            return dm.CreateDelegate(typeof(Func<EntityItem>)) as Func<EntityItem>;
        }

        private QueryConstructorDelegate makeQueryConstructorDelegate(ConstructorInfo constructor)
        {
            // Same pattern as makeConstructorDelegate, with three arguments. Arguments 0 to 2 are
            // pushed in order before newobj, so the constructor's parameter order must match
            // TypeRepository, Session, EntityType.
            Type t = constructor.DeclaringType;
            DynamicMethod dm = new DynamicMethod(t.Name + "_EntityQueryDynamicConstructor_", t,
                new Type[] { typeof(TypeRepository), typeof(Meldanix.Core.Session), typeof(EntityType) });
            ILGenerator il = dm.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Ldarg_2);
            il.Emit(OpCodes.Newobj, constructor);
            il.Emit(OpCodes.Ret);
            return dm.CreateDelegate(typeof(QueryConstructorDelegate)) as QueryConstructorDelegate;

        }

        public void Save(EntityDataAccess eda)
        {
            bool isDeleted = false;

            // A type built without a repository gets the one for the eda's data source.
            if (Repository == null)
            {
                Repository = TypeRepository.GetRepository(eda.DataSourceName);
            }
            EntityType typeType = Repository.GetType("entitytype");
            // The row is built from ToElement, so only settings that ToElement writes are saved.
            EntityItem typeItem = typeType.CreateItem(ToElement());
            // An ID above 0 updates the existing row. Otherwise the row is inserted, the type
            // takes on the new ID, and it is registered with the repository.
            if (ID > 0)
            {
                EntityType origType = this;
                if (isDeleted)
                {
                    typeItem.Delete();
                    this.Repository.RemoveType(origType);
                }
                else
                {
                    eda.Update(typeItem);
                }
            }
            else
            {
                ID = eda.Insert(typeItem);
                string name = typeItem.GetStringValue("etname");
                // A * in the name is replaced by the new ID in both name and table name, then the
                // row is updated. For example, tmp_* with ID 812 becomes tmp_812.
                if (name.Contains("*"))
                {
                    name = name.Replace("*", ID.ToString());
                    typeItem["ettablename"] = name;
                    typeItem["etname"] = name;
                    typeItem.ID = ID;
                    typeItem["entitytypenum"] = ID;
                    eda.Update(typeItem);
                    Name = name;
                    TableName = name;
                }
                // Only newly inserted types are added to the repository here; the update branch
                // leaves the repository as it is.
                Repository.AddType(this);
            }
        }
    }
}
