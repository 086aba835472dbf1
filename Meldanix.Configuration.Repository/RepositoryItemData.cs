/*
 * Holds one repository item's persisted data and round-trips it through an ItemData XML element.
 * State lives in five stores: data objects in lists under string tags, objects keyed by Type,
 * named Element instances, one relationships Element, and a lazily created property bag of typed
 * scalars and arrays. Created, modified and command-id metadata sit alongside them. WriteXml emits
 * each non-empty store as a child element, ReadXml dispatches on child names to rebuild them, and
 * Clone chains the two. Data objects travel as attributes c0, c1 and so on by column position and
 * are read back through a nested loader. Objects go through DataContractSerializer, with caches
 * shared by all instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Public;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Configuration.Repository {
    #region RepositoryItemData

    /// <summary>
    /// Persisted form of repository item information
    /// </summary>
    public class RepositoryItemData {

        #region Fields

        /// <summary>
        /// Element names of the XML layout. ReadXml compares them ordinally, so their case must
        /// match what WriteXml emits.
        /// </summary>
        public const string XML_ITEMDATA = "ItemData";
        public const string XML_DATAOBJECTS = "DataObjects";
        public const string XML_RELATIONSHIPS = "RELATIONSHIPS";
        public const string XML_ELEMENTS = "Elements";
        public const string XML_OBJECTS = "Objects";
        public const string XML_BLOBKEYS = "BlobKeys";
        public const string XML_PROPERTIES = "Properties";

        /// <summary>
        /// Key under which the relationships Element holds its ElementList.
        /// GetRelationshipElementList creates the entry under this key and later casts it back.
        /// </summary>
        public const string RELATIONSHIP_TAG = "__RELATIONSHIPS__";

        /// <summary>
        /// The tag of the default bucket, the one AddDataObject and GetDataObject use when given none.
        /// </summary>
        public const string DEFAULT_ELEMENTKEY = "";


        /// <summary>
        /// Null until a setter, a merge or a Properties read needs it. The getters check for null
        /// and return the caller's default instead of creating a bag.
        /// </summary>
        private RepositoryItemDataPropertyBag _propertyBag;

        /// <summary>
        /// Null means the item has no relationships. GetRelationships(true) hands the element out
        /// and resets this field, so the next AddRelationships starts a fresh list.
        /// </summary>
        private Element _relationshipsElement;

        /// <summary>
        /// The valid flags decide whether WriteXml emits the created and modified attributes. Each
        /// attribute sets its flag on its own, so reading only cuid marks created info valid while
        /// the date stays at default(DateTime).
        /// </summary>
        private bool _createdInfoValid;
        private DateTime _createdDateTime;
        private long _createdUserId;
        private bool _lastModifiedValid;
        private DateTime _lastModifiedDateTime;
        private long _lastModifiedUserId;

        /// <summary>
        /// Maps a tag to its list of data objects. Tags compare ordinally and case-sensitively,
        /// unlike element names, so "A" and "a" are separate buckets.
        /// </summary>
        private readonly Dictionary<string,List<DataObject>> _dataObjectList = new Dictionary<string, List<DataObject>>( StringComparer.Ordinal );
        /// <summary>
        /// Holds one value per Type key, and Add throws on a second value for the same key. Lists
        /// are stored under List&lt;T&gt; keys, which WriteObjectsElement relies on to find the
        /// element type.
        /// </summary>
        private readonly Dictionary<Type,object> _objectList = new Dictionary<Type, object>();
        /// <summary>
        /// Element names compare case-insensitively, so AddElement("X") after AddElement("x")
        /// throws. Each name is written as an XML element name and must be a valid one.
        /// </summary>
        private readonly Dictionary<string,Element> _name2Element = new Dictionary<string, Element>( StringComparer.OrdinalIgnoreCase );

        /// <summary>
        /// These caches are static and shared by all instances, and access to them is locked.
        /// </summary>
        private static readonly Dictionary<string, Type> _dbObjectName2Type = new Dictionary<string, Type>();
        /// <summary>
        /// Maps a type's full name to its resolved Type, or to null for a name that failed. Both
        /// the read path and the write path fill it, under the same lock.
        /// </summary>
        private static readonly Dictionary<string, Type> _objectTypeName2Type = new Dictionary<string, Type>( StringComparer.Ordinal );
        /// <summary>
        /// Holds one serializer per resolved type. The serializer is added at the same moment the
        /// type's name enters _objectTypeName2Type with a non-null type.
        /// </summary>
        private static readonly Dictionary<Type,DataContractSerializer> _type2DataContractSerializer = new Dictionary<Type, DataContractSerializer>();

        /// <summary>
        /// Written as the cmdid attribute only when it has a value.
        /// </summary>
        private Guid? _uniqueCommandDataId;

        /// <summary>
        /// Shared zero-length results for the array getters when the bag or the key is missing.
        /// </summary>
        private static long[] EMPTY_INT64_ARRAY = new long[0];
        private static string[] EMPTY_STRING_ARRAY = new string[0];

        #endregion

        #region ctor

        /// <summary>
        /// Builds the attribute names c0 to c199 that WriteDataObject indexes by column position. A
        /// written data object's column count must therefore stay at or below 200.
        /// </summary>
        static RepositoryItemData() {
            _shortColumnNameList = new string[200];
            for( long i = 0; i < _shortColumnNameList.Length; i++ ) {
                _shortColumnNameList[i] = "c" + i;
            }
        }

        public RepositoryItemData() {
        }

        /// <summary>
        /// A null reader gives an empty instance. Otherwise the reader must sit on the ItemData
        /// start element, as ReadXml requires, and is left past its end.
        /// </summary>
        public RepositoryItemData(XmlReader xmlReader) {
            if( xmlReader != null ) {
                ReadXml( xmlReader );
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Flattens all tag buckets into a new list, in dictionary enumeration order. Later changes
        /// to the buckets do not show in the returned list.
        /// </summary>
        public IEnumerable<DataObject> DataObjects {
            get {
                List<DataObject> list = new List<DataObject>();
                foreach( var kvp in GetAllDataObjects() ) {
                    list.AddRange( kvp.Value );
                }
                return list;
            }
        }

        public bool CreatedInfoValid {
            get { return _createdInfoValid; }
        }

        public DateTime CreatedDateTime {
            get { return _createdDateTime; }
        }

        public long CreatedUserID {
            get { return _createdUserId; }
        }

        public bool LastModifiedInfoValid {
            get { return _lastModifiedValid; }
        }

        public DateTime LastModifiedDateTime {
            get { return _lastModifiedDateTime; }
        }

        public long LastModifiedUserID {
            get { return _lastModifiedUserId; }
        }

        /// <summary>
        /// Filled by ReadXml from the cmdid attribute or through the protected setter. WriteXml
        /// emits it only when it has a value.
        /// </summary>
        public Guid? UniqueCommandDataId {
            get { return _uniqueCommandDataId; }
            protected set { _uniqueCommandDataId = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Merges another item's data into this one. The item's OnBeforeSerializeAsync is awaited
        /// first, so its stores are current before they are read. Data objects are appended to the
        /// same tags. Objects, elements and property keys go in with Add, so a Type, element name
        /// or property key already present here throws and leaves the merge partly done. The same
        /// instances held by the other item are added here.
        /// </summary>
        public virtual async Task AddDataObjectsAsync( RepositoryItem item ) {
            await item.OnBeforeSerializeAsync( System.Threading.CancellationToken.None );
            foreach ( var kvp in item.RepositoryItemData.GetAllDataObjects() ) {
                AddDataObjects( kvp.Value, kvp.Key );
            }

            foreach ( var type in item.RepositoryItemData.GetAllObjects() ) {
                _objectList.Add( type.Key, type.Value );
            }

            foreach ( KeyValuePair<string, Element> namedElement in item.RepositoryItemData.GetAllElements() ) {
                _name2Element.Add( namedElement.Key, namedElement.Value );
            }

            if ( item.RepositoryItemData._propertyBag != null ) {
                GetPropertyBag().Add( item.RepositoryItemData._propertyBag );
            }
        }

        /// <summary>
        /// Creates the bucket for a new tag on first use. Adding the same object twice makes it
        /// appear twice.
        /// </summary>
        public virtual void AddDataObject( DataObject dataObject, string tag = "" ) {
            List<DataObject> list;
            if( !_dataObjectList.TryGetValue( tag, out list ) ) {
                list = new List<DataObject>();
                _dataObjectList.Add( tag, list );
            }
            list.Add( dataObject );
        }

        /// <summary>
        /// Creates buckets the same way as AddDataObject. An empty sequence still creates an empty
        /// bucket, which makes WriteDataObjectsElement emit a DataObjects element.
        /// </summary>
        public virtual void AddDataObjects( IEnumerable<DataObject> dataObjectList, string tag = "" ) {
            List<DataObject> list;
            if( !_dataObjectList.TryGetValue( tag, out list ) ) {
                list = new List<DataObject>();
                _dataObjectList.Add( tag, list );
            }
            list.AddRange( dataObjectList );
        }

        /// <summary>
        /// Adds the list stored under id in an id-keyed lookup. An id with no entry adds nothing
        /// and creates no bucket.
        /// </summary>
        public virtual void AddDataObjects<T>( Dictionary<long, List<T>> id2DataObjectList, long id, string tag = "" ) where T : DataObject {
            List<T> list;
            if( id2DataObjectList.TryGetValue( id, out list ) ) {
                AddDataObjects( list, tag );
            }
        }

        /// <summary>
        /// Returns the first object in the tag's bucket that is a T or derives from T, in insertion
        /// order. It returns null when the tag has no bucket or nothing matches.
        /// </summary>
        public virtual T GetDataObject<T>( string tag = "" ) where T : DataObject, new() {
            List<DataObject> list;
            if( _dataObjectList.TryGetValue( tag, out list ) ) {
                return list.OfType<T>().FirstOrDefault();
            }

            return null;
        }

        /// <summary>
        /// Filters the live bucket lazily, so enumerating after the bucket changes sees the change.
        /// An unknown tag gives an empty sequence.
        /// </summary>
        public virtual IEnumerable<T> GetDataObjects<T>( string tag = "" ) where T : DataObject, new() {
            List<DataObject> list;
            if( _dataObjectList.TryGetValue( tag, out list ) ) {
                return list.OfType<T>();
            }

            return Enumerable.Empty<T>();
        }

        /// <summary>
        /// Returns the live dictionary, so a caller that changes it changes this item's data
        /// directly.
        /// </summary>
        public virtual IDictionary<string, List<DataObject>> GetAllDataObjects() {
            return _dataObjectList;
        }

        /// <summary>
        /// Yields the data objects of every tag whose runtime type is dataObjectType or derives
        /// from it. The enumeration is lazy, so the dictionary and its lists must not change while
        /// it runs.
        /// </summary>
        public IEnumerable<DataObject> GetAllDataObjects( Type dataObjectType ) {
            foreach(KeyValuePair<string, List<DataObject>> tagToList in GetAllDataObjects()) {
                foreach(DataObject dataObject in tagToList.Value) {
                    if (dataObjectType.IsAssignableFrom(dataObject.GetType())) {
                        yield return dataObject;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary of objects keyed by type, which AddDataObjectsAsync uses for
        /// merging.
        /// </summary>
        public IDictionary<Type, object> GetAllObjects()
        {
            return _objectList;
        }

        public IDictionary<string, Element> GetAllElements() {
            return _name2Element;
        }

        /// <summary>
        /// Removes only the entry keyed exactly by typeof(T). A value stored under a List&lt;T&gt;
        /// key or any other key is untouched.
        /// </summary>
        public void RemoveObject<T>() where T : new() {
            _objectList.Remove( typeof(T) );
        }

        /// <summary>
        /// Scans all values rather than looking up the key. It returns the first stored value that
        /// is a T, whatever key it was stored under, and default(T) when none matches.
        /// </summary>
        public T GetObject<T>() where T : new() {
            return _objectList.Values.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The key is the static type T, so a derived instance passed through a base-type T is
        /// filed under the base type.
        /// </summary>
        public void AddObject<T>( T obj ) where T : new() {
            if( typeof(T) is IEnumerable ) {
                throw new InvalidOperationException( "Unsupported type - Use List<T> instead" );
            }
            _objectList.Add( typeof(T), obj );
        }

        /// <summary>
        /// Keys the list by List&lt;T&gt;, the same key ReadObjectsElement uses when it rebuilds an
        /// ObjectList. The value therefore round-trips under the key it was added with.
        /// </summary>
        public void AddObject<T>( List<T> obj ) where T : new() {
            _objectList.Add( typeof(List<T>), obj );
        }

        /// <summary>
        /// Throws if the name already exists in any casing.
        /// </summary>
        public void AddElement( string name, Element element ) {
            _name2Element.Add( name, element );
        }

        /// <summary>
        /// Returns null for an unknown name; names match case-insensitively.
        /// </summary>
        public Element GetElement( string name ) {
            Element element;
            _name2Element.TryGetValue( name, out element );
            return element;
        }

        public bool RemoveElement( string name ) {
            return _name2Element.Remove( name );
        }

        /// <summary>
        /// Removes the first entry equal to dbObject from the tag's bucket. Returns false when the
        /// tag has no bucket or nothing matched. An emptied bucket stays in the dictionary.
        /// </summary>
        public virtual bool RemoveDataObject( DataObject dbObject, string tag = "") {
            List<DataObject> list;
            if( _dataObjectList.TryGetValue( tag, out list ) ) {
                return list.Remove( dbObject );
            }
            return false;
        }

        /// <summary>
        /// The matches are copied to an array first because a List cannot be changed while it is
        /// being enumerated. Buckets under other tags are untouched.
        /// </summary>
        public virtual void RemoveDataObjectsOfType<T>( string tag = "" ) where T : DataObject, new() {
            List<DataObject> list;
            if( _dataObjectList.TryGetValue( tag, out list ) ) {
                DataObject[] itemsOfType = list.OfType<T>().ToArray();
                foreach( DataObject dataObject in itemsOfType ) {
                    list.Remove( dataObject );
                }
            }
        }

        /// <summary>
        /// Keys obj by T regardless of obj's runtime type. For a non-list value, the write path
        /// then serializes it with T's serializer.
        /// </summary>
        public void AddObject<T>( object obj ) where T : new() {
            _objectList.Add( typeof(T), obj );
        }

        /// <summary>
        /// Copies by serializing to a string and parsing it back, so only what WriteXml emits
        /// survives. Relationships are left out because the one-argument WriteXml passes false.
        /// Empty lists, empty bag arrays and objects whose type cannot be resolved are dropped as
        /// well.
        /// </summary>
        public RepositoryItemData Clone() {
            var stringBuilder = new StringBuilder();

            // CheckCharacters is off on both the writer and the reader, so values containing
            // characters not allowed in XML pass through the copy instead of throwing.
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings { CheckCharacters = false };
            using( XmlWriter writer = XmlWriter.Create( stringBuilder, xmlWriterSettings ) ) {
                WriteXml( writer );
            }

            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings { CheckCharacters = false };
            using( TextReader textReader = new StringReader( stringBuilder.ToString() ) ) {
                using( XmlReader reader = XmlReader.Create( textReader, xmlReaderSettings ) ) {
                    // A fresh reader starts before the first node. This loop skips any leading
                    // non-element node, such as an XML declaration, so the constructor receives
                    // the ItemData element it requires.
                    while( reader.NodeType != XmlNodeType.Element ) {
                        reader.Read();
                    }
                    return new RepositoryItemData( reader );
                }
            }
        }

        /// <summary>
        /// Creates the bag on first use. Every setter, the merge and the Properties read go through
        /// here, while the getters avoid it so that reading never allocates a bag.
        /// </summary>
        private RepositoryItemDataPropertyBag GetPropertyBag() {
            if( _propertyBag == null ) {
                _propertyBag = new RepositoryItemDataPropertyBag();
            }
            return _propertyBag;
        }

        /// <summary>
        /// On first use, creates the relationships element with an empty ElementList under
        /// RELATIONSHIP_TAG. Later calls cast that entry back, so an element set through
        /// SetRelationshipsElement or read from XML must hold an ElementList under that key.
        /// </summary>
        private ElementList GetRelationshipElementList() {
            ElementList returnVal;

            if( _relationshipsElement == null ) {
                _relationshipsElement = new Element();
                returnVal = new ElementList( XML_RELATIONSHIPS );
                _relationshipsElement[RELATIONSHIP_TAG] = returnVal;
            } else {
                returnVal = (ElementList)_relationshipsElement[RELATIONSHIP_TAG];
            }

            return returnVal;
        }

        /// <summary>
        /// Appends each relationship element of itemData to this item's list. The call also creates
        /// an empty list on itemData if it had none.
        /// </summary>
        public void AddRelationships( RepositoryRelationshipItemData itemData ) {
            var relationshipList = GetRelationshipElementList();
            foreach( Element element in itemData.GetRelationshipElementList() ) {
                relationshipList.AddFast( element );
            }
        }

        /// <summary>
        /// With clear set, the caller takes the element and this item forgets it. A later WriteXml
        /// that includes relationships then writes nothing for them.
        /// </summary>
        public Element GetRelationships( bool clear ) {
            Element returnVal = _relationshipsElement;
            if( clear ) {
                _relationshipsElement = null;
            }
            return returnVal;
        }

        /// <summary>
        /// Replaces any existing relationships. Passing null makes the item behave as if it had
        /// none.
        /// </summary>
        internal void SetRelationshipsElement( Element element ) {
            _relationshipsElement = element;
        }

        /// <summary>
        /// Reads through the bag's long overload, which converts the stored scalar with
        /// IConvertible. A stored string "12" yields 12 and a stored true yields 1. A non-numeric
        /// string throws FormatException instead of falling back to the default, and a key holding
        /// an array throws InvalidCastException.
        /// </summary>
        public long GetProperty( string key, long defaultValue ) {
            if( _propertyBag == null ) {
                return defaultValue;
            }

            long result;
            if( !_propertyBag.TryGetValue( key, out result ) ) {
                result = defaultValue;
            }

            return result;
        }

        /// <summary>
        /// The array overload requires the stored item's exact element type. A long[] is returned
        /// as is, while a key holding a string[] or a scalar throws ArgumentException. The returned
        /// array is the stored one, so changing its elements changes the bag.
        /// </summary>
        public long[] GetInt64ArrayProperty( string key ) {
            if( _propertyBag == null ) {
                return EMPTY_INT64_ARRAY;
            }

            long[] result;
            if( !_propertyBag.TryGetValue( key, out result ) ) {
                result = EMPTY_INT64_ARRAY;
            }

            return result;
        }

        /// <summary>
        /// Overwrites any earlier value under the key, in any casing and of any type.
        /// </summary>
        public void SetProperty( string key, long value ) {
            GetPropertyBag().Set( key, value );
        }

        /// <summary>
        /// The array is stored as given. An empty array stays in memory but WriteXml does not write
        /// it, so it is gone after a write and read.
        /// </summary>
        public void SetProperty( string key, long[] value ) {
            GetPropertyBag().Set( key, value );
        }

        /// <summary>
        /// Converts a stored scalar with IConvertible.ToString, so a stored long 5 reads as "5" and
        /// a stored true reads as "True".
        /// </summary>
        public string GetProperty( string key, string defaultValue ) {
            if( _propertyBag == null ) {
                return defaultValue;
            }

            string result;
            if( !_propertyBag.TryGetValue( key, out result ) ) {
                result = defaultValue;
            }

            return result;
        }

        /// <summary>
        /// Returns the stored string[] itself. A key holding another array type or a scalar throws
        /// ArgumentException.
        /// </summary>
        public string[] GetProperty( string key ) {
            if( _propertyBag == null ) {
                return EMPTY_STRING_ARRAY;
            }

            string[] result;
            if( !_propertyBag.TryGetValue( key, out result ) ) {
                result = EMPTY_STRING_ARRAY;
            }

            return result;
        }

        /// <summary>
        /// A null value is stored, and WriteXml writes it as a String entry with no value
        /// attribute.
        /// </summary>
        public void SetProperty( string key, string value ) {
            GetPropertyBag().Set( key, value );
        }

        /// <summary>
        /// As with the long[] setter, an empty array does not survive a write and read.
        /// </summary>
        public void SetProperty( string key, string[] value ) {
            GetPropertyBag().Set( key, value );
        }

        /// <summary>
        /// Converts a stored scalar with IConvertible.ToBoolean. A stored long 0 gives false and
        /// any other number gives true. A string must parse as a boolean, "true" or "false" in any
        /// casing, or FormatException is thrown.
        /// </summary>
        public bool GetProperty( string key, bool defaultValue ) {
            if( _propertyBag == null ) {
                return defaultValue;
            }

            bool result;
            if( !_propertyBag.TryGetValue( key, out result ) ) {
                result = defaultValue;
            }

            return result;
        }

        public void SetProperty( string key, bool value ) {
            GetPropertyBag().Set( key, value );
        }

        /// <summary>
        /// The typed reads above in one form: a missing bag or key yields the default, a stored
        /// scalar of another type is converted through IConvertible as they convert it.
        /// </summary>
        public T GetProperty<T>( string key, T defaultValue = default(T) ) {
            object value;
            if( _propertyBag == null || !_propertyBag.TryGetValue( key, out value ) || value == null ) {
                return defaultValue;
            }

            // Example: a stored long 7 requested as int skips this branch and converts to 7, while
            // a stored "x" requested as int throws FormatException from the conversion below.
            if( value is T ) {
                return (T)value;
            }

            return (T)( (IConvertible)value ).ToType( typeof( T ), null );
        }

        /// <summary>
        /// Marks created info valid so that WriteXml emits cdate and cuid.
        /// </summary>
        public void SetCreatedInfo( DateTime dateTime, long userId ) {
            _createdInfoValid = true;
            _createdDateTime = dateTime;
            _createdUserId = userId;
        }

        /// <summary>
        /// Marks modified info valid so that WriteXml emits mdate and muid.
        /// </summary>
        public void SetLastModifiedInfo( DateTime dateTime, long userId ) {
            _lastModifiedValid = true;
            _lastModifiedDateTime = dateTime;
            _lastModifiedUserId = userId;
        }


        /// <summary>
        /// Name table c0 to c199 indexed by column position, filled by the static constructor and
        /// used by WriteDataObject.
        /// </summary>
        private static string[] _shortColumnNameList;

        /// <summary>
        /// Feeds the attribute strings of one data object element to DataObject.Load. A generic
        /// object looks each column up by the column's own name. Any other type maps the column
        /// name to its ordinal and then to the short attribute name cN. Strings are converted to
        /// each column's declared type. Only the value getters and SpecifiedColumns return data;
        /// the other members throw NotImplementedException.
        /// </summary>
        private class RepositoryItemDataObjectLoader : IDataObjectLoader {
            /// <summary>
            /// A separate c0 to c199 table, built by this class's own static constructor.
            /// </summary>
            private static string[] _shortColumnNameList;
            private bool _isGenericDataObject;
            private Dictionary<string, string> _colName2Value;
            private Dictionary<string, Type> _columnName2DataType;
            private Dictionary<string, long> _colName2Ordinal;
            private Dictionary<int, DatabaseColumn> _colOrdinal2Name;
            private IEnumerable<Tuple<DatabaseColumn, int>> _specifiedColumns;

            static RepositoryItemDataObjectLoader() {
                _shortColumnNameList = new string[200];
                for( long i = 0; i < _shortColumnNameList.Length; i++ ) {
                    _shortColumnNameList[i] = "c" + i;
                }
            }

            /// <summary>
            /// The name-to-ordinal map is loaded only for non-generic objects, which are the only
            /// ones that need the short cN names. The ordinal-to-column map comes from the instance
            /// when it is a GenericDataObject, and from the type otherwise.
            /// </summary>
            public RepositoryItemDataObjectLoader( DataObject dataObject, bool isGenericDataObject, Dictionary<string, string> colName2Value ) {
                Type dataObjectType = dataObject.GetType();

                _isGenericDataObject = isGenericDataObject;
                _colName2Value = colName2Value;
                _columnName2DataType = DataObjectUtils.GetColumnDataTypes( dataObjectType );
                if( !isGenericDataObject ) {
                    _colName2Ordinal = DataObjectUtils.GetColumnName2OrdinalMap( dataObjectType );
                }
                if( typeof(GenericDataObject).IsAssignableFrom( dataObjectType ) ) {
                    _colOrdinal2Name = ((GenericDataObject)dataObject).ColumnOrdinalMap;
                } else {
                    _colOrdinal2Name = DataObjectUtils.GetColumnName2OrdinalNameMap( dataObjectType );
                }
                // A lazy projection of the ordinal map into column-and-ordinal pairs. It is
                // evaluated again each time SpecifiedColumns is enumerated.
                _specifiedColumns = _colOrdinal2Name.Select( o => new Tuple<DatabaseColumn, int>( o.Value, o.Key ) );
            }

            public void Load<T>( T dataObject ) where T : class {
                throw new NotImplementedException();
            }

            /// <summary>
            /// Uses the column's string form as the column name.
            /// </summary>
            public object GetValue( DatabaseColumn column ) {
                string columnName = column.ToString();
                return getValue( columnName );
            }

            /// <summary>
            /// Resolves the ordinal to its column through the ordinal map, then reads by that
            /// column's name.
            /// </summary>
            public object GetValue( int ordinal ) {
                DatabaseColumn dbCol;
                _colOrdinal2Name.TryGetValue( ordinal, out dbCol );

                return getValue( dbCol.Name );
            }

            /// <summary>
            /// Example for a non-generic object: if column "Id" maps to ordinal 3, its value comes
            /// from attribute c3. A column missing from the ordinal map returns null at once,
            /// before the type lookup. Every other column must appear in the type map, or the
            /// indexer below throws KeyNotFoundException.
            /// </summary>
            private object getValue( string columnName ) {
                string value;
                if( _isGenericDataObject ) {
                    if( !_colName2Value.TryGetValue( columnName, out value ) ) {
                        value = null;
                    }
                } else {
                    long shortColumnOrdinal;
                    if( !_colName2Ordinal.TryGetValue( columnName, out shortColumnOrdinal ) ) {
                        return null;
                    }
                    if( !_colName2Value.TryGetValue( _shortColumnNameList[shortColumnOrdinal], out value ) ) {
                        value = null;
                    }
                }

                Type type = _columnName2DataType[columnName];
                object returnVal = null;

                // For a present value, whitespace in a long column gives 0; anything else goes
                // through an invariant-culture ChangeType. For example, "42" in a long column
                // gives 42. A value that cannot convert, such as "" in an int column, gives null.
                if( value != null ) {
                    if( string.IsNullOrWhiteSpace( value ) && type == typeof(long) ) {
                        returnVal = 0;
                    } else {
                        try {
                            returnVal = Convert.ChangeType( value, type, CultureInfo.InvariantCulture );
                        } catch {
                            returnVal = null;
                        }
                    }
                } else {
                    // An absent attribute gives zero for int and long columns, which matches
                    // WriteDataObject leaving out zero int and long values. Columns of any other
                    // type get null.
                    if( type == typeof(int) ) {
                        returnVal = 0;
                    } else if( type == typeof(long) ) {
                        returnVal = 0L;
                    }
                }

                return returnVal;
            }

            public string GetName( int ordinal ) {
                throw new NotImplementedException();
            }

            public int FieldCount {
                get { throw new NotImplementedException(); }
            }

            public IEnumerable<DatabaseColumn> Fields {
                get { throw new NotImplementedException(); }
            }

            public bool Read() {
                throw new NotImplementedException();
            }

            /// <summary>
            /// Holds no resources, so there is nothing to release.
            /// </summary>
            public void Dispose() {
                return;
            }

            /// <summary>
            /// The typed getters pass the already converted value through Convert again. A null
            /// value becomes 0, an empty string or DateTime.MinValue, depending on the getter.
            /// </summary>
            public long GetInt64( int ordinal ) {
                return Convert.ToInt64( GetValue( ordinal ) );
            }

            public string GetString( int ordinal ) {
                return Convert.ToString( GetValue( ordinal ) );
            }

            public double GetDouble( int ordinal ) {
                return Convert.ToDouble( GetValue( ordinal ) );
            }

            public decimal GetDecimal( int ordinal ) {
                return Convert.ToDecimal( GetValue( ordinal ) );
            }

            public DateTime GetDateTime( int ordinal ) {
                return Convert.ToDateTime( GetValue( ordinal ) );
            }

            public int GetOrdinal( string columnName ) {
                throw new NotImplementedException();
            }

            public DateTimeOffset GetDateTimeOffset( int ordinal ) {
                throw new NotImplementedException();
            }

            public IDataReader DataReader {
                get { throw new NotImplementedException(); }
            }

            public string Prefix {
                set { throw new NotImplementedException(); }
            }

            public object Tag {
                get { throw new NotImplementedException(); }
            }

            public DataObjectLoaderType LoaderType {
                get { throw new NotImplementedException(); }
            }

            /// <summary>
            /// Returns the projection built in the constructor.
            /// </summary>
            public IEnumerable<Tuple<DatabaseColumn, int>> SpecifiedColumns {
                get { return _specifiedColumns; }
            }
        }

        /// <summary>
        /// Skips the whole BlobKeys element. An override can read it instead, but must leave the
        /// reader past the element's end, as Skip does.
        /// </summary>
        protected virtual void ReadBlobKeysElement( XmlReader xmlReader ) {
            xmlReader.Skip();
        }

        /// <summary>
        /// Requires the reader on the ItemData start element and leaves it on the node after the
        /// matching end. Attributes are read first, then each child element is dispatched by name
        /// in whatever order it appears; unknown children are skipped. Data objects are appended to
        /// existing buckets, while an object type or element name already present throws.
        /// </summary>
        public void ReadXml( XmlReader xmlReader ) {
            if( !string.Equals( xmlReader.Name, XML_ITEMDATA, StringComparison.Ordinal ) ) {
                throw new Exception( "Unexpected xml element " + xmlReader.Name );
            }

            if( !XmlReaderUtils.IsEndElement( xmlReader, XML_ITEMDATA ) ) {
                if( xmlReader.MoveToFirstAttribute() ) {
                    do {
                        if( string.Equals( xmlReader.Name, "cdate", StringComparison.Ordinal ) ) {
                            _createdInfoValid = true;
                            // cdate and mdate hold epoch values, converted here by
                            // Utility.EpochToDateTime, the counterpart of the DateTimeToEpoch call
                            // in WriteXml.
                            _createdDateTime = Utility.EpochToDateTime( Convert.ToInt64( xmlReader.Value ) );

                        } else if( string.Equals( xmlReader.Name, "cuid", StringComparison.Ordinal ) ) {
                            _createdInfoValid = true;
                            _createdUserId = Convert.ToInt64( xmlReader.Value );

                        } else if( string.Equals( xmlReader.Name, "mdate", StringComparison.Ordinal ) ) {
                            _lastModifiedValid = true;
                            _lastModifiedDateTime = Utility.EpochToDateTime( Convert.ToInt64( xmlReader.Value ) );

                        } else if( string.Equals( xmlReader.Name, "muid", StringComparison.Ordinal ) ) {
                            _lastModifiedValid = true;
                            _lastModifiedUserId = Convert.ToInt64( xmlReader.Value );

                        } else if( string.Equals( xmlReader.Name, "cmdid", StringComparison.Ordinal ) ) {
                            // Parses the string form that WriteXml writes; a malformed value
                            // throws FormatException.
                            _uniqueCommandDataId = new Guid( xmlReader.Value );
                        }
                    } while( xmlReader.MoveToNextAttribute() );
                }

                // Moves from the attributes to the first child. Each Read* helper ends past its
                // element, so the loop next sees the following child or the ItemData end.
                xmlReader.Read();
                while( !XmlReaderUtils.IsEndElement( xmlReader, XML_ITEMDATA ) ) {
                    if( string.Equals( xmlReader.Name, XML_DATAOBJECTS, StringComparison.Ordinal ) ) {
                        ReadDataObjectsElement( xmlReader );

                    } else if( string.Equals( xmlReader.Name, XML_RELATIONSHIPS, StringComparison.Ordinal ) ) {
                        ReadRelationshipsElement( xmlReader );

                    } else if( string.Equals( xmlReader.Name, XML_ELEMENTS, StringComparison.Ordinal ) ) {
                        ReadElementsElement( xmlReader );

                    } else if( string.Equals( xmlReader.Name, XML_OBJECTS, StringComparison.Ordinal ) ) {
                        ReadObjectsElement( xmlReader );

                    } else if( string.Equals( xmlReader.Name, XML_PROPERTIES, StringComparison.Ordinal ) ) {
                        ReadPropertiesElement( xmlReader );

                    } else if( string.Equals( xmlReader.Name, XML_BLOBKEYS, StringComparison.Ordinal ) ) {
                        ReadBlobKeysElement( xmlReader );

                    } else {
                        xmlReader.Skip();
                    }
                }
            }

            // Steps past the ItemData end so the caller continues at the following node.
            xmlReader.Read();
        }

        /// <summary>
        /// Each child is one data object. Its element name is the short type name written by
        /// WriteDataObject, and its attributes hold the tag, the g flag and the column values.
        /// </summary>
        private void ReadDataObjectsElement( XmlReader xmlReader ) {
            if( !XmlReaderUtils.IsEndElement( xmlReader, XML_DATAOBJECTS ) ) {
                xmlReader.Read();
                while( !XmlReaderUtils.IsEndElement( xmlReader, XML_DATAOBJECTS ) ) {
                    string typeName = xmlReader.Name;
                    Type type;

                    // A resolved type, or a null for an unresolvable name, is cached in a static
                    // dictionary shared by all instances. A name that failed once is never looked
                    // up again in this process. The cache is locked while it is read and filled.
                    lock( _dbObjectName2Type ) {
                    if( !_dbObjectName2Type.TryGetValue( typeName, out type ) ) {
                        // Resolves the short name inside the namespace and assembly of diskgroup,
                        // so only data object types declared there can be read back. Type.GetType
                        // returns null for a name it cannot find.
                        type = Type.GetType( typeof(diskgroup).Namespace + "." + typeName + ", " + typeof(diskgroup).Assembly.FullName );
                        _dbObjectName2Type.Add( typeName, type );
                    }
                    }

                    // An unresolved name leaves the element unread. The Read below then moves to
                    // the next sibling, which relies on data object elements carrying attributes
                    // only.
                    if( type != null ) {
                        string tag = string.Empty;
                        bool gdo = false;
                        Dictionary<string, string> colName2Value = new Dictionary<string, string>();
                        if( xmlReader.MoveToFirstAttribute() ) {
                            do {
                                if( string.Equals( xmlReader.Name, "tag", StringComparison.Ordinal ) ) {
                                    tag = xmlReader.Value;
                                } else if( string.Equals( xmlReader.Name, "g", StringComparison.Ordinal ) ) {
                                    // g selects the loader's lookup mode: true reads columns by
                                    // their own names, false by the short cN names. An absent g
                                    // means false.
                                    gdo = Convert.ToBoolean( xmlReader.Value );
                                } else {
                                    // Every other attribute is a column value keyed by its
                                    // attribute name. Well-formed XML cannot repeat an attribute,
                                    // so this Add does not collide.
                                    colName2Value.Add( xmlReader.Name, xmlReader.Value );
                                }
                            } while( xmlReader.MoveToNextAttribute() );
                        }

                        // The resolved type needs a public parameterless constructor for
                        // Activator.CreateInstance.
                        var dataObject = (DataObject)Activator.CreateInstance( type );
                        dataObject.Load( new RepositoryItemDataObjectLoader( dataObject, gdo, colName2Value ) );

                        // Buckets are created as in AddDataObject, keyed by the tag attribute or
                        // by the default empty tag when the attribute was absent.
                        List<DataObject> list;
                        if( !_dataObjectList.TryGetValue( tag, out list ) ) {
                            list = new List<DataObject>();
                            _dataObjectList.Add( tag, list );
                        }
                        list.Add( dataObject );
                    }
                    xmlReader.Read();
                }
            }
            xmlReader.Read();
        }

        /// <summary>
        /// Each child replaces the relationships element, so when several children are present only
        /// the last one survives.
        /// </summary>
        private void ReadRelationshipsElement( XmlReader xmlReader ) {
            if( !XmlReaderUtils.IsEndElement( xmlReader, XML_RELATIONSHIPS ) ) {
                xmlReader.Read();
                while( !XmlReaderUtils.IsEndElement( xmlReader, XML_RELATIONSHIPS ) ) {
                    _relationshipsElement = new Element();
                    _relationshipsElement.ReadXml( xmlReader );
                    xmlReader.Read();
                }
            }
            xmlReader.Read();
        }

        /// <summary>
        /// Each child is a wrapper named by the element's key, as WriteElementsElement writes it.
        /// The name is taken before moving inside so the Element can be built with it. The Add
        /// throws if two wrappers have names that are equal ignoring case.
        /// </summary>
        private void ReadElementsElement( XmlReader xmlReader ) {
            if( !XmlReaderUtils.IsEndElement( xmlReader, XML_ELEMENTS ) ) {
                xmlReader.Read();
                while( !XmlReaderUtils.IsEndElement( xmlReader, XML_ELEMENTS ) ) {

                    string name = xmlReader.Name;
                    xmlReader.Read();

                    Element element = new Element( name );
                    element.ReadXml( xmlReader );

                    xmlReader.Read();
                    xmlReader.Read();

                    _name2Element.Add( name, element );
                }
            }
            xmlReader.Read();
        }

        /// <summary>
        /// Children are Object elements holding one serialized value or ObjectList elements holding
        /// several, each with a type attribute giving the type's full name. A name not yet cached
        /// is resolved only against the assemblies of DatabaseProvider and Repository. A type from
        /// any other assembly resolves only if WriteObjectsElement cached it earlier in the same
        /// process; otherwise its element is skipped.
        /// </summary>
        private void ReadObjectsElement( XmlReader xmlReader ) {
            if( !XmlReaderUtils.IsEndElement( xmlReader, XML_OBJECTS ) ) {
                xmlReader.Read();
                while( !XmlReaderUtils.IsEndElement( xmlReader, XML_OBJECTS ) ) {
                    bool isList = string.Equals( xmlReader.Name, "ObjectList", StringComparison.Ordinal );

                    string typeName = string.Empty;
                    if( xmlReader.MoveToFirstAttribute() ) {
                        do {
                            if( string.Equals( xmlReader.Name, "type", StringComparison.Ordinal ) ) {
                                typeName = xmlReader.Value;
                            }
                        } while( xmlReader.MoveToNextAttribute() );
                    }

                    DataContractSerializer serializer = null;
                    Type type;
                    // The lookup, the assembly search and both cache insertions run under one
                    // lock, so two readers cannot both insert the same name and make Add throw.
                    lock( _objectTypeName2Type ) {
                    if( !_objectTypeName2Type.TryGetValue( typeName, out type ) ) {
                        foreach (Assembly assembly in new Assembly[] {typeof(Meldanix.Data.DatabaseProvider).Assembly, typeof(Repository).Assembly}) {
                            type = Type.GetType( typeName + ", " + assembly.FullName );
                            if( type != null ) {
                                break;
                            }
                        }

                        // Failures are cached too, so an unknown name is searched only once per
                        // process.
                        _objectTypeName2Type.Add( typeName, type );

                        if( type != null ) {
                            serializer = new DataContractSerializer( type );
                            _type2DataContractSerializer.Add( type, serializer );
                        }
                    } else {
                        if( type != null ) {
                            _type2DataContractSerializer.TryGetValue( type, out serializer );
                        }
                    }
                    }

                    if( serializer != null ) {
                        if (isList) {
                            // Rebuilds the list as a List of the resolved type and stores it under
                            // that list type, the key AddObject<T>(List<T>) uses. Each child is
                            // deserialized with name checking off, so its element name is not
                            // compared with the contract name. The loop stops at the ObjectList
                            // end, and the Read below steps past it.
                            Type genericListType = typeof(List<>).MakeGenericType(type);
                            IList list = (IList)Activator.CreateInstance(genericListType);
                            xmlReader.Read();
                            while (!XmlReaderUtils.IsEndElement(xmlReader, "ObjectList")) {
                                list.Add(serializer.ReadObject(xmlReader, false));
                            }

                            _objectList.Add(genericListType, list);
                        } else
                        {
                            // Moves from the Object start onto its single child, which the
                            // serializer consumes. The Read after the branch steps past the Object
                            // end.
                            xmlReader.Read();
                            _objectList.Add(type,  serializer.ReadObject(xmlReader, false));
                        }
                        xmlReader.Read();
                    } else {
                        xmlReader.Skip();
                    }
                }
            }
            xmlReader.Read();
        }

        /// <summary>
        /// The bag's ReadXml itself loops until the Properties end, so this loop body runs once for
        /// each Properties element.
        /// </summary>
        private void ReadPropertiesElement( XmlReader xmlReader ) {
            if( !XmlReaderUtils.IsEndElement( xmlReader, XML_PROPERTIES ) ) {
                xmlReader.Read();
                while( !XmlReaderUtils.IsEndElement( xmlReader, XML_PROPERTIES ) ) {
                    GetPropertyBag().ReadXml( xmlReader );
                }
            }
            xmlReader.Read();
        }

        /// <summary>
        /// Leaves relationships out; the two-argument form can include them.
        /// </summary>
        public void WriteXml( XmlWriter xmlWriter ) {
            WriteXml( xmlWriter, false );
        }

        /// <summary>
        /// Children are written in a fixed order with relationships last, but ReadXml accepts them
        /// in any order. Empty stores write nothing, so an empty item becomes a bare ItemData
        /// element.
        /// </summary>
        public void WriteXml( XmlWriter xmlWriter, bool writeRelationships ) {
            xmlWriter.WriteStartElement( XML_ITEMDATA );

            if( _createdInfoValid ) {
                xmlWriter.WriteAttributeString( "cdate", Utility.DateTimeToEpoch( _createdDateTime ).ToString() );
                xmlWriter.WriteAttributeString( "cuid", _createdUserId.ToString() );
            }

            if( _lastModifiedValid ) {
                xmlWriter.WriteAttributeString( "mdate", Utility.DateTimeToEpoch( _lastModifiedDateTime ).ToString() );
                xmlWriter.WriteAttributeString( "muid", _lastModifiedUserId.ToString() );
            }

            if( _uniqueCommandDataId.HasValue ) {
                xmlWriter.WriteAttributeString("cmdid", Convert.ToString(_uniqueCommandDataId.Value));
            }

            WriteDataObjectsElement( xmlWriter );
            WriteElementsElement( xmlWriter );
            WriteObjectsElement( xmlWriter );
            WritePropertiesElement( xmlWriter );
            WriteBlobKeysElement( xmlWriter );

            if( writeRelationships ) {
                WriteRelationshipsElement( xmlWriter );
            }

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Each object becomes one child and carries its tag as an attribute. The buckets are
        /// flattened here and regrouped by tag on read.
        /// </summary>
        private void WriteDataObjectsElement( XmlWriter xmlWriter ) {
            if( _dataObjectList.Count == 0 ) {
                return;
            }

            xmlWriter.WriteStartElement( XML_DATAOBJECTS );
            foreach( KeyValuePair<string,List<DataObject>> tagToList in _dataObjectList ) {
                foreach( DataObject dataObject in tagToList.Value ) {
                    WriteDataObject( xmlWriter, dataObject, tagToList.Key );
                }
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Wraps the relationships element in a RELATIONSHIPS element, which
        /// ReadRelationshipsElement reads back as that element's child.
        /// </summary>
        private void WriteRelationshipsElement( XmlWriter xmlWriter ) {
            if( _relationshipsElement == null ) {
                return;
            }

            xmlWriter.WriteStartElement( XML_RELATIONSHIPS );
            _relationshipsElement.WriteXml( xmlWriter );
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Each key becomes the name of a wrapper element around the Element's own XML, so keys
        /// must be valid XML names.
        /// </summary>
        private void WriteElementsElement( XmlWriter xmlWriter ) {
            if( _name2Element.Count == 0 ) {
                return;
            }

            xmlWriter.WriteStartElement( XML_ELEMENTS );
            foreach( KeyValuePair<string, Element> namedElement in _name2Element ) {
                xmlWriter.WriteStartElement( namedElement.Key );
                namedElement.Value.WriteXml( xmlWriter );
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Type names and serializers come from the same caches as the read path; here each name is
        /// resolved against the type's own assembly. Any value that is IEnumerable is written as an
        /// ObjectList whose element type is the key's first generic argument, so list values must
        /// be stored under a generic key such as List&lt;T&gt;. Values whose type does not resolve
        /// are left out.
        /// </summary>
        private void WriteObjectsElement( XmlWriter xmlWriter ) {
            if( _objectList.Count == 0) {
                return;
            }

            xmlWriter.WriteStartElement( XML_OBJECTS );
            foreach (KeyValuePair<Type, object> o in _objectList) {
                Type type = o.Key;
                string typeName = o.Key.FullName;
                bool isList = o.Value is IEnumerable;
                if (isList) {
                    type = o.Key.GetGenericArguments()[0];
                    typeName = type.FullName;
                }

                DataContractSerializer serializer = null;
                Type t;
                lock (_objectTypeName2Type) {
                if (!_objectTypeName2Type.TryGetValue(typeName, out t)) {
                    t = Type.GetType(typeName + ", " + type.Assembly.FullName);

                    _objectTypeName2Type.Add(typeName, t);
                    if (t != null) {
                        serializer = new DataContractSerializer(t);
                        _type2DataContractSerializer.Add(t, serializer);
                    }
                }
                else {
                    if (t != null) {
                        _type2DataContractSerializer.TryGetValue(t, out serializer);
                    }
                }
                }

                if (serializer != null) {
                    if (isList) {
                        // An empty list is not written at all, so after a read it is absent rather
                        // than empty.
                        var serializedObject = ((IEnumerable) o.Value).Cast<object>().ToArray();
                        if (serializedObject.Length > 0) {
                            xmlWriter.WriteStartElement("ObjectList");
                            xmlWriter.WriteAttributeString("type", typeName);
                            foreach (object t2 in serializedObject) {
                                serializer.WriteObject(xmlWriter, t2);
                            }

                            xmlWriter.WriteEndElement();
                        }
                    }
                    else {
                        // A single value is written under its key type's full name, so the read
                        // side rebuilds it under the same key.
                        xmlWriter.WriteStartElement("Object");
                        xmlWriter.WriteAttributeString("type", typeName);
                        serializer.WriteObject(xmlWriter, o.Value);
                        xmlWriter.WriteEndElement();
                    }
                }
            }

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Nothing is written when the bag was never created or is empty.
        /// </summary>
        private void WritePropertiesElement( XmlWriter xmlWriter ) {
            if( _propertyBag == null || _propertyBag.Count == 0 ) {
                return;
            }

            xmlWriter.WriteStartElement( XML_PROPERTIES );
            _propertyBag.WriteXml( xmlWriter );
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes nothing here. An override can add a BlobKeys element, which ReadBlobKeysElement
        /// then receives on read.
        /// </summary>
        protected virtual void WriteBlobKeysElement( XmlWriter xmlWriter )
        {
        }

        /// <summary>
        /// Writes one element named by the runtime type's short name. The tag attribute is left out
        /// when the tag is empty or whitespace, so a whitespace-only tag is read back into the
        /// default empty bucket. Column values are written by position as c0, c1 and so on, in
        /// invariant culture, and int and long zeros are skipped. Example: values 7, 0 and "x"
        /// write c0="7" and c2="x", and the loader later returns 0 for the missing c1.
        /// </summary>
        protected virtual void WriteDataObject( XmlWriter xmlWriter, DataObject dataObject, string tag ) {
            string typeName = dataObject.GetType().Name;

            xmlWriter.WriteStartElement( typeName );

            if ( !string.IsNullOrWhiteSpace( tag ) ) {
                xmlWriter.WriteAttributeString( "tag", tag );
            }

            ColumnValue[] columnValues = dataObject.ColumnValues.ToArray();
            for( int i = 0; i < columnValues.Length; i++ ) {
                if( columnValues[i].Value is int || columnValues[i].Value is long ) {
                    if( Convert.ToInt64( columnValues[i].Value ) == 0 ) {
                        continue;
                    }
                }

                xmlWriter.WriteAttributeString( _shortColumnNameList[i], Convert.ToString( columnValues[i].Value, CultureInfo.InvariantCulture ) );
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Case-insensitive store of typed values. Each entry is a BagItem holding one IConvertible
        /// scalar or a BagItemArray holding an array of one. The scalar TryGetValue overloads
        /// convert whatever scalar is stored, while the array overloads require the exact element
        /// type. Its IDictionary&lt;string, object&gt; side is a read-only view; writes go through
        /// the Set overloads only.
        /// </summary>
        public class RepositoryItemDataPropertyBag : ICollection, IEnumerable, IDictionary<string, object> {

            /// <summary>
            /// Only this assembly and derived classes can create bags; RepositoryItemData creates
            /// its bag lazily.
            /// </summary>
            protected internal RepositoryItemDataPropertyBag() {
            }

            /// <summary>
            /// Scalar reads convert the stored value through IConvertible with no format provider,
            /// which means the current culture when a string is parsed. A stored long can thus be
            /// read as bool, int or string. A key holding an array throws InvalidCastException, and
            /// a value out of range for the target, such as 300 read as byte, throws
            /// OverflowException.
            /// </summary>
            public bool TryGetValue( string key, out bool value ) {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    IConvertible convertible = (IConvertible)bagItem.ItemObject;
                    value = convertible.ToBoolean( null );
                    return true;
                }

                value = default(bool);
                return false;
            }

            public bool TryGetValue( string key, out byte value ) {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    IConvertible convertible = (IConvertible)bagItem.ItemObject;
                    value = convertible.ToByte( null );
                    return true;
                }

                value = default(byte);
                return false;
            }

            public bool TryGetValue( string key, out char value ) {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    IConvertible convertible = (IConvertible)bagItem.ItemObject;
                    value = convertible.ToChar( null );
                    return true;
                }

                value = default(char);
                return false;
            }

            public bool TryGetValue( string key, out DateTime value ) {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    IConvertible convertible = (IConvertible)bagItem.ItemObject;
                    value = convertible.ToDateTime( null );
                    return true;
                }

                value = default(DateTime);
                return false;
            }

            public bool TryGetValue( string key, out decimal value ) {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    IConvertible convertible = (IConvertible)bagItem.ItemObject;
                    value = convertible.ToDecimal( null );
                    return true;
                }

                value = default(decimal);
                return false;
            }

            public bool TryGetValue( string key, out double value ) {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    IConvertible convertible = (IConvertible)bagItem.ItemObject;
                    value = convertible.ToDouble( null );
                    return true;
                }

                value = default(double);
                return false;
            }

            public bool TryGetValue( string key, out short value ) {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    IConvertible convertible = (IConvertible)bagItem.ItemObject;
                    value = convertible.ToInt16( null );
                    return true;
                }

                value = default(short);
                return false;
            }

            public bool TryGetValue( string key, out int value ) {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    IConvertible convertible = (IConvertible)bagItem.ItemObject;
                    value = convertible.ToInt32( null );
                    return true;
                }

                value = default(int);
                return false;
            }

            public bool TryGetValue( string key, out long value ) {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    IConvertible convertible = (IConvertible)bagItem.ItemObject;
                    value = convertible.ToInt64( null );
                    return true;
                }

                value = default(long);
                return false;
            }

            public bool TryGetValue( string key, out sbyte value ) {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    IConvertible convertible = (IConvertible)bagItem.ItemObject;
                    value = convertible.ToSByte( null );
                    return true;
                }

                value = default(sbyte);
                return false;
            }

            public bool TryGetValue( string key, out float value ) {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    IConvertible convertible = (IConvertible)bagItem.ItemObject;
                    value = convertible.ToSingle( null );
                    return true;
                }

                value = default(float);
                return false;
            }

            /// <summary>
            /// Converts any stored scalar to its string form. A missing key gives null rather than
            /// an empty string.
            /// </summary>
            public bool TryGetValue( string key, out string value ) {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    var convertible = (IConvertible)bagItem.ItemObject;
                    value = convertible.ToString( null );
                    return true;
                }

                value = null;
                return false;
            }

            public bool TryGetValue( string key, out ushort value ) {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    IConvertible convertible = (IConvertible)bagItem.ItemObject;
                    value = convertible.ToUInt16( null );
                    return true;
                }

                value = default(ushort);
                return false;
            }

            public bool TryGetValue( string key, out uint value ) {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    IConvertible convertible = (IConvertible)bagItem.ItemObject;
                    value = convertible.ToUInt32( null );
                    return true;
                }

                value = default(uint);
                return false;
            }

            public bool TryGetValue( string key, out ulong value ) {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    IConvertible convertible = (IConvertible)bagItem.ItemObject;
                    value = convertible.ToUInt64( null );
                    return true;
                }

                value = default(ulong);
                return false;
            }

            /// <summary>
            /// Exact-type scalar read: when the key holds a different item type it throws
            /// ArgumentException instead of converting.
            /// </summary>
            private bool TryGetValue<T>( string key, out T value ) where T : IConvertible {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    BagItem<T> item = bagItem as BagItem<T>;
                    if( item == null ) {
                        var message = string.Concat( "Type is not the requested Type: " + typeof(T) );
                        throw new ArgumentException( message );
                    }
                    value = item.Item;
                    return true;
                }

                value = default(T);
                return false;
            }


            /// <summary>
            /// Each array overload forwards to the exact-type generic read below. T is inferred
            /// from the out array, so bool[] reads a BagItemArray&lt;bool&gt;.
            /// </summary>
            public bool TryGetValue( string key, out bool[] value ) {
                return TryGetValue<bool>( key, out value );
            }

            public bool TryGetValue( string key, out byte[] value ) {
                return TryGetValue<byte>( key, out value );
            }

            public bool TryGetValue( string key, out char[] value ) {
                return TryGetValue<char>( key, out value );
            }

            public bool TryGetValue( string key, out DateTime[] value ) {
                return TryGetValue<DateTime>( key, out value );
            }

            public bool TryGetValue( string key, out decimal[] value ) {
                return TryGetValue<decimal>( key, out value );
            }

            public bool TryGetValue( string key, out double[] value ) {
                return TryGetValue<double>( key, out value );
            }

            public bool TryGetValue( string key, out short[] value ) {
                return TryGetValue<short>( key, out value );
            }

            public bool TryGetValue( string key, out int[] value ) {
                return TryGetValue<int>( key, out value );
            }

            public bool TryGetValue( string key, out long[] value ) {
                return TryGetValue<long>( key, out value );
            }

            public bool TryGetValue( string key, out sbyte[] value ) {
                return TryGetValue<sbyte>( key, out value );
            }

            public bool TryGetValue( string key, out float[] value ) {
                return TryGetValue<float>( key, out value );
            }

            public bool TryGetValue( string key, out string[] value ) {
                return TryGetValue<string>( key, out value );
            }

            public bool TryGetValue( string key, out ushort[] value ) {
                return TryGetValue<ushort>( key, out value );
            }

            public bool TryGetValue( string key, out uint[] value ) {
                return TryGetValue<uint>( key, out value );
            }

            public bool TryGetValue( string key, out ulong[] value ) {
                return TryGetValue<ulong>( key, out value );
            }

            /// <summary>
            /// Unlike the scalar reads, nothing is converted: a long[] stored under the key cannot
            /// be read as int[], and the attempt throws ArgumentException. The stored array itself
            /// is returned.
            /// </summary>
            internal bool TryGetValue<T>( string key, out T[] value ) where T : IConvertible {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    BagItemArray<T> item = bagItem as BagItemArray<T>;
                    if( item == null ) {
                        var message = string.Concat( "Type is not the requested Type: " + typeof(T) );
                        throw new ArgumentException( message );
                    }
                    value = item.Item;
                    return true;
                }

                value = null;
                return false;
            }

            /// <summary>
            /// Returns the raw stored value, a scalar or an array, without conversion.
            /// </summary>
            public bool TryGetValue( string key, out object value ) {
                IBagItem bagItem;
                if( _dictionary.TryGetValue( key, out bagItem ) ) {
                    value = bagItem.ItemObject;
                    return true;
                }

                value = null;
                return false;
            }


            public bool ContainsKey( string key ) {
                return _dictionary.ContainsKey( key );
            }

            /// <summary>
            /// Adds the other bag's item objects themselves. A key present in both bags, in any
            /// casing, throws ArgumentException after the earlier keys were already added.
            /// </summary>
            internal void Add( RepositoryItemDataPropertyBag other ) {
                foreach( KeyValuePair<string, IBagItem> bagItem in other._dictionary ) {
                    _dictionary.Add( bagItem.Key, bagItem.Value );
                }
            }

            public virtual void Clear() {
                _dictionary.Clear();
            }

            public bool Remove( string key ) {
                return _dictionary.Remove( key );
            }

            /// <summary>
            /// Reads the children of a Properties element until its end and leaves the reader on
            /// that end element. Each p child holds one scalar and each l child a list of i
            /// children. The type attribute is a TypeCode number and defaults to String when
            /// absent. Only the Int64, Boolean and String codes are stored; any other code, or a
            /// missing or blank name, consumes the entry without storing it. Example: p with type
            /// 11, name "n" and value "5" stores the long 5.
            /// </summary>
            public void ReadXml( XmlReader xmlReader ) {
                if( XmlReaderUtils.IsEndElement( xmlReader, XML_PROPERTIES ) ) {
                    return;
                }

                do {
                    if( string.Equals( xmlReader.Name, "l", StringComparison.Ordinal ) ) {
                        //handle list
                        if( !XmlReaderUtils.IsEndElement( xmlReader, "l" ) ) {
                            TypeCode typeCode = TypeCode.String;
                            string key = null;
                            if( xmlReader.MoveToFirstAttribute() ) {
                                do {
                                    if( string.Equals( xmlReader.Name, "type", StringComparison.Ordinal ) ) {
                                        typeCode = (TypeCode)Convert.ToInt64( xmlReader.Value );
                                    } else if( string.Equals( xmlReader.Name, "name", StringComparison.Ordinal ) ) {
                                        key = xmlReader.Value;
                                    }
                                } while( xmlReader.MoveToNextAttribute() );
                            }

                            // Moves off the l start onto its first i child.
                            xmlReader.Read();

                            List<string> items = new List<string>();
                            while( !XmlReaderUtils.IsEndElement( xmlReader, "l" ) ) {
                                // Each i child contributes its value attribute, and an i without
                                // one adds nothing. The Read after the attribute loop moves from
                                // the attribute to the next sibling.
                                if( xmlReader.MoveToFirstAttribute() ) {
                                    do {
                                        if( string.Equals( xmlReader.Name, "value", StringComparison.Ordinal ) ) {
                                            items.Add( xmlReader.Value );
                                            break;
                                        }
                                    } while( xmlReader.MoveToNextAttribute() );
                                }
                                xmlReader.Read();
                            }

                            if( !string.IsNullOrWhiteSpace( key ) ) {
                                switch( typeCode ) {
                                    case TypeCode.Int64:
                                        // An item that does not parse throws FormatException and
                                        // stops the whole read.
                                        Set( key, items.Select( o => Convert.ToInt64( o ) ).ToArray() );
                                        break;
                                    case TypeCode.Boolean:
                                        Set( key, items.Select( o => Convert.ToBoolean( o ) ).ToArray() );
                                        break;
                                    case TypeCode.String:
                                        Set( key, items.ToArray() );
                                        break;
                                }
                            }
                        }
                    } else {
                        TypeCode typeCode = TypeCode.String;
                        string key = null;
                        string value = null;
                        if( xmlReader.MoveToFirstAttribute() ) {
                            do {
                                if( string.Equals( xmlReader.Name, "type", StringComparison.Ordinal ) ) {
                                    typeCode = (TypeCode)Convert.ToInt64( xmlReader.Value );
                                } else if( string.Equals( xmlReader.Name, "name", StringComparison.Ordinal ) ) {
                                    key = xmlReader.Value;
                                } else if( string.Equals( xmlReader.Name, "value", StringComparison.Ordinal ) ) {
                                    value = xmlReader.Value;
                                }
                            } while( xmlReader.MoveToNextAttribute() );
                        }

                        if( !string.IsNullOrWhiteSpace( key ) ) {
                            switch( typeCode ) {
                                case TypeCode.Int64:
                                    Set( key, Convert.ToInt64( value ) );
                                    break;
                                case TypeCode.Boolean:
                                    Set( key, Convert.ToBoolean( value ) );
                                    break;
                                case TypeCode.String:
                                    Set( key, value );
                                    break;
                            }
                        }
                    }

                    // Steps past the p element, or past the l end tag, to the next child or to the
                    // Properties end.
                    xmlReader.Read();
                } while( !XmlReaderUtils.IsEndElement( xmlReader, XML_PROPERTIES ) );
            }

            /// <summary>
            /// Writes each entry as a p or l element in the layout ReadXml reads. An array's type
            /// code comes from its first element's runtime type, and its items go out as i children
            /// in invariant culture. Empty arrays are skipped. Example: Set("ids", new long[] { 4,
            /// 9 }) writes l type="11" name="ids" with i values "4" and "9".
            /// </summary>
            public void WriteXml( XmlWriter xmlWriter ) {
                foreach( KeyValuePair<string, object> property in this ) {
                    Type type = property.Value != null ? property.Value.GetType() : typeof(string);
                    if( type.IsArray ) {
                        Array arr = (Array)property.Value;
                        if( arr.Length != 0 ) {
                            type.GetElementType();
                            xmlWriter.WriteStartElement( "l" );
                            xmlWriter.WriteAttributeString( "type", Convert.ToString( (long)Type.GetTypeCode( arr.GetValue( 0 ).GetType() ) ) );
                            xmlWriter.WriteAttributeString( "name", property.Key );
                            for( int i = 0; i < arr.Length; i++ ) {
                                string str = Convert.ToString( arr.GetValue( i ), CultureInfo.InvariantCulture );
                                xmlWriter.WriteStartElement( "i" );
                                xmlWriter.WriteAttributeString( "value", str );
                                xmlWriter.WriteEndElement();
                            }
                            xmlWriter.WriteEndElement();
                        }
                    } else {
                        xmlWriter.WriteStartElement( "p" );
                        xmlWriter.WriteAttributeString( "type", Convert.ToString( (long)Type.GetTypeCode( type ) ) );
                        xmlWriter.WriteAttributeString( "name", property.Key );
                        if( property.Value != null ) {
                            xmlWriter.WriteAttributeString( "value", Convert.ToString( property.Value, CultureInfo.InvariantCulture ) );
                        }
                        xmlWriter.WriteEndElement();
                    }
                }
            }

            /// <summary>
            /// Copies only the values, not the keys, into consecutive slots starting at index.
            /// </summary>
            public void CopyTo( Array array, int index ) {
                foreach( KeyValuePair<string, object> property in this ) {
                    array.SetValue( property.Value, index++ );
                }
            }

            public int Count {
                get { return _dictionary.Count; }
            }

            /// <summary>
            /// Reports no internal synchronization. Callers that lock can use SyncRoot, which is
            /// the inner dictionary.
            /// </summary>
            public bool IsSynchronized {
                get { return false; }
            }

            public object SyncRoot {
                get { return _dictionary; }
            }

            /// <summary>
            /// Both enumerators copy the entries into a list first, so the bag can be changed while
            /// one of them is being enumerated.
            /// </summary>
            IEnumerator IEnumerable.GetEnumerator() {
                List<DictionaryEntry> list = new List<DictionaryEntry>();

                foreach( KeyValuePair<string, IBagItem> pair in _dictionary ) {
                    list.Add( new DictionaryEntry( pair.Key, pair.Value.ItemObject ) );
                }

                return list.GetEnumerator();
            }

            //Support for IDictionary

            void IDictionary<string, object>.Add( string key, object value ) {
                throw new InvalidOperationException( "Object is readonly through this interface" );
            }

            bool IDictionary<string, object>.ContainsKey( string key ) {
                return _dictionary.ContainsKey( key );
            }

            ICollection<string> IDictionary<string, object>.Keys {
                get { return _dictionary.Keys; }
            }

            ICollection<object> IDictionary<string, object>.Values {
                get { throw new InvalidOperationException( "Values is invalid through this interface" ); }
            }

            /// <summary>
            /// The IDictionary view is read-only. The getter returns the raw stored value and
            /// throws KeyNotFoundException for a missing key, while setting or adding through the
            /// view throws InvalidOperationException.
            /// </summary>
            object IDictionary<string, object>.this[string key] {
                get {
                    return _dictionary[key].ItemObject;
                }
                set { throw new InvalidOperationException( "Object is readonly through this interface" ); }
            }

            void ICollection<KeyValuePair<string, object>>.Add( KeyValuePair<string, object> item ) {
                throw new NotImplementedException();
            }

            bool ICollection<KeyValuePair<string, object>>.Contains( KeyValuePair<string, object> item ) {
                throw new NotImplementedException();
            }

            void ICollection<KeyValuePair<string, object>>.CopyTo( KeyValuePair<string, object>[] array, int arrayIndex ) {
                throw new NotImplementedException();
            }

            /// <summary>
            /// Reports read-only to match the view, although Set and Remove(string) still change
            /// the bag.
            /// </summary>
            bool ICollection<KeyValuePair<string, object>>.IsReadOnly {
                get { return true; }
            }

            IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator() {
                List<KeyValuePair<string, object>> returnVal = new List<KeyValuePair<string, object>>();

                foreach( KeyValuePair<string, IBagItem> pair in _dictionary ) {
                    returnVal.Add( new KeyValuePair<string, object>( pair.Key, pair.Value.ItemObject ) );
                }

                return returnVal.GetEnumerator();
            }

            /// <summary>
            /// Removing a pair through the collection interface never removes anything;
            /// Remove(string) is the way to delete a key.
            /// </summary>
            bool ICollection<KeyValuePair<string, object>>.Remove( KeyValuePair<string, object> item ) {
                return false;
            }

            #region Set Methods

            /// <summary>
            /// Each Set overwrites the key in any casing and replaces an item of any type. The item
            /// type chosen here decides which array read succeeds later.
            /// </summary>
            public void Set( string key, bool value ) {
                _dictionary[key] = new BagItem<bool>( value );
            }

            public void Set( string key, byte value ) {
                _dictionary[key] = new BagItem<byte>( value );
            }

            public void Set( string key, char value ) {
                _dictionary[key] = new BagItem<char>( value );
            }

            public void Set( string key, DateTime value ) {
                _dictionary[key] = new BagItem<DateTime>( value );
            }

            public void Set( string key, decimal value ) {
                _dictionary[key] = new BagItem<decimal>( value );
            }

            public void Set( string key, double value ) {
                _dictionary[key] = new BagItem<double>( value );
            }

            public void Set( string key, short value ) {
                _dictionary[key] = new BagItem<short>( value );
            }

            public void Set( string key, int value ) {
                _dictionary[key] = new BagItem<int>( value );
            }

            public void Set( string key, long value ) {
                _dictionary[key] = new BagItem<long>( value );
            }

            public void Set( string key, sbyte value ) {
                _dictionary[key] = new BagItem<sbyte>( value );
            }

            public void Set( string key, float value ) {
                _dictionary[key] = new BagItem<float>( value );
            }

            public void Set( string key, string value ) {
                _dictionary[key] = new BagItem<string>( value );
            }

            public void Set( string key, ushort value ) {
                _dictionary[key] = new BagItem<ushort>( value );
            }

            public void Set( string key, uint value ) {
                _dictionary[key] = new BagItem<uint>( value );
            }

            public void Set( string key, ulong value ) {
                _dictionary[key] = new BagItem<ulong>( value );
            }

            public void Set( string key, bool[] value ) {
                _dictionary[key] = new BagItemArray<bool>( value );
            }

            public void Set( string key, byte[] value ) {
                _dictionary[key] = new BagItemArray<byte>( value );
            }

            public void Set( string key, char[] value ) {
                _dictionary[key] = new BagItemArray<char>( value );
            }

            public void Set( string key, DateTime[] value ) {
                _dictionary[key] = new BagItemArray<DateTime>( value );
            }

            public void Set( string key, decimal[] value ) {
                _dictionary[key] = new BagItemArray<decimal>( value );
            }

            public void Set( string key, double[] value ) {
                _dictionary[key] = new BagItemArray<double>( value );
            }

            public void Set( string key, short[] value ) {
                _dictionary[key] = new BagItemArray<short>( value );
            }

            public void Set( string key, int[] value ) {
                _dictionary[key] = new BagItemArray<int>( value );
            }

            public void Set( string key, long[] value ) {
                _dictionary[key] = new BagItemArray<long>( value );
            }

            public void Set( string key, sbyte[] value ) {
                _dictionary[key] = new BagItemArray<sbyte>( value );
            }

            public void Set( string key, float[] value ) {
                _dictionary[key] = new BagItemArray<float>( value );
            }

            public void Set( string key, string[] value ) {
                _dictionary[key] = new BagItemArray<string>( value );
            }

            public void Set( string key, ushort[] value ) {
                _dictionary[key] = new BagItemArray<ushort>( value );
            }

            public void Set( string key, uint[] value ) {
                _dictionary[key] = new BagItemArray<uint>( value );
            }

            public void Set( string key, ulong[] value ) {
                _dictionary[key] = new BagItemArray<ulong>( value );
            }

            #endregion

            #region Property Bag Inner classes

            /// <summary>
            /// Common shape of the two item kinds. ItemObject gives the raw value, and Serialize
            /// writes the item into a SerializationInfo under names prefixed by the entry index.
            /// </summary>
            private interface IBagItem {
                void Serialize( string key, int index, SerializationInfo info );
                object ItemObject { get; }
            }

            /// <summary>
            /// Holds one scalar. The static constructor rejects the type codes Empty, Object and
            /// DBNull the first time a BagItem of that T is used, and that exception surfaces as a
            /// TypeInitializationException.
            /// </summary>
            private sealed class BagItem<T> : IBagItem where T : IConvertible {
                private static Type _type;
                private static TypeCode _typeCode;
                private T _item;

                internal BagItem( T item ) {
                    _item = item;
                }

                static BagItem() {
                    _type = typeof(T);
                    _typeCode = Type.GetTypeCode( _type );
                    switch( _typeCode ) {
                        case TypeCode.Empty:
                        case TypeCode.Object:
                        case TypeCode.DBNull:
                            throw new ArgumentException( "Type is not valid for PropertyBag: " + _type );
                    }
                }

                internal T Item {
                    get { return _item; }
                }

                /// <summary>
                /// Example with index 2: writes 2IsArray = 0, then 2TypeCode, 2Key and 2Value.
                /// </summary>
                public void Serialize( string key, int index, SerializationInfo info ) {
                    info.AddValue( index + "IsArray", (sbyte)0 );
                    info.AddValue( index + "TypeCode", (int)_typeCode );
                    info.AddValue( index + "Key", key );
                    info.AddValue( index + "Value", _item, _type );
                }

                public object ItemObject {
                    get { return _item; }
                }
            }

            /// <summary>
            /// Array counterpart of BagItem, with the same type-code check on the element type.
            /// </summary>
            private sealed class BagItemArray<T> : IBagItem where T : IConvertible {
                private static Type _type;
                private static TypeCode _typeCode;
                private T[] _item;

                internal BagItemArray( T[] item ) {
                    _item = item;
                }

                static BagItemArray() {
                    _type = typeof(T);
                    _typeCode = Type.GetTypeCode( _type );
                    switch( _typeCode ) {
                        case TypeCode.Empty:
                        case TypeCode.Object:
                        case TypeCode.DBNull:
                            throw new ArgumentException( "Type is not valid for PropertyBag: " + _type );
                    }
                }

                internal T[] Item {
                    get { return _item; }
                }

                /// <summary>
                /// Example with index 2 and two items: writes 2IsArray = 1, 2TypeCode, 2Key and
                /// 2ArrayLength = 2, then 2Value0 and 2Value1.
                /// </summary>
                public void Serialize( string key, int index, SerializationInfo info ) {
                    info.AddValue( index + "IsArray", (sbyte)1 );
                    info.AddValue( index + "TypeCode", (int)_typeCode );
                    info.AddValue( index + "Key", key );
                    info.AddValue( index + "ArrayLength", _item.Length );
                    for( int i = 0; i < _item.Length; i++ ) {
                        info.AddValue( index + "Value" + i, _item[i], _type );
                    }
                }

                public object ItemObject {
                    get { return _item; }
                }
            }

            #endregion

            #region Fields

            /// <summary>
            /// Keys compare with the invariant culture ignoring case, so "Name" and "NAME" are the
            /// same key.
            /// </summary>
            private Dictionary<string, IBagItem> _dictionary = new Dictionary<string, IBagItem>( StringComparer.InvariantCultureIgnoreCase );

            #endregion
        }

        #endregion
    }

    #endregion
}
