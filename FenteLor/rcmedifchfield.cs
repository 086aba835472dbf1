/*
 * Maps one row of the rcmedifchfield table to a serializable object. Ten private fields back ten
 * public properties, and each setter passes its value to setFieldIfDifferent along with its column
 * name. One static TableDefinition is built by initTableDef when the type is first used and is
 * shared by every instance and by the nested Columns class. Columns and ColumnNames expose the
 * same ten names, as typed column objects and as string constants. InitializeColumns hands the
 * mapper a ref to each backing field, and SetMaxnumKey fetches a key from KeyGenerator only while
 * rcmedifchfieldnum is zero, leaving an already-set key untouched.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor{
    
    [Serializable]
    
    public sealed class rcmedifchfield : Meldanix.Data.DataObject
    {
        
        /// <summary>
        /// Primary key of the row; zero means no key has been assigned yet, which is the only case
        /// in which SetMaxnumKey replaces it.
        /// </summary>
        private long _rcmedifchfieldnum;
        
        /// <summary>
        /// String fields start at Default.ONBASE_DEFAULT_STRING instead of null, so reading the
        /// property on a fresh object returns that default rather than null.
        /// </summary>
        private string _rcmedifchfieldname = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// The only non-key column that gets its own index (rcmedifchfield2) in initTableDef.
        /// </summary>
        private long _rcmediconfignum;
        
        private long _fchfieldlinetype;
        
        private long _fchfieldrow;
        
        private long _fchfieldcolumn;
        
        private long _fchfieldwidth;
        
        private string _statictext = Default.ONBASE_DEFAULT_STRING;
        
        private long _fchfielddatatype;
        
        private long _fchfieldalignment;
        
        /// <summary>
        /// Built once by the static initializer when the type is first touched; Columns needs this
        /// definition to exist before it creates its column objects.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Cache for TableName, filled on first read.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Hands the base class the shared static definition, so every instance describes the same
        /// table layout.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long rcmedifchfieldnum
        {
            get
            {
                return _rcmedifchfieldnum;
            }
            set
            {
                // The column name passed here must match the names in initTableDef, Columns and
                // ColumnNames; the same literal is repeated in all four places, so a rename has to
                // touch each one.
                setFieldIfDifferent(ref _rcmedifchfieldnum, value, "rcmedifchfieldnum");
            }
        }
        
        public string rcmedifchfieldname
        {
            get
            {
                return _rcmedifchfieldname;
            }
            set
            {
                setFieldIfDifferent(ref _rcmedifchfieldname, value, "rcmedifchfieldname");
            }
        }
        
        public long rcmediconfignum
        {
            get
            {
                return _rcmediconfignum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmediconfignum, value, "rcmediconfignum");
            }
        }
        
        public long fchfieldlinetype
        {
            get
            {
                return _fchfieldlinetype;
            }
            set
            {
                setFieldIfDifferent(ref _fchfieldlinetype, value, "fchfieldlinetype");
            }
        }
        
        public long fchfieldrow
        {
            get
            {
                return _fchfieldrow;
            }
            set
            {
                setFieldIfDifferent(ref _fchfieldrow, value, "fchfieldrow");
            }
        }
        
        public long fchfieldcolumn
        {
            get
            {
                return _fchfieldcolumn;
            }
            set
            {
                setFieldIfDifferent(ref _fchfieldcolumn, value, "fchfieldcolumn");
            }
        }
        
        public long fchfieldwidth
        {
            get
            {
                return _fchfieldwidth;
            }
            set
            {
                setFieldIfDifferent(ref _fchfieldwidth, value, "fchfieldwidth");
            }
        }
        
        public string statictext
        {
            get
            {
                return _statictext;
            }
            set
            {
                setFieldIfDifferent(ref _statictext, value, "statictext");
            }
        }
        
        public long fchfielddatatype
        {
            get
            {
                return _fchfielddatatype;
            }
            set
            {
                setFieldIfDifferent(ref _fchfielddatatype, value, "fchfielddatatype");
            }
        }
        
        public long fchfieldalignment
        {
            get
            {
                return _fchfieldalignment;
            }
            set
            {
                setFieldIfDifferent(ref _fchfieldalignment, value, "fchfieldalignment");
            }
        }
        
        public static string TableName
        {
            get
            {
                // Computed lazily from the class name, which is the same string as the table name
                // given to TableDefinition; if two threads read it first at the same moment, both
                // store the same value.
                if ((_tableName == null))
                {
                    _tableName = typeof(rcmedifchfield).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Each column object is created from a name and _tableDef, so every name passed to Create
        /// must exist in initTableDef.
        /// </summary>
        public static class Columns
        {
            
            public static readonly Meldanix.Data.IntegerColumn RCMEDIFCHFIELDNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmedifchfieldnum", _tableDef);
            
            public static readonly Meldanix.Data.CharColumn RCMEDIFCHFIELDNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmedifchfieldname", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn RCMEDICONFIGNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmediconfignum", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn FCHFIELDLINETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fchfieldlinetype", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn FCHFIELDROW = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fchfieldrow", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn FCHFIELDCOLUMN = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fchfieldcolumn", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn FCHFIELDWIDTH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fchfieldwidth", _tableDef);
            
            public static readonly Meldanix.Data.CharColumn STATICTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("statictext", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn FCHFIELDDATATYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fchfielddatatype", _tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn FCHFIELDALIGNMENT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fchfieldalignment", _tableDef);
            
            /// <summary>
            /// All lists the ten columns in the same order as the columns array in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                        RCMEDIFCHFIELDNUM,
                        RCMEDIFCHFIELDNAME,
                        RCMEDICONFIGNUM,
                        FCHFIELDLINETYPE,
                        FCHFIELDROW,
                        FCHFIELDCOLUMN,
                        FCHFIELDWIDTH,
                        STATICTEXT,
                        FCHFIELDDATATYPE,
                        FCHFIELDALIGNMENT});
        }
        
        /// <summary>
        /// String constants for code that needs the column names without the column objects; they
        /// repeat the literals used elsewhere in this class.
        /// </summary>
        public static class ColumnNames
        {
            
            public const string RCMEDIFCHFIELDNUM = "rcmedifchfieldnum";
            
            public const string RCMEDIFCHFIELDNAME = "rcmedifchfieldname";
            
            public const string RCMEDICONFIGNUM = "rcmediconfignum";
            
            public const string FCHFIELDLINETYPE = "fchfieldlinetype";
            
            public const string FCHFIELDROW = "fchfieldrow";
            
            public const string FCHFIELDCOLUMN = "fchfieldcolumn";
            
            public const string FCHFIELDWIDTH = "fchfieldwidth";
            
            public const string STATICTEXT = "statictext";
            
            public const string FCHFIELDDATATYPE = "fchfielddatatype";
            
            public const string FCHFIELDALIGNMENT = "fchfieldalignment";
        }
        
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The mapper receives each backing field by ref, so a write through that ref lands in
            // the private field without going through the property setter or setFieldIfDifferent.
            builder.SetMapAction(((Action<Meldanix.Data.IDataObjectMapper>)((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                // Each call pairs a field with the column of the same name; adding a column needs
                // a field, a property, a Columns entry, a ColumnNames constant, a ColumnDefinition
                // and a line here.
                objectMapper.MapColumn(ref _rcmedifchfieldnum, Columns.RCMEDIFCHFIELDNUM);
                objectMapper.MapColumn(ref _rcmedifchfieldname, Columns.RCMEDIFCHFIELDNAME);
                objectMapper.MapColumn(ref _rcmediconfignum, Columns.RCMEDICONFIGNUM);
                objectMapper.MapColumn(ref _fchfieldlinetype, Columns.FCHFIELDLINETYPE);
                objectMapper.MapColumn(ref _fchfieldrow, Columns.FCHFIELDROW);
                objectMapper.MapColumn(ref _fchfieldcolumn, Columns.FCHFIELDCOLUMN);
                objectMapper.MapColumn(ref _fchfieldwidth, Columns.FCHFIELDWIDTH);
                objectMapper.MapColumn(ref _statictext, Columns.STATICTEXT);
                objectMapper.MapColumn(ref _fchfielddatatype, Columns.FCHFIELDDATATYPE);
                objectMapper.MapColumn(ref _fchfieldalignment, Columns.FCHFIELDALIGNMENT);
            })));
        }
        
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: a new object with rcmedifchfieldnum 0 gets the number that
            // KeyGenerator.GenerateLegacyKey returns for this data source; an object already
            // holding 57 keeps 57, and no key is requested.
            if ((this.rcmedifchfieldnum == 0))
            {
                // Assigns through the property, so the generated key goes through
                // setFieldIfDifferent like any other change.
                this.rcmedifchfieldnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementElectronicDataInterchangeFchFieldNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Reports false to the base class; the key for this table is filled in by
                // SetMaxnumKey above.
                return false;
            }
        }
        
        /// <summary>
        /// Builds the table layout once during static initialization. It has ten columns, a unique
        /// index on the key, and a non-unique index on rcmediconfignum. The tables are built in the
        /// "dranerel" owner.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Array positions matter: the index definitions below pick columns by position,
            // columns[0] for the key index and columns[2] for rcmediconfignum.
            ColumnDefinition[] columns = new ColumnDefinition[10];
            columns[0] = new ColumnDefinition("rcmedifchfieldnum", Meldanix.Data.DataType.Integer);
            columns[0].Property = "_rcmedifchfieldnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the key column gets a nonzero MaxNumKey; every other column in this table sets
            // 0.
            columns[0].MaxNumKey = 1108;
            // Both Char columns in this table, this one and statictext, are declared with length
            // 255.
            columns[1] = new ColumnDefinition("rcmedifchfieldname", Meldanix.Data.DataType.Char, 255);
            columns[1].Property = "_rcmedifchfieldname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("rcmediconfignum", Meldanix.Data.DataType.Integer);
            columns[2].Property = "_rcmediconfignum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("fchfieldlinetype", Meldanix.Data.DataType.Integer);
            columns[3].Property = "_fchfieldlinetype";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("fchfieldrow", Meldanix.Data.DataType.Integer);
            columns[4].Property = "_fchfieldrow";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("fchfieldcolumn", Meldanix.Data.DataType.Integer);
            columns[5].Property = "_fchfieldcolumn";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("fchfieldwidth", Meldanix.Data.DataType.Integer);
            columns[6].Property = "_fchfieldwidth";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("statictext", Meldanix.Data.DataType.Char, 255);
            columns[7].Property = "_statictext";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("fchfielddatatype", Meldanix.Data.DataType.Integer);
            columns[8].Property = "_fchfielddatatype";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition("fchfieldalignment", Meldanix.Data.DataType.Integer);
            columns[9].Property = "_fchfieldalignment";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            // Two indexes: the first on the primary key alone, the second on rcmediconfignum
            // alone.
            IndexDefinition[] indexes = new IndexDefinition[2];
            indexes[0] = new IndexDefinition("rcmedifchfield1", new ColumnDefinition[] {
                        columns[0]}, Meldanix.Data.DbSpace.Table);
            indexes[0].IsUnique = true;
            // IsUnique is left unset here, unlike on the first index.
            indexes[1] = new IndexDefinition("rcmedifchfield2", new ColumnDefinition[] {
                        columns[2]}, Meldanix.Data.DbSpace.Table);
            // The table name string must match what TableName returns, which is the class name,
            // and the type argument ties the definition back to this class.
            return new TableDefinition("rcmedifchfield", columns, indexes, Meldanix.Data.DbSpace.Table, typeof(rcmedifchfield), "dranerel");
        }
    }
}
