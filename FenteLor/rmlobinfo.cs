/*
 * Maps one row of the rmlobinfo table onto a DataObject through six private fields that mirror the
 * table's columns. initTableDef builds the table schema once during static initialization. The
 * nested Columns objects are created from that same definition, so column metadata and field
 * mapping share one source. InitializeColumns binds each private field by reference to its column,
 * while the public properties send every write through setFieldIfDifferent with the column's name.
 * The table is keyed on lobconfigid alone, and its obblobnum column has the same name as the first
 * key column of rmlobinfoblob.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    
    /// <summary>
    /// This class is used to save a rmlobinfo record to the database
    /// </summary>
    [Serializable()]
    public  sealed class rmlobinfo : DataObject
    {
        
        /// <summary>
        /// Lob Config ID
        /// </summary>
        private long _lobconfigid;
        
        /// <summary>
        /// Object type (Folder, Document, etc.)
        /// </summary>
        private long _objecttype;
        
        /// <summary>
        /// Folder record ID
        /// </summary>
        private long _objectid;
        
        /// <summary>
        /// Starts from the shared Common.Default value rather than the type's default, so a new
        /// record carries that value until a description is set or loaded.
        /// </summary>
        private string _rmdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Flags
        /// </summary>
        private long _flags;
        
        /// <summary>
        /// BLOB number
        /// </summary>
        private long _obblobnum;
        
        /// <summary>
        /// Built by initTableDef when the class is first initialized; Columns reads this field, and
        /// touching Columns first runs this class's static initializer, so the definition exists
        /// before any column object is created.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Has no initializer, so the name that TableName caches while _tableDef is being built
        /// stays in place once static initialization finishes; an initializer here would run after
        /// _tableDef's and reset it.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Typed column objects for querying this table, each created by name against _tableDef;
        /// the names match those in initTableDef, and All lists the six columns in schema order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn LOBCONFIGID = DatabaseColumn.Create<IntegerColumn>("lobconfigid", _tableDef);
            public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef);
            public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>("objectid", _tableDef);
            public static readonly VarcharColumn RMDESCRIPTION = DatabaseColumn.Create<VarcharColumn>("rmdescription", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {LOBCONFIGID, OBJECTTYPE, OBJECTID, RMDESCRIPTION, FLAGS, OBBLOBNUM});
        }
        
        /// <summary>
        /// The same column names as compile-time constants; renaming a column means changing it
        /// here, in Columns, in initTableDef and in the mapping.
        /// </summary>
        public static class ColumnNames
        {
            public const string LOBCONFIGID = "lobconfigid";
            public const string OBJECTTYPE = "objecttype";
            public const string OBJECTID = "objectid";
            public const string RMDESCRIPTION = "rmdescription";
            public const string FLAGS = "flags";
            public const string OBBLOBNUM = "obblobnum";
        }
        
        public rmlobinfo()
        {
        }
        
        /// <inheritdoc//>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one static definition, so every instance reports the same schema object.
            return _tableDef;
        }
        
        /// <summary>
        /// Lob Config ID
        /// </summary>
        public long lobconfigid
        {
            get
            {
                return this._lobconfigid;
            }
            set
            {
                // Writes go through setFieldIfDifferent with the field by reference and the column
                // name instead of a plain assignment; every setter in this class follows that
                // pattern.
                this.setFieldIfDifferent<long>(ref this._lobconfigid, value, "lobconfigid");
            }
        }
        
        /// <summary>
        /// Object type (Folder, Document, etc.)
        /// </summary>
        public long objecttype
        {
            get
            {
                return this._objecttype;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._objecttype, value, "objecttype");
            }
        }
        
        /// <summary>
        /// Folder record ID
        /// </summary>
        public long objectid
        {
            get
            {
                return this._objectid;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._objectid, value, "objectid");
            }
        }
        
        /// <summary>
        /// Backed by the varchar column of length 1024 defined in initTableDef.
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
        /// Flags
        /// </summary>
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }
        
        /// <summary>
        /// BLOB number
        /// </summary>
        public long obblobnum
        {
            get
            {
                return this._obblobnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._obblobnum, value, "obblobnum");
            }
        }
        
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    // Uses the class name, so the table is named rmlobinfo and its index
                    // rmlobinfo1; renaming the class renames both.
                    _tableName = typeof(rmlobinfo).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Registers one map action that binds each private field by reference to its column
            // object, so the mapper works on the fields rather than on the properties.
            builder.SetMapAction(objectMapper => 
            {
                objectMapper.MapColumn(ref _lobconfigid, Columns.LOBCONFIGID);
                objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
                objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
                objectMapper.MapColumn(ref _rmdescription, Columns.RMDESCRIPTION);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
            });
        }

        /// <summary>
        /// Left empty, so no key value is generated within this class; lobconfigid is neither an
        /// identity nor a MaxNumKey column, so its value comes from what is set on the property.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => true;

        /// <summary>
        /// Returns a TableDefinition object describing this database table.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Six definitions in the same order as the fields and the Columns entries; Property
            // names the private field that backs each column.
            ColumnDefinition[] columns = new ColumnDefinition[6];
            columns[0] = new ColumnDefinition("lobconfigid", DataType.Integer);
            columns[0].Property = "_lobconfigid";
            // lobconfigid is the only primary-key column; no column is an identity, and every
            // MaxNumKey is 0.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("objecttype", DataType.Integer);
            columns[1].Property = "_objecttype";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("objectid", DataType.Integer);
            columns[2].Property = "_objectid";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // rmdescription is the only varchar column, with length 1024; the other five are
            // integer columns holding long values.
            columns[3] = new ColumnDefinition("rmdescription", DataType.Varchar, ((long)(1024)));
            columns[3].Property = "_rmdescription";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("flags", DataType.Integer);
            columns[4].Property = "_flags";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("obblobnum", DataType.Integer);
            columns[5].Property = "_obblobnum";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            // A single unique index on lobconfigid, named from TableName as rmlobinfo1, so two
            // rows with the same lobconfigid cannot both be stored.
            IndexDefinition[] indexes = new IndexDefinition[1];
            indexes[0] = new IndexDefinition(rmlobinfo.TableName + "1", new ColumnDefinition[] {
                        columns[0]}, DbSpace.Medium);
            indexes[0].IsUnique = true;
            // The final argument places the table under the "dranerel" owner in medium storage space.
            return new TableDefinition(rmlobinfo.TableName, columns, indexes, Meldanix.Data.DbSpace.Medium, typeof(rmlobinfo), "dranerel");
        }
    }
}
