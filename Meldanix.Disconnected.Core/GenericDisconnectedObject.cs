/*
 * Gives each disconnected entity type T a set of per-type metadata, built once by reflection
 * through a self-referencing base class. The metadata covers its column names, its primary keys,
 * the columns that map remote ids to local ones, and a serializer and deserializer assembled from
 * those columns. The static constructor runs once per closed type and fills read-only fields that
 * every instance shares for hashing, equality, debug text and resolution. Instances cache their
 * hash code, hash string and ToString text on first use. Installation is one such entity, keyed on
 * DataSource.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Data.Linq.Mapping;
using System.Text;
using Meldanix.Common;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Types.Serialization;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Each entity passes itself as T, as Installation does, so each closed type gets its own copy
    /// of the static fields below.
    /// </summary>
    public abstract class GenericDisconnectedObject<T> : DisconnectedObject
        where T : DisconnectedObject, new()
    {
        #region Private Static Read-Only variables

        /// <summary>
        /// Names of every property declared on T, public or not, that carries a ColumnAttribute, in
        /// reflection order; this includes Timestamp, which the serializer loop skips.
        /// </summary>
        private static readonly ReadOnlyCollection<string> _propertyNameList;
        /// <summary>
        /// Primary key property names sorted by name, so every method that walks the keys sees them
        /// in the same order.
        /// </summary>
        private static readonly ReadOnlyCollection<string> _primaryKeyList;
        /// <summary>
        /// Same keys in the same order, but an encrypted key is listed under its storage name, so
        /// hashing and equality read the stored value.
        /// </summary>
        private static readonly ReadOnlyCollection<string> _primaryKeyListForGetHashCode;
        /// <summary>
        /// One helper per column that carries a ResolveAttribute; _willRequireResolution is true
        /// when there is at least one, and each new instance copies it into NeedsResolving.
        /// </summary>
        private static readonly ReadOnlyCollection<ResolutionHelper> _resolutionHelpers;
        /// <summary>
        /// Both stay null if no column qualifies for serialization or if building them throws, so
        /// callers of GenericSerializer and GenericDeserializer must allow for null.
        /// </summary>
        private static readonly ElementDeserializer<T> _deserializer;
        private static readonly ElementSerializer<T> _serializer;
        private static readonly bool _willRequireResolution;

        #endregion Private Static Read-Only variables

        #region Private variables

        /// <summary>
        /// Filled on the first GetHashCode call and not recomputed afterwards, even if key values
        /// change.
        /// </summary>
        private int? _hashCode = null;

        private string _hashString = null;

        private string _toStringValue = null;

        #endregion Private variables

        #region Static constructor

        /// <summary>
        /// Static constructor
        /// </summary>
        static GenericDisconnectedObject()
        {
            // The query is deferred, so each ToReadOnlyCollection call below and the foreach loop
            // run the reflection again over T's properties. DeclaredOnly limits it to members T
            // declares itself, including overrides such as Installation's Timestamp, and NonPublic
            // lets protected columns through.
            var propertiesInfoResults = typeof(T).GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic)
                .Select(property =>
                    new { property, encryptedValueAttribute = property.GetCustomAttributes(typeof(EncryptedStorageAttribute), false).SingleOrDefault() as EncryptedStorageAttribute })
                .Where(c => c.property.GetCustomAttributes(typeof(ColumnAttribute), false).Any())
                .Select(c => new
                {
                    Name = c.property.Name,
                    Type = c.property.PropertyType,
                    IsEnumeration = c.property.PropertyType.IsEnum,
                    TheProperty = c.property,
                    EncryptedAttribute = c.encryptedValueAttribute,
                    ResolveAttribute = c.property.GetCustomAttributes(typeof(ResolveAttribute), false).SingleOrDefault() as ResolveAttribute,
                    IsPrimaryKey = (c.property.GetCustomAttributes(typeof(ColumnAttribute), false)[0] as ColumnAttribute).IsPrimaryKey,
                    BackingElement = c.encryptedValueAttribute == null ? c.property.Name : c.encryptedValueAttribute.Storage
                });

            _propertyNameList = propertiesInfoResults.Select(x => x.Name).ToReadOnlyCollection();
            _primaryKeyList = propertiesInfoResults
                .Where(propertyItem => propertyItem.IsPrimaryKey)
                .OrderBy(propertyItem => propertyItem.Name)
                .Select(propertyItem => propertyItem.Name)
                .ToReadOnlyCollection();
            _primaryKeyListForGetHashCode = propertiesInfoResults
                .Where(propertyItem => propertyItem.IsPrimaryKey)
                .OrderBy(propertyItem => propertyItem.Name)
                .Select(propertyItem => propertyItem.BackingElement)
                .ToReadOnlyCollection();
            _resolutionHelpers = propertiesInfoResults
                .Where(propertyElement => propertyElement.ResolveAttribute != null)
                .Select(propertyElement => new ResolutionHelper(propertyElement.TheProperty.Name, propertyElement.ResolveAttribute)).ToReadOnlyCollection();
            _willRequireResolution = _resolutionHelpers.Any();

            // Each SetFromValue, SetProperty, AddValue or AddProperty call is made on the start
            // object, and only the value returned by the final call is kept; that last value is
            // what gets tested below for the ability to create the finished serializer.
            IStartDeserialization<T> deserializationStart = ElementSerializerFactory.BuildDeserializer<T>();
            ISetProperty<T> deserializerLastSet = (ISetProperty<T>)null;

            IStartSerialization<T> serializerStart = ElementSerializerFactory.BuildSerializer<T>();
            IAddProperty<T> serializerLastAdded = (IAddProperty<T>)null;

            // Timestamp and RecordStatus are left out by name, as are columns lacking either a
            // getter or a setter, since the serializer reads each member and the deserializer
            // writes it.
            foreach (var propertyInfo in propertiesInfoResults.Where(x => x.Name != "Timestamp" && x.Name != "RecordStatus" && x.TheProperty.CanRead && x.TheProperty.CanWrite))
            {
                if (propertyInfo.IsEnumeration == true)
                {
                    // The type and name are copied into locals captured by the lambdas. The
                    // deserializer turns the incoming string back into the enum with Enum.Parse,
                    // which accepts a member name or its numeric text and throws on anything else;
                    // the serializer writes the boxed enum value.
                    Type theType = propertyInfo.Type;
                    string theName = propertyInfo.Name;
                    deserializerLastSet = deserializationStart.SetFromValue(propertyInfo.Name, (d, value) => d.SetProperty(theName, Enum.Parse(theType, value)));
                    serializerLastAdded = serializerStart.AddValue<object>(propertyInfo.Name, d => d.GetProperty(theName));
                }
                else if (propertyInfo.EncryptedAttribute != null)
                {
                    // When Storage is null or empty the property's own name is used instead.
                    string propertyName = propertyInfo.Name;
                    if(!string.IsNullOrEmpty(propertyInfo.EncryptedAttribute.Storage))
                    {
                        propertyName = propertyInfo.EncryptedAttribute.Storage;
                    }
                    deserializerLastSet = deserializationStart.SetFromValue(propertyName, (T d, string value) => d.SetProperty(propertyName, value));
                    // Encrypted columns are read and written under their storage name. The
                    // serializer writes the stored value, and the deserializer stores the
                    // incoming value as it is.
                    serializerLastAdded = serializerStart.AddValue<object>(propertyName, t => t.GetProperty(propertyName));
                }
                else
                {
                    // Plain columns are mapped by property name with no conversion.
                    deserializerLastSet = deserializationStart.SetProperty(propertyInfo.Name);
                    serializerLastAdded = serializerStart.AddProperty(propertyInfo.Name);
                }
            }
            try
            {
                // If no column qualified, the last-set variable is still null, the pattern test
                // fails and the static field keeps its default of null.
                if (deserializerLastSet is ICreateDeserializer<T> deserializerComplete)
                    _deserializer = deserializerComplete.CreateDeserializer();
                if (serializerLastAdded is ICreateSerializer<T> serializerComplete)
                    _serializer = serializerComplete.CreateSerializer();
            }
            catch (Exception e)
            {
                // A failure is logged rather than rethrown, so the type initializer still
                // completes; both fields are cleared so callers get either both builders or
                // neither.
                _serializer = null;
                _deserializer = null;
                Meldanix.Logging.DiagnosticsLogger.WriteError(e);
            }
        }
        #endregion

        public static ElementDeserializer<T> GenericDeserializer
        {
            get { return GenericDisconnectedObject<T>._deserializer; }
        }

        public static ElementSerializer<T> GenericSerializer
        {
            get { return GenericDisconnectedObject<T>._serializer; }
        }

        /// <summary>
        /// Sets the data for the name of the object.
        /// </summary>
        protected GenericDisconnectedObject()
            : base(typeof(T).Name)
        {
            // An instance of a type with any Resolve column starts out marked as needing
            // resolution.
            NeedsResolving = _willRequireResolution;
        }

        /// <summary>
        /// The non-typed clone method
        /// </summary>
        /// <returns>The clone</returns>
        public override object Clone()
        {
            // Passes T to the base helper so the clone is created as the concrete entity type.
            return this.CreateTypedClone<T>();
        }

        /// <summary>
        /// List of all property names
        /// </summary>
        [System.ComponentModel.Category("Disconnected Object Information")]
        [System.ComponentModel.Browsable(false)]
        internal override System.Collections.ObjectModel.ReadOnlyCollection<string> PropertyNames
        {
            get { return _propertyNameList; }
        }

        /// <summary>
        /// Returns the number calculated for the hashCode based on the type and the values of all the primary keys.
        /// </summary>
        /// <returns>The hashCode of the object computed from its type and primary key values.</returns>
        public override int GetHashCode()
        {
            // Computed once; later changes to key values do not change the cached result.
            if (!_hashCode.HasValue)
            {
                // Key values are read through the base indexer by backing name, then the runtime
                // type is put first so two types with equal keys can hash apart. For an
                // Installation with DataSource "A" the array is { typeof(Installation), "A" }.
                IList<object> objectsForHashing = new List<object>(_primaryKeyListForGetHashCode.Select(primaryKey => base[primaryKey]));
                objectsForHashing.Insert(0, this.GetType());
                _hashCode = CompareUtils.GetHashCode(objectsForHashing.ToArray());
            }
            return _hashCode.Value;
        }


        public override string GetHashString()
        {
            if (_hashString == null)
            {
                // Built from the same inputs as the hash code: the runtime type first, then the
                // key values in name order.
                List<object> objectsForHashing = new List<object>(_primaryKeyListForGetHashCode.Select(primaryKey => base[primaryKey]));
                objectsForHashing.Insert(0, this.GetType());

                string[] stringObjects = objectsForHashing.Select(o => o == null ? string.Empty : o.ToString()).ToArray();
                // A null key value becomes an empty segment. For example, an Installation with
                // DataSource "A" gives "Meldanix.Disconnected.Core.Installation|A". Like the hash
                // code, the string is cached on first use.
                _hashString = string.Join("|", stringObjects);
            }

            return _hashString;
        }

        /// <summary>
        /// Returns a string of the object.
        /// </summary>
        /// <returns>Returns the string representation of the object</returns>
        public override string ToDebugString()
        {
            // Capacity is a rough guess of eight characters per property. The hash is
            // right-aligned in 13 characters and the type name in 32, so lines for many objects
            // line up in columns.
            StringBuilder szDebugString = new StringBuilder(PropertyNames.Count * 8);
            szDebugString.AppendFormat("{0,13}", GetHashCode());
            szDebugString.AppendFormat(",{0,32}", GetType().Name);
            foreach (string name in PropertyNames)
            {
                string cleanName = name;
                // A name beginning with "Encrypted" is read without those nine characters, so
                // EncryptedPassword shows the value of base["Password"] while the label keeps the
                // full name. Primary keys are prefixed with "*".
                if (cleanName.StartsWith("Encrypted"))
                    cleanName = cleanName.Substring(9);
                szDebugString.AppendFormat(",{0}{1}={2}", _primaryKeyList.Contains(name) ? "*" : String.Empty, name, base[cleanName]);
            }

            return szDebugString.ToString();
        }

        /// <summary>
        /// Returns a string of the object.
        /// </summary>
        /// <returns>Returns the string representation of the object</returns>
        public override string ToString()
        {
            // The text depends only on the type and key values and is cached once built. For an
            // Installation with DataSource "A" it is the type name right-aligned in 32 characters
            // inside brackets, followed by "DataSource=A," with a trailing comma.
            if (StringUtils.IsNullOrEmpty(_toStringValue))
            {
                StringBuilder szDebugString = new StringBuilder(PropertyNames.Count * 8);
                szDebugString.AppendFormat("[{0,32}] ", GetType().Name);
                foreach (string name in PrimaryKeys)
                {
                    szDebugString.AppendFormat("{0}={1},", name, base[name]);
                }
                _toStringValue = szDebugString.ToString();
            }

            return _toStringValue;
        }

        /// <summary>
        /// List of all primary key property names
        /// </summary>
        [System.ComponentModel.Category("Disconnected Object Information")]
        [System.ComponentModel.Browsable(false)]
        private IEnumerable<string> PrimaryKeys
        {
            get { return _primaryKeyList; }
        }

        /// <summary>
        /// Resolves all of the properties that need resolving in the system.
        /// </summary>
        /// <returns>Returns true if resolution was successful</returns>
        internal override bool Resolve()
        {
            // Uses the ambient OnBaseDataContext.Current; each helper writes a local id into its
            // property, and the method returns true whatever the helpers do.
            foreach (ResolutionHelper helper in _resolutionHelpers)
                helper.Execute(OnBaseDataContext.Current, this);
            return true;
        }

        /// <summary>
        /// Resolves all of the properties that need resolving in the system given the context
        /// </summary>
        /// <param name="context">
        /// The context needed to resolve all the properties
        /// </param>
        /// <returns>Returns true if resolution was successful</returns>
        internal override bool Resolve(OnBaseDataContext context)
        {
            // Same as Resolve() but against the given context instead of the ambient one.
            foreach (ResolutionHelper helper in _resolutionHelpers)
                helper.Execute(context, this);
            return true;
        }

        /// <summary>
        /// Holds one Resolve column and fills it from its Remote-prefixed sibling property. Being
        /// nested in a generic class, it is a separate type per T, so its static MethodInfo is
        /// looked up once per entity type.
        /// </summary>
        private class ResolutionHelper
        {
            private static MethodInfo _parameteMappingMethodInfo = typeof(RemoteObjectResolver).GetMethod("GetLocalIdFromParameters", BindingFlags.Public | BindingFlags.Static);

            public ResolutionHelper(string propertyName, ResolveAttribute resolveAttribute)
            {
                this.PropertyName = propertyName;
                this.ResolveAttribute = resolveAttribute;
            }

            public string PropertyName { get; private set; }
            public ResolveAttribute ResolveAttribute { get; private set; }

            /// <summary>
            /// Reads "Remote" plus the property name, for example RemoteCustomerId for CustomerId,
            /// which must hold a long or the unboxing cast throws.
            /// </summary>
            public void Execute(OnBaseDataContext context, object target)
            {
                long newLocalId = 0;
                Type targetType = target.GetType();
                PropertyInfo property = targetType.GetProperty(this.PropertyName);

                long remoteId = (long)targetType.GetProperty("Remote" + this.PropertyName).GetValue(target, null);

                // A remote id of 0 means there is no reference, and the local property is left as
                // it is.
                if (remoteId == 0) return;
                // With no extra parameters the local id comes from the remote id alone. Otherwise
                // the list starts with the resolved property and then each extra property in
                // attribute order with its current value, and is passed to
                // GetLocalIdFromParameters by reflection. For CustomerId with remote id 42 and
                // extra property Region, the list is (CustomerId, 42), (Region, its value).
                if (this.ResolveAttribute.ExtraResolutionParameters.Count == 0)
                {
                    newLocalId = RemoteObjectResolver.GetLocalIdFromRemoteIdNonGeneric(context, this.ResolveAttribute.ResolutionType, remoteId);
                }
                else
                {
                    List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();
                    parameters.Add(new KeyValuePair<string, object>(this.PropertyName, remoteId));
                    foreach (string propertyName in this.ResolveAttribute.ExtraResolutionParameters)
                    {
                        object value = targetType.GetProperty(propertyName).GetValue(target, null);
                        parameters.Add(new KeyValuePair<string, object>(propertyName, value));
                    }
                    newLocalId = (long)_parameteMappingMethodInfo.Invoke(null, new object[] { parameters });
                }

                // The local id is boxed as a long, so the target property must be of type long for
                // SetValue to succeed.
                property.SetValue(target, newLocalId, null);
            }
        }

        /// <summary>
        /// Compares key values by backing name, in name order, with SequenceEqual, which uses each
        /// value's Equals; unlike GetHashCode, the runtime type is not part of the comparison.
        /// </summary>
        public virtual bool Equals(T other)
        {
            IEnumerable<object> pk1 = _primaryKeyListForGetHashCode.Select(primaryKey => this[primaryKey]);
            IEnumerable<object> pk2 = _primaryKeyListForGetHashCode.Select(primaryKey => other[primaryKey]);
            return pk1.SequenceEqual(pk2);
        }
    }

    /// <summary>
    /// An entity whose only primary key is DataSource, so two installations hash and compare equal
    /// when their DataSource values match.
    /// </summary>
    [System.Data.Linq.Mapping.Table]
    [Index("DataSource")]
    [System.ComponentModel.DisplayName("Installation")]
    [System.ComponentModel.TypeConverter(typeof(InstallationConverter))]
    public sealed class Installation : GenericDisconnectedObject<Installation>
    {
        public Installation()
        {
        }

        #region Installation Information Properties

        /// <summary>
        /// Not nullable and the only primary key, so it is the sole value besides the type in the
        /// hash code, hash string and ToString of an Installation.
        /// </summary>
        [System.ComponentModel.Category("Installation Information")]
        [System.Data.Linq.Mapping.Column(CanBeNull = false, IsPrimaryKey = true)]
        public string DataSource
        {
            get { return GetValue<string>("DataSource"); }
            set { SetValue("DataSource", value); }
        }

        /// <summary>
        /// An ordinary column: serialized by name but not part of the object's identity.
        /// </summary>
        [System.ComponentModel.Category("Installation Information")]
        [System.Data.Linq.Mapping.Column(CanBeNull = false)]
        public string InstallationID
        {
            get { return GetValue<string>("InstallationID"); }
            set { SetValue("InstallationID", value); }
        }

        /// <summary>
        /// A column, so it appears in PropertyNames, but the serializer loop skips it by name; LINQ
        /// to SQL treats it as a database-generated row version checked on every update.
        /// </summary>
        [System.Data.Linq.Mapping.Column(Name = "Timestamp", DbType = "rowversion NOT NULL", CanBeNull = false, IsVersion = true, IsDbGenerated = true, AutoSync = System.Data.Linq.Mapping.AutoSync.Always, UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Always)]
        [System.ComponentModel.Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp
        {
            get { return this.GetTimestamp(); }
            set { this.SetTimestamp(value); }
        }
        #endregion
    }
}
