/*
 * Maps one row of the rmmask table onto a DataObject: an integer mask id, four fixed-width text
 * fields for name, description, pattern and placeholder, and flags. initTableDef builds the schema
 * once during static initialization, and the typed Columns handles are created from it by name.
 * Property setters pass changes to setFieldIfDifferent, while InitializeColumns binds the private
 * fields by reference for reading rows. maskid is the primary key and carries the table's only
 * index, which is unique, and callers supply its value.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    
    /// <summary>
    /// This class is used to save a rmmask record to the database
    /// </summary>
    [Serializable()]
    public  sealed class rmmask : DataObject
    {
        
        /// <summary>
        /// Mask ID
        /// </summary>
        private long _maskid;
        
        /// <summary>
        /// All four text fields start from the shared default string, and are stored in fixed-width
        /// char columns.
        /// </summary>
        private string _maskname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Limited to 255 characters by its char column, the widest text column in this table.
        /// </summary>
        private string _description = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Written through its setter with no check that it is a valid pattern; this class stores
        /// it as plain text.
        /// </summary>
        private string _maskpattern = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Stored in a char(100) column; nothing here relates its length or content to maskpattern.
        /// </summary>
        private string _maskplaceholder = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Flags
        /// </summary>
        private long _flags;
        
        /// <summary>
        /// Built once by initTableDef when the type initializes and shared by every instance
        /// through GetTableDefinition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Left without an initializer, so a value that TableName stores while initTableDef runs is
        /// not overwritten later in static initialization.
        /// </summary>
        private static string _tableName;
        
        public static class Columns
        {
            /// <summary>
            /// The name strings passed here must match the ColumnDefinition names in initTableDef;
            /// reading the shared _tableDef forces the outer type's static initialization first.
            /// </summary>
            public static readonly IntegerColumn MASKID = DatabaseColumn.Create<IntegerColumn>("maskid", _tableDef);
            /// <summary>
            /// The text columns here are CharColumn to match the DataType.Char definitions;
            /// switching one to VarcharColumn without changing initTableDef breaks the pairing.
            /// </summary>
            public static readonly CharColumn MASKNAME = DatabaseColumn.Create<CharColumn>("maskname", _tableDef);
            public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
            public static readonly CharColumn MASKPATTERN = DatabaseColumn.Create<CharColumn>("maskpattern", _tableDef);
            public static readonly CharColumn MASKPLACEHOLDER = DatabaseColumn.Create<CharColumn>("maskplaceholder", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Orders the six handles as the columns array in initTableDef orders them.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {MASKID, MASKNAME, DESCRIPTION, MASKPATTERN, MASKPLACEHOLDER, FLAGS});
        }
        
        /// <summary>
        /// Kept in step by hand with Columns, the setters' name literals and initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string MASKID = "maskid";
            public const string MASKNAME = "maskname";
            public const string DESCRIPTION = "description";
            public const string MASKPATTERN = "maskpattern";
            public const string MASKPLACEHOLDER = "maskplaceholder";
            public const string FLAGS = "flags";
        }
        
        public rmmask()
        {
        }
        
        /// <inheritdoc//>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Mask ID
        /// </summary>
        public long maskid
        {
            get
            {
                return this._maskid;
            }
            set
            {
                // maskid goes through the same setFieldIfDifferent path as the other fields, even
                // though it holds the primary key value.
                this.setFieldIfDifferent<long>(ref this._maskid, value, "maskid");
            }
        }
        
        public string maskname
        {
            get
            {
                return this._maskname;
            }
            set
            {
                // No length check is made here; a name longer than the 100-character column is
                // passed on unchanged.
                this.setFieldIfDifferent<string>(ref this._maskname, value, "maskname");
            }
        }
        
        public string description
        {
            get
            {
                return this._description;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._description, value, "description");
            }
        }
        
        public string maskpattern
        {
            get
            {
                return this._maskpattern;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._maskpattern, value, "maskpattern");
            }
        }
        
        public string maskplaceholder
        {
            get
            {
                return this._maskplaceholder;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._maskplaceholder, value, "maskplaceholder");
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
        
        public static string TableName
        {
            get
            {
                // typeof(rmmask).Name yields rmmask, without the FenteLor namespace, and
                // initTableDef uses this value for both the table name and its index name.
                if ((_tableName == null))
                {
                    _tableName = typeof(rmmask).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper => 
            {
                // Binding order mirrors the columns array; each text field is bound against a
                // CharColumn handle.
                objectMapper.MapColumn(ref _maskid, Columns.MASKID);
                objectMapper.MapColumn(ref _maskname, Columns.MASKNAME);
                objectMapper.MapColumn(ref _description, Columns.DESCRIPTION);
                objectMapper.MapColumn(ref _maskpattern, Columns.MASKPATTERN);
                objectMapper.MapColumn(ref _maskplaceholder, Columns.MASKPLACEHOLDER);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty because maskid is supplied by the caller rather than drawn from a counter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Paired with the empty SetMaxnumKey, since maskid values come from callers.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => true;

        /// <summary>
        /// Returns a TableDefinition object describing this database table.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Six definitions, in the same order as Columns.All and the map action.
            ColumnDefinition[] columns = new ColumnDefinition[6];
            columns[0] = new ColumnDefinition("maskid", DataType.Integer);
            columns[0].Property = "_maskid";
            // maskid alone is the primary key; mask names carry no uniqueness rule here.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            // Char width 100; Columns.MASKNAME is a CharColumn to match this type.
            columns[1] = new ColumnDefinition("maskname", DataType.Char, ((long)(100)));
            columns[1].Property = "_maskname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // Width 255 for description; as with the other char columns, a shorter value may read
            // back padded, depending on the database.
            columns[2] = new ColumnDefinition("description", DataType.Char, ((long)(255)));
            columns[2].Property = "_description";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // maskpattern allows 101 characters, one more than maskname and maskplaceholder at
            // 100; keep callers' limits aligned with these widths.
            columns[3] = new ColumnDefinition("maskpattern", DataType.Char, ((long)(101)));
            columns[3].Property = "_maskpattern";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("maskplaceholder", DataType.Char, ((long)(100)));
            columns[4].Property = "_maskplaceholder";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            // The only integer column besides the key; MaxNumKey is 0 on every column, consistent
            // with the empty SetMaxnumKey.
            columns[5] = new ColumnDefinition("flags", DataType.Integer);
            columns[5].Property = "_flags";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // Unique index rmmask1 on maskid; inserting a second mask with the same id fails at
            // the database.
            indexes[0] = new IndexDefinition(rmmask.TableName + "1", new ColumnDefinition[] {
                        columns[0]}, DbSpace.Medium);
            // Without this line the index on maskid would not be declared unique.
            indexes[0].IsUnique = true;
            // The table goes in the medium storage space, the same space given to its index.
            return new TableDefinition(rmmask.TableName, columns, indexes, Meldanix.Data.DbSpace.Medium, typeof(rmmask), "dranerel");
        }
    }
}
