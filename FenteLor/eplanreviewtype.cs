/*
 * Maps one row of the eplanreviewtype table, keyed by epreviewtypenum, onto a serializable
 * DataObject. initTableDef builds the table schema once into the static _tableDef, and the typed
 * column objects in Columns are created against that same definition. InitializeColumns pairs each
 * private field with its column by reference. Property setters send every write through
 * setFieldIfDifferent together with the column name. SetMaxnumKey fills in a key from the legacy
 * key generator, but only while the key is still zero.
 */
using Meldanix.Data;

namespace FenteLor
{
    // ReSharper disable once InconsistentNaming
    [System.Serializable]
    public sealed class eplanreviewtype : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Columns is its own nested class, so reading _tableDef in these initializers forces
            /// the outer class's static initialization to run first. Each typed column is therefore
            /// bound to a fully built table definition. All lists the six columns in the same order
            /// as the schema.
            /// </summary>
            public static readonly IntegerColumn EPREVIEWTYPENUM = DatabaseColumn.Create<IntegerColumn>("epreviewtypenum", _tableDef);
            public static readonly CharColumn EPREVIEWTYPENAME = DatabaseColumn.Create<CharColumn>("epreviewtypename", _tableDef);
            public static readonly CharColumn EPREVIEWTYPECODE = DatabaseColumn.Create<CharColumn>("epreviewtypecode", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
            public static readonly CharColumn EPREVIEWTYPEDESC = DatabaseColumn.Create<CharColumn>("epreviewtypedesc", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(EPREVIEWTYPENUM, EPREVIEWTYPENAME, EPREVIEWTYPECODE, FLAGS, UFFORMNUM, EPREVIEWTYPEDESC);            
        }        

        public static class ColumnNames
        {
            /// <summary>
            /// These literals repeat the names used in Columns and initTableDef, so keep all three
            /// spellings identical when renaming a column.
            /// </summary>
            public const string EPREVIEWTYPENUM = "epreviewtypenum";
            public const string EPREVIEWTYPENAME = "epreviewtypename";
            public const string EPREVIEWTYPECODE = "epreviewtypecode";
            public const string FLAGS = "flags";
            public const string UFFORMNUM = "ufformnum";
            public const string EPREVIEWTYPEDESC = "epreviewtypedesc";
        }        

        private long _epreviewtypenum;
        /// <summary>
        /// Text fields start at the shared default string rather than null, so a new object that is
        /// never loaded still holds that value in each text column.
        /// </summary>
        private string _epreviewtypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _epreviewtypecode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private long _ufformnum;
        private string _epreviewtypedesc = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        /// <summary>
        /// Gets the TableDefinition for this DataObject.
        /// </summary>
        /// <returns>TableDefinition.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {            
            return _tableDef;
        }
        public eplanreviewtype()
        {
        }

        /// <summary>
        /// The field is static, so every instance shares one definition that initTableDef builds
        /// once when the type initializes. GetTableDefinition returns it.
        /// </summary>
        [System.NonSerialized]
        private static readonly TableDefinition _tableDef = initTableDef();

        public long epreviewtypenum
        {
            get { return _epreviewtypenum; }
            // Like every setter here, this goes through setFieldIfDifferent with the column name.
            // Setting the key back to 0 makes the next SetMaxnumKey call replace it.
            set { setFieldIfDifferent(ref _epreviewtypenum, value, "epreviewtypenum"); }
        }

        ///<summary>
        ///Type name 
        ///</summary>
        public string epreviewtypename
        {
            get { return _epreviewtypename; }
            set { setFieldIfDifferent(ref _epreviewtypename, value, "epreviewtypename"); }
        }

