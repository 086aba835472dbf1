/*
 * Maps one row of the rmclass table onto a serializable DataObject that holds 32 typed backing
 * fields, one per column. The static table definition built by initTableDef is shared by every
 * instance and by the nested Columns class, whose typed column objects are created against it.
 * InitializeColumns ties each backing field to its column object through a map action, while the
 * public property setters send changes through a base-class helper along with the column name.
 * ColumnNames offers the same names as compile-time constants. Key numbering is left to
 * non-standard handling: SetMaxnumKey does nothing, UseNonStandardKeyGeneration returns true, and
 * every column's MaxNumKey is 0.
 */
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
    
    
    /// <summary>
    /// Lets instances take part in the runtime's attribute-based serialization; only instance
    /// fields are carried, so the shared static table definition is not part of that state.
    /// </summary>
    [global::System.SerializableAttribute()]
    
    public sealed class rmclass : DataObject {
        
        
        #region Column Fields
        
        
        //PrimaryKeys
        private long _classid;
        
        /// <summary>
        /// String fields start at the shared default string constant rather than null, so a fresh
        /// instance reads that value until it is set or mapped; classname is a CHAR(255) column in
        /// initTableDef.
        /// </summary>
        private string _classname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Long fields such as this one start at 0, the default for long, and each maps to an
        /// INTEGER column.
        /// </summary>
        private long _bcacheodbc;
        
        private long _bmismatchedids;
        
        private long _btrackchanges;
        
        private long _btrackmemochanges;
        
        private long _defaultfilterid;
        
        /// <summary>
        /// The only field backed by a VARCHAR column (length 1024); every other text field maps to
        /// a CHAR column.
        /// </summary>
        private string _rmdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _classdisplayname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _dynamicobjectnames;
        
        private long _eventscriptid;
        
        private long _extconnectionflags;
        
        private long _extendsclassid;
        
        /// <summary>
        /// Backed by CHAR(101), the same width as linkedservername and rmextodbcsourcename.
        /// </summary>
        private string _exttablename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _fallowdirectcreate;
        
        private long _itemtypenum;
        
        /// <summary>
        /// Backed by CHAR(61), the narrowest text column after globalid.
        /// </summary>
        private string _linkedserverdbname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _linkedservername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _objnamepattern = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Backed by CHAR(128), the same width as rmextodbcusername.
        /// </summary>
        private string _rmextodbcpassword = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _rmextodbcsourcename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _rmextodbcusername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _storerevisions;
        
        private long _flags;
        
        private long _attrkeytypeid;
        
        private long _encryptiontype;
        
        private long _exextendedclassid;
        
        private long _sequencingattrid;
        
        /// <summary>
        /// Backed by CHAR(40), the narrowest text column in the table.
        /// </summary>
        private string _globalid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _initvectordata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _cacheduration;
        
        /// <summary>
        /// The only date field; it starts at the shared default DateTime constant and maps to the
        /// DATETIME column cachetime.
        /// </summary>
        private global::System.DateTime _cachetime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        #endregion Column Fields
        
        #region Constructors
        
        /// <summary>
        /// Only calls the base constructor; instance field defaults come from the initializers
        /// above.
        /// </summary>
        public rmclass() : 
                base() {
        }
        #endregion Constructors
        
        
        #region Column/Property Fields

        /// <summary>
        /// Built once for the type by its static initializer; reading it, through
        /// GetTableDefinition or through Columns, forces that initializer to run first if it has
        /// not yet run.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Returns the one shared definition rather than building a copy, so every rmclass object
        /// reports the same columns, primary key and index.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Primary key: classid is the only column with IsPrimary set and the only column of the
        /// unique index rmclass1.
        /// </summary>
        public long classid
        {
            get
            {
                return this._classid;
            }
            set
            {
                // The assignment happens inside the base helper, which gets the field by
                // reference; the "classid" literal is separate from ColumnNames.CLASSID, so
                // renaming the column means changing both.
                this.setFieldIfDifferent<long>(ref _classid, value, "classid");
            }
        }
        
        /// <summary>
        /// Backed by CHAR(255); the setter does no length check of its own, so a longer string is
        /// passed to the base helper as it is.
        /// </summary>
        public string classname
        {
            get
            {
                return this._classname;
            }
            set
            {
                // String setters use the this._field form and long setters the bare _field form;
                // both name the same instance field.
                this.setFieldIfDifferent<string>(ref this._classname, value, "classname");
            }
        }
        
        public long bcacheodbc
        {
            get
            {
                return this._bcacheodbc;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _bcacheodbc, value, "bcacheodbc");
            }
        }
        
        public long bmismatchedids
        {
            get
            {
                return this._bmismatchedids;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _bmismatchedids, value, "bmismatchedids");
            }
        }
        
        public long btrackchanges
        {
            get
            {
                return this._btrackchanges;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _btrackchanges, value, "btrackchanges");
            }
        }
        
        public long btrackmemochanges
        {
            get
            {
                return this._btrackmemochanges;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _btrackmemochanges, value, "btrackmemochanges");
            }
        }
        
        public long defaultfilterid
        {
            get
            {
                return this._defaultfilterid;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _defaultfilterid, value, "defaultfilterid");
            }
        }
        
        /// <summary>
        /// Backed by VARCHAR(1024), so it can hold far longer text than the CHAR(255) name columns.
        /// </summary>
        public string rmdescription
        {
            get
            {
                return this._rmdescription;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._rmdescription, value, "rmdescription");
            }
        }
        
        /// <summary>
        /// Backed by CHAR(255), the same width as classname and objnamepattern.
        /// </summary>
        public string classdisplayname
        {
            get
            {
                return this._classdisplayname;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._classdisplayname, value, "classdisplayname");
            }
        }
        
        public long dynamicobjectnames
        {
            get
            {
                return this._dynamicobjectnames;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _dynamicobjectnames, value, "dynamicobjectnames");
            }
        }
        
        public long eventscriptid
        {
            get
            {
                return this._eventscriptid;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _eventscriptid, value, "eventscriptid");
            }
        }
        
        public long extconnectionflags
        {
            get
            {
                return this._extconnectionflags;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _extconnectionflags, value, "extconnectionflags");
            }
        }
        
        /// <summary>
        /// Stored as a plain long; the class does not check that the value names an existing row.
        /// </summary>
        public long extendsclassid
        {
            get
            {
                return this._extendsclassid;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _extendsclassid, value, "extendsclassid");
            }
        }
        
        /// <summary>
        /// Backed by CHAR(101); as with every setter here, length is not checked before the value
        /// reaches the base helper.
        /// </summary>
        public string exttablename
        {
            get
            {
                return this._exttablename;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._exttablename, value, "exttablename");
            }
        }
        
        public long fallowdirectcreate
        {
            get
            {
                return this._fallowdirectcreate;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _fallowdirectcreate, value, "fallowdirectcreate");
            }
        }
        
        public long itemtypenum
        {
            get
            {
                return this._itemtypenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");
            }
        }
        
        /// <summary>
        /// Backed by CHAR(61).
        /// </summary>
        public string linkedserverdbname
        {
            get
            {
                return this._linkedserverdbname;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._linkedserverdbname, value, "linkedserverdbname");
            }
        }
        
        public string linkedservername
        {
            get
            {
                return this._linkedservername;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._linkedservername, value, "linkedservername");
            }
        }
        
        public string objnamepattern
        {
            get
            {
                return this._objnamepattern;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._objnamepattern, value, "objnamepattern");
            }
        }
        
        /// <summary>
        /// Backed by CHAR(128); read and written through the same helper as every other string
        /// column.
        /// </summary>
        public string rmextodbcpassword
        {
            get
            {
                return this._rmextodbcpassword;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._rmextodbcpassword, value, "rmextodbcpassword");
            }
        }
        
        public string rmextodbcsourcename
        {
            get
            {
                return this._rmextodbcsourcename;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._rmextodbcsourcename, value, "rmextodbcsourcename");
            }
        }
        
        public string rmextodbcusername
        {
            get
            {
                return this._rmextodbcusername;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._rmextodbcusername, value, "rmextodbcusername");
            }
        }
        
        public long storerevisions
        {
            get
            {
                return this._storerevisions;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _storerevisions, value, "storerevisions");
            }
        }
        
        /// <summary>
        /// Stored and compared as one whole long; this class gives none of its bits a meaning.
        /// </summary>
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }
        
        public long attrkeytypeid
        {
            get
            {
                return this._attrkeytypeid;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _attrkeytypeid, value, "attrkeytypeid");
            }
        }
        
        public long encryptiontype
        {
            get
            {
                return this._encryptiontype;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _encryptiontype, value, "encryptiontype");
            }
        }
        
        public long exextendedclassid
        {
            get
            {
                return this._exextendedclassid;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _exextendedclassid, value, "exextendedclassid");
            }
        }
        
        public long sequencingattrid
        {
            get
            {
                return this._sequencingattrid;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _sequencingattrid, value, "sequencingattrid");
            }
        }
        
        /// <summary>
        /// Backed by CHAR(40), the shortest text column, so values longer than 40 characters exceed
        /// the declared width.
        /// </summary>
        public string globalid
        {
            get
            {
                return this._globalid;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._globalid, value, "globalid");
            }
        }
        
        public string initvectordata
        {
            get
            {
                return this._initvectordata;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._initvectordata, value, "initvectordata");
            }
        }
        
        public long cacheduration
        {
            get
            {
                return this._cacheduration;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _cacheduration, value, "cacheduration");
            }
        }
        
        /// <summary>
        /// Uses the same generic helper as the other setters, instantiated for DateTime.
        /// </summary>
        public global::System.DateTime cachetime
        {
            get
            {
                return this._cachetime;
            }
            set
            {
                this.setFieldIfDifferent<global::System.DateTime>(ref _cachetime, value, "cachetime");
            }
        }
        #endregion Column/Property Fields
    
        #region scaffolding
        /// <summary>
        /// The default name of the table associated with rmclass
        /// </summary>
        /// <returns>The default name of the table associated with rmclass</returns>
        private static string _tableName;
        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <value>
        /// The name of the _table.
        /// </value>
        public static string TableName
        {
            // Worked out lazily from the type name, which gives "rmclass", the same string
            // initTableDef passes as the table name; renaming the class would change this value
            // but not that definition.
            get
            {
                // Null only until the first read; if two threads read first at once, both may
                // assign, but each stores an equal string.
                if (_tableName == null)
                {
                    _tableName = typeof(rmclass).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Class containing table column definitions.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is created against the shared _tableDef, so reading any field
            /// here first triggers rmclass's static initializer; initTableDef must therefore never
            /// read Columns, or the two initializers would depend on each other. The column class
            /// follows the DataType in initTableDef: INTEGER gives IntegerColumn, CHAR gives
            /// CharColumn, VARCHAR gives VarcharColumn, DATETIME gives DateTimeColumn.
            /// </summary>
            public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>("classid", _tableDef);
            public static readonly CharColumn CLASSNAME = DatabaseColumn.Create<CharColumn>("classname", _tableDef);
            public static readonly IntegerColumn BCACHEODBC = DatabaseColumn.Create<IntegerColumn>("bcacheodbc", _tableDef);
            public static readonly IntegerColumn BMISMATCHEDIDS = DatabaseColumn.Create<IntegerColumn>("bmismatchedids", _tableDef);
            public static readonly IntegerColumn BTRACKCHANGES = DatabaseColumn.Create<IntegerColumn>("btrackchanges", _tableDef);
            public static readonly IntegerColumn BTRACKMEMOCHANGES = DatabaseColumn.Create<IntegerColumn>("btrackmemochanges", _tableDef);
            public static readonly IntegerColumn DEFAULTFILTERID = DatabaseColumn.Create<IntegerColumn>("defaultfilterid", _tableDef);
            /// <summary>
            /// VarcharColumn matches the VARCHAR(1024) definition; it is the only column of that
            /// class here.
            /// </summary>
            public static readonly VarcharColumn RMDESCRIPTION = DatabaseColumn.Create<VarcharColumn>("rmdescription", _tableDef);
            public static readonly CharColumn CLASSDISPLAYNAME = DatabaseColumn.Create<CharColumn>("classdisplayname", _tableDef);
            public static readonly IntegerColumn DYNAMICOBJECTNAMES = DatabaseColumn.Create<IntegerColumn>("dynamicobjectnames", _tableDef);
            public static readonly IntegerColumn EVENTSCRIPTID = DatabaseColumn.Create<IntegerColumn>("eventscriptid", _tableDef);
            public static readonly IntegerColumn EXTCONNECTIONFLAGS = DatabaseColumn.Create<IntegerColumn>("extconnectionflags", _tableDef);
            public static readonly IntegerColumn EXTENDSCLASSID = DatabaseColumn.Create<IntegerColumn>("extendsclassid", _tableDef);
            public static readonly CharColumn EXTTABLENAME = DatabaseColumn.Create<CharColumn>("exttablename", _tableDef);
            public static readonly IntegerColumn FALLOWDIRECTCREATE = DatabaseColumn.Create<IntegerColumn>("fallowdirectcreate", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly CharColumn LINKEDSERVERDBNAME = DatabaseColumn.Create<CharColumn>("linkedserverdbname", _tableDef);
            public static readonly CharColumn LINKEDSERVERNAME = DatabaseColumn.Create<CharColumn>("linkedservername", _tableDef);
            public static readonly CharColumn OBJNAMEPATTERN = DatabaseColumn.Create<CharColumn>("objnamepattern", _tableDef);
            public static readonly CharColumn RMEXTODBCPASSWORD = DatabaseColumn.Create<CharColumn>("rmextodbcpassword", _tableDef);
            public static readonly CharColumn RMEXTODBCSOURCENAME = DatabaseColumn.Create<CharColumn>("rmextodbcsourcename", _tableDef);
            public static readonly CharColumn RMEXTODBCUSERNAME = DatabaseColumn.Create<CharColumn>("rmextodbcusername", _tableDef);
            public static readonly IntegerColumn STOREREVISIONS = DatabaseColumn.Create<IntegerColumn>("storerevisions", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn ATTRKEYTYPEID = DatabaseColumn.Create<IntegerColumn>("attrkeytypeid", _tableDef);
            public static readonly IntegerColumn ENCRYPTIONTYPE = DatabaseColumn.Create<IntegerColumn>("encryptiontype", _tableDef);
            public static readonly IntegerColumn EXEXTENDEDCLASSID = DatabaseColumn.Create<IntegerColumn>("exextendedclassid", _tableDef);
            public static readonly IntegerColumn SEQUENCINGATTRID = DatabaseColumn.Create<IntegerColumn>("sequencingattrid", _tableDef);
            public static readonly CharColumn GLOBALID = DatabaseColumn.Create<CharColumn>("globalid", _tableDef);
            public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
            public static readonly IntegerColumn CACHEDURATION = DatabaseColumn.Create<IntegerColumn>("cacheduration", _tableDef);
            /// <summary>
            /// DateTimeColumn matches the DATETIME definition, the only one in the table.
            /// </summary>
            public static readonly DateTimeColumn CACHETIME = DatabaseColumn.Create<DateTimeColumn>("cachetime", _tableDef);
            /// <summary>
            /// Lists all 32 columns in the same order as the ColumnDefinition array. It must stay
            /// the last field here: static readonly fields initialize in textual order, so placing
            /// it above any column would capture null for that column.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((global::System.Collections.Generic.IEnumerable<DatabaseColumn>)new DatabaseColumn[] { CLASSID, CLASSNAME, BCACHEODBC, BMISMATCHEDIDS, BTRACKCHANGES, 
				BTRACKMEMOCHANGES, DEFAULTFILTERID, RMDESCRIPTION, CLASSDISPLAYNAME, DYNAMICOBJECTNAMES, 
				EVENTSCRIPTID, EXTCONNECTIONFLAGS, EXTENDSCLASSID, EXTTABLENAME, FALLOWDIRECTCREATE, 
				ITEMTYPENUM, LINKEDSERVERDBNAME, LINKEDSERVERNAME, OBJNAMEPATTERN, RMEXTODBCPASSWORD, 
				RMEXTODBCSOURCENAME, RMEXTODBCUSERNAME, STOREREVISIONS, FLAGS, ATTRKEYTYPEID, 
				ENCRYPTIONTYPE, EXEXTENDEDCLASSID, SEQUENCINGATTRID, GLOBALID, INITVECTORDATA, 
				CACHEDURATION, CACHETIME });
        }

        /// <summary>
        /// Compile-time constants are copied into calling code when it is built, so renaming a
        /// value here reaches that code only after it is rebuilt; these strings must match the
        /// names in initTableDef and Columns.
        /// </summary>
        public static class ColumnNames
        {
            public const string CLASSID = "classid";
            public const string CLASSNAME = "classname";
            public const string BCACHEODBC = "bcacheodbc";
            public const string BMISMATCHEDIDS = "bmismatchedids";
            public const string BTRACKCHANGES = "btrackchanges";
            public const string BTRACKMEMOCHANGES = "btrackmemochanges";
            public const string DEFAULTFILTERID = "defaultfilterid";
            public const string RMDESCRIPTION = "rmdescription";
            public const string CLASSDISPLAYNAME = "classdisplayname";
            public const string DYNAMICOBJECTNAMES = "dynamicobjectnames";
            public const string EVENTSCRIPTID = "eventscriptid";
            public const string EXTCONNECTIONFLAGS = "extconnectionflags";
            public const string EXTENDSCLASSID = "extendsclassid";
            public const string EXTTABLENAME = "exttablename";
            public const string FALLOWDIRECTCREATE = "fallowdirectcreate";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string LINKEDSERVERDBNAME = "linkedserverdbname";
            public const string LINKEDSERVERNAME = "linkedservername";
            public const string OBJNAMEPATTERN = "objnamepattern";
            public const string RMEXTODBCPASSWORD = "rmextodbcpassword";
            public const string RMEXTODBCSOURCENAME = "rmextodbcsourcename";
            public const string RMEXTODBCUSERNAME = "rmextodbcusername";
            public const string STOREREVISIONS = "storerevisions";
            public const string FLAGS = "flags";
            public const string ATTRKEYTYPEID = "attrkeytypeid";
            public const string ENCRYPTIONTYPE = "encryptiontype";
            public const string EXEXTENDEDCLASSID = "exextendedclassid";
            public const string SEQUENCINGATTRID = "sequencingattrid";
            public const string GLOBALID = "globalid";
            public const string INITVECTORDATA = "initvectordata";
            public const string CACHEDURATION = "cacheduration";
            public const string CACHETIME = "cachetime";
        }

        /// <summary>
        /// Initializes the columns for the database table.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers a callback instead of mapping at once. The lambda captures this instance,
            // so each MapColumn call reaches this object's own backing fields by reference and
            // skips the property setters and the base helper they call.
            builder.SetMapAction((objectMapper) =>
            {
            	// Pairs run in table order, starting with the primary key; each backing field is
            	// matched with the Columns entry of the same name and a column class that fits its
            	// C# type (long with IntegerColumn, string with CharColumn or VarcharColumn).
            	objectMapper.MapColumn(ref _classid, Columns.CLASSID);
            	objectMapper.MapColumn(ref _classname, Columns.CLASSNAME);
            	objectMapper.MapColumn(ref _bcacheodbc, Columns.BCACHEODBC);
            	objectMapper.MapColumn(ref _bmismatchedids, Columns.BMISMATCHEDIDS);
            	objectMapper.MapColumn(ref _btrackchanges, Columns.BTRACKCHANGES);
            	objectMapper.MapColumn(ref _btrackmemochanges, Columns.BTRACKMEMOCHANGES);
            	objectMapper.MapColumn(ref _defaultfilterid, Columns.DEFAULTFILTERID);
            	// The only VARCHAR mapping; the other string fields use CharColumn entries.
            	objectMapper.MapColumn(ref _rmdescription, Columns.RMDESCRIPTION);
            	objectMapper.MapColumn(ref _classdisplayname, Columns.CLASSDISPLAYNAME);
            	objectMapper.MapColumn(ref _dynamicobjectnames, Columns.DYNAMICOBJECTNAMES);
            	objectMapper.MapColumn(ref _eventscriptid, Columns.EVENTSCRIPTID);
            	objectMapper.MapColumn(ref _extconnectionflags, Columns.EXTCONNECTIONFLAGS);
            	objectMapper.MapColumn(ref _extendsclassid, Columns.EXTENDSCLASSID);
            	objectMapper.MapColumn(ref _exttablename, Columns.EXTTABLENAME);
            	objectMapper.MapColumn(ref _fallowdirectcreate, Columns.FALLOWDIRECTCREATE);
            	objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
            	objectMapper.MapColumn(ref _linkedserverdbname, Columns.LINKEDSERVERDBNAME);
            	objectMapper.MapColumn(ref _linkedservername, Columns.LINKEDSERVERNAME);
            	objectMapper.MapColumn(ref _objnamepattern, Columns.OBJNAMEPATTERN);
            	objectMapper.MapColumn(ref _rmextodbcpassword, Columns.RMEXTODBCPASSWORD);
            	objectMapper.MapColumn(ref _rmextodbcsourcename, Columns.RMEXTODBCSOURCENAME);
            	objectMapper.MapColumn(ref _rmextodbcusername, Columns.RMEXTODBCUSERNAME);
            	objectMapper.MapColumn(ref _storerevisions, Columns.STOREREVISIONS);
            	objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            	objectMapper.MapColumn(ref _attrkeytypeid, Columns.ATTRKEYTYPEID);
            	objectMapper.MapColumn(ref _encryptiontype, Columns.ENCRYPTIONTYPE);
            	objectMapper.MapColumn(ref _exextendedclassid, Columns.EXEXTENDEDCLASSID);
            	objectMapper.MapColumn(ref _sequencingattrid, Columns.SEQUENCINGATTRID);
            	objectMapper.MapColumn(ref _globalid, Columns.GLOBALID);
            	objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
            	objectMapper.MapColumn(ref _cacheduration, Columns.CACHEDURATION);
            	// The DateTime field pairs with the DateTimeColumn; it is the last mapping, as
            	// cachetime is the last column in the definition.
            	objectMapper.MapColumn(ref _cachetime, Columns.CACHETIME);
            });
        }
        

        /// <summary>
        /// The body is empty, so a call has no effect for any data source name; this matches
        /// MaxNumKey 0 on every column and the true value of UseNonStandardKeyGeneration.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Gets whether non-standard key generation is used.
        /// </summary>
        /// <returns><b>True</b></returns>
        public override bool UseNonStandardKeyGeneration
        {
            // Always true, whatever the instance state, so callers that test this flag take the
            // non-standard key path for this table.
            get
            {
                return true;
            }
        }
        
        /// <summary>
        /// Runs once, from the _tableDef initializer, and describes the whole table: 32 columns,
        /// one unique index and the CLR type that maps to it.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
             // The declared size 32 must equal the number of initializers, which the compiler
             // checks. CHAR and VARCHAR entries carry a length (255, 1024, 101, 61, 128, 40);
             // other types carry none. Property names the private backing field, such as
             // "_classid", not the public property, so renaming a field needs this string updated
             // too. Only classid has IsPrimary set, and no column is marked as identity.
             ColumnDefinition[] tableColumns = new ColumnDefinition[32] {
				new ColumnDefinition("classid", DataType.INTEGER) { Property = "_classid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("classname", DataType.CHAR, 255) { Property = "_classname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("bcacheodbc", DataType.INTEGER) { Property = "_bcacheodbc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("bmismatchedids", DataType.INTEGER) { Property = "_bmismatchedids", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("btrackchanges", DataType.INTEGER) { Property = "_btrackchanges", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("btrackmemochanges", DataType.INTEGER) { Property = "_btrackmemochanges", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("defaultfilterid", DataType.INTEGER) { Property = "_defaultfilterid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("rmdescription", DataType.VARCHAR, 1024) { Property = "_rmdescription", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("classdisplayname", DataType.CHAR, 255) { Property = "_classdisplayname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("dynamicobjectnames", DataType.INTEGER) { Property = "_dynamicobjectnames", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("eventscriptid", DataType.INTEGER) { Property = "_eventscriptid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("extconnectionflags", DataType.INTEGER) { Property = "_extconnectionflags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("extendsclassid", DataType.INTEGER) { Property = "_extendsclassid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("exttablename", DataType.CHAR, 101) { Property = "_exttablename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("fallowdirectcreate", DataType.INTEGER) { Property = "_fallowdirectcreate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("itemtypenum", DataType.INTEGER) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("linkedserverdbname", DataType.CHAR, 61) { Property = "_linkedserverdbname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("linkedservername", DataType.CHAR, 101) { Property = "_linkedservername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("objnamepattern", DataType.CHAR, 255) { Property = "_objnamepattern", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("rmextodbcpassword", DataType.CHAR, 128) { Property = "_rmextodbcpassword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("rmextodbcsourcename", DataType.CHAR, 101) { Property = "_rmextodbcsourcename", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("rmextodbcusername", DataType.CHAR, 128) { Property = "_rmextodbcusername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("storerevisions", DataType.INTEGER) { Property = "_storerevisions", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("attrkeytypeid", DataType.INTEGER) { Property = "_attrkeytypeid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("encryptiontype", DataType.INTEGER) { Property = "_encryptiontype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("exextendedclassid", DataType.INTEGER) { Property = "_exextendedclassid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("sequencingattrid", DataType.INTEGER) { Property = "_sequencingattrid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("globalid", DataType.CHAR, 40) { Property = "_globalid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("initvectordata", DataType.CHAR, 255) { Property = "_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("cacheduration", DataType.INTEGER) { Property = "_cacheduration", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("cachetime", DataType.DATETIME) { Property = "_cachetime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
		};
             // The single unique index picks tableColumns[0] by position, which is classid only
             // while classid stays first in the array; moving it would index a different column.
             IndexDefinition[] tableIndexes = new IndexDefinition[] {
				new IndexDefinition("rmclass1", new ColumnDefinition[] { tableColumns[0] }, DbSpace.TABLE) { IsUnique = true }
};
             // Combines the table name "rmclass", the column and index arrays, the storage space,
             // the mapped type rmclass and a final string argument, passed through as it stands.
             return new TableDefinition("rmclass", tableColumns, tableIndexes, DbSpace.TABLE, typeof(FenteLor.rmclass), "dranerel");
        }
        #endregion scaffolding
    }
}