        ///<summary>
        ///Review type code 
        ///</summary>
        public string epreviewtypecode
        {
            get { return _epreviewtypecode; }
            set { setFieldIfDifferent(ref _epreviewtypecode, value, "epreviewtypecode"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        ///<summary>
        ///Form name 
        ///</summary>
        public long ufformnum
        {
            get { return _ufformnum; }
            set { setFieldIfDifferent(ref _ufformnum, value, "ufformnum"); }
        }

        ///<summary>
        ///Description 
        ///</summary>
        public string epreviewtypedesc
        {
            get { return _epreviewtypedesc; }
            set { setFieldIfDifferent(ref _epreviewtypedesc, value, "epreviewtypedesc"); }
        }
        public static string TableName
        {
            get
            {
                // The value is computed on first read and then cached. It is the class name, which
                // here equals the table name passed to TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(eplanreviewtype).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is passed by reference together with its typed column, which lets the
            // mapper write straight into the backing field without going through the setters. The
            // pairs follow the schema order in initTableDef.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _epreviewtypenum, Columns.EPREVIEWTYPENUM);
                objectMapper.MapColumn(ref _epreviewtypename, Columns.EPREVIEWTYPENAME);
                objectMapper.MapColumn(ref _epreviewtypecode, Columns.EPREVIEWTYPECODE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
                objectMapper.MapColumn(ref _epreviewtypedesc, Columns.EPREVIEWTYPEDESC);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. A new object with epreviewtypenum 0 gets a key from
            // KeyGenerator for LegacyKeys.EPreviewTypeNum, while one loaded with key 12 keeps 12,
            // so calling this twice does not draw a second key.
            if (epreviewtypenum == 0)
            {
                epreviewtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EPreviewTypeNum);
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            var epreviewtypenumDef = new Meldanix.Data.ColumnDefinition("epreviewtypenum", Meldanix.Data.DataType.Integer);
            epreviewtypenumDef.Property = "_epreviewtypenum";
            epreviewtypenumDef.IsPrimary = true;
            epreviewtypenumDef.IsIdentity = false;
            // Only the primary key column carries a nonzero MaxNumKey; every other column below
            // sets 0.
            epreviewtypenumDef.MaxNumKey = 633;

            // The Char lengths cap the text columns: 64 for the name, 16 for the code and 250 for
            // the description.
            var epreviewtypenameDef = new Meldanix.Data.ColumnDefinition("epreviewtypename", Meldanix.Data.DataType.Char, 64);
            epreviewtypenameDef.Property = "_epreviewtypename";
            epreviewtypenameDef.IsPrimary = false;
            epreviewtypenameDef.IsIdentity = false;
            epreviewtypenameDef.MaxNumKey = 0;

            var epreviewtypecodeDef = new Meldanix.Data.ColumnDefinition("epreviewtypecode", Meldanix.Data.DataType.Char, 16);
            epreviewtypecodeDef.Property = "_epreviewtypecode";
            epreviewtypecodeDef.IsPrimary = false;
            epreviewtypecodeDef.IsIdentity = false;
            epreviewtypecodeDef.MaxNumKey = 0;

            var flagsDef = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
            flagsDef.Property = "_flags";
            flagsDef.IsPrimary = false;
            flagsDef.IsIdentity = false;
            flagsDef.MaxNumKey = 0;

            var ufformnumDef = new Meldanix.Data.ColumnDefinition("ufformnum", Meldanix.Data.DataType.Integer);
            ufformnumDef.Property = "_ufformnum";
            ufformnumDef.IsPrimary = false;
            ufformnumDef.IsIdentity = false;
            ufformnumDef.MaxNumKey = 0;

            var epreviewtypedescDef = new Meldanix.Data.ColumnDefinition("epreviewtypedesc", Meldanix.Data.DataType.Char, 250);
            epreviewtypedescDef.Property = "_epreviewtypedesc";
            epreviewtypedescDef.IsPrimary = false;
            epreviewtypedescDef.IsIdentity = false;
            epreviewtypedescDef.MaxNumKey = 0;


            // This unique index covers the primary key alone and sits in the TABLEIDX space like
            // the table itself. The TableDefinition below lists the columns in the same order as
            // Columns.All.
            var index0 = new Meldanix.Data.IndexDefinition("eplanreviewtype1", new Meldanix.Data.ColumnDefinition[] { epreviewtypenumDef }, Meldanix.Data.DbSpace.TABLEIDX);
            index0.IsUnique = true;
            return new Meldanix.Data.TableDefinition("eplanreviewtype", new Meldanix.Data.ColumnDefinition[] { epreviewtypenumDef, epreviewtypenameDef, epreviewtypecodeDef, flagsDef, ufformnumDef, epreviewtypedescDef }, new Meldanix.Data.IndexDefinition[] { index0 }, Meldanix.Data.DbSpace.TABLEIDX, typeof(FenteLor.eplanreviewtype), "dranerel");
        }
    }
}
