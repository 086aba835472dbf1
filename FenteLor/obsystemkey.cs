using Meldanix.Data;
using System;
using FenteLor;

namespace FenteLor
{
    /// <summary>
    /// Maps the obsystemkey table. It has no primary key, no index and no generated key, so rows
    /// are read without any key lookup. String columns start at the shared default string, and the
    /// two type columns start at zero.
    /// </summary>
    [Serializable]
    public sealed class obsystemkey : DataObject
    {
        #region - Members -
        /// <summary>
        /// The two key-part columns are 50 characters wide each.
        /// </summary>
        private string _obkeypart = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets obkeypart.
        /// </summary>
        public string obkeypart
        {
            get { return _obkeypart; }
            set { this.setFieldIfDifferent(ref _obkeypart, value, "obkeypart"); }
        }

        private string _obkeypart2 = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets obkeypart2.
        /// </summary>
        public string obkeypart2
        {
            get { return _obkeypart2; }
            set { this.setFieldIfDifferent(ref _obkeypart2, value, "obkeypart2"); }
        }

        /// <summary>
        /// The check string, initialization vector data and KEK salt columns are all 255 characters
        /// wide. Values are stored as text exactly as given.
        /// </summary>
        private string _keycheckstring = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets keycheckstring.
        /// </summary>
        public string keycheckstring
        {
            get { return _keycheckstring; }
            set { this.setFieldIfDifferent(ref _keycheckstring, value, "keycheckstring"); }
        }

        private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets initvectordata.
        /// </summary>
        public string initvectordata
        {
            get { return _initvectordata; }
            set { this.setFieldIfDifferent(ref _initvectordata, value, "initvectordata"); }
        }

        /// <summary>
        /// An integer column, and zero until set. This class attaches no meaning to particular
        /// values.
        /// </summary>
        private long _cryptotype;

        /// <summary>
        /// Gets or sets cryptotype.
        /// </summary>
        public long cryptotype
        {
            get { return _cryptotype; }
            set { this.setFieldIfDifferent(ref _cryptotype, value, "cryptotype"); }
        }

        private string _keksalt = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets or sets keksalt.
        /// </summary>
        public string keksalt
        {
            get { return _keksalt; }
            set { this.setFieldIfDifferent(ref _keksalt, value, "keksalt"); }
        }

        /// <summary>
        /// Like cryptotype, this is a bare integer that starts at zero.
        /// </summary>
        private long _kekhashtype;

        /// <summary>
        /// Gets or sets kekhashtype.
        /// </summary>
        public long kekhashtype
        {
            get { return _kekhashtype; }
            set { this.setFieldIfDifferent(ref _kekhashtype, value, "kekhashtype"); }
        }

        private static string _tableName;

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <value>The name of the table.</value>
        public static string TableName
        {
            get
            {
                // Lazily set from the type name, so it always matches "obsystemkey", the name in
                // the table definition.
                if (_tableName is null)
                    _tableName = typeof(obsystemkey).Name;

                return _tableName;
            }
        }

        #endregion

        #region - Constructors -
        /// <summary>
        /// Initializes a new instance of the <see cref="obsystemkey"/> class.
        /// </summary>
        public obsystemkey() : base() { }
    

        #endregion
        #region - TableDefinition -
        /// <summary>
        /// One shared definition per type. It is created during type initialization, before the
        /// Columns class reads it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// This method returns the TableDefinition.
        /// </summary> 
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }


        /// <summary>
        /// Setup the table column mappings.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // All seven columns are mapped. A column defined in initTableDef but missing here
            // would never reach the object.
            builder.SetMapAction(objectMapper =>
                {
                    objectMapper.MapColumn(ref _obkeypart, Columns.OBKEYPART);
                    objectMapper.MapColumn(ref _obkeypart2, Columns.OBKEYPART2);
                    objectMapper.MapColumn(ref _keycheckstring, Columns.KEYCHECKSTRING);
                    objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
                    objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
                    objectMapper.MapColumn(ref _keksalt, Columns.KEKSALT);
                    objectMapper.MapColumn(ref _kekhashtype, Columns.KEKHASHTYPE);
                });
        }

        /// <summary>
        /// This table does not generate keys.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { }

        /// <summary>
        /// Gets a value indicating whether non standard key generation is used.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // False, and no key generation happens at all for this table.
            get { return false; }
        }

        /// <summary>
        /// Contains the column definitions for the database columns
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column definition for obkeypart
            /// </summary>
            public static readonly CharColumn OBKEYPART = DatabaseColumn.Create<CharColumn>("obkeypart", _tableDef);

            /// <summary>
            /// Column definition for obkeypart2
            /// </summary>
            public static readonly CharColumn OBKEYPART2 = DatabaseColumn.Create<CharColumn>("obkeypart2", _tableDef);

            /// <summary>
            /// Column definition for keycheckstring
            /// </summary>
            public static readonly CharColumn KEYCHECKSTRING = DatabaseColumn.Create<CharColumn>("keycheckstring", _tableDef);

            /// <summary>
            /// Column definition for initvectordata
            /// </summary>
            public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);

            /// <summary>
            /// Column definition for cryptotype
            /// </summary>
            public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);

            /// <summary>
            /// Column definition for keksalt
            /// </summary>
            public static readonly CharColumn KEKSALT = DatabaseColumn.Create<CharColumn>("keksalt", _tableDef);

            /// <summary>
            /// Column definition for kekhashtype
            /// </summary>
            public static readonly IntegerColumn KEKHASHTYPE = DatabaseColumn.Create<IntegerColumn>("kekhashtype", _tableDef);

            /// <summary>
            /// Definition of all columns
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] 
            {
                OBKEYPART,OBKEYPART2,KEYCHECKSTRING,INITVECTORDATA,CRYPTOTYPE,KEKSALT,KEKHASHTYPE
            });
        }

        /// <summary>
        /// String name for columns
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Column definition for obkeypart
            /// </summary>
            public const string OBKEYPART = "obkeypart";
            
            /// <summary>
            /// Column definition for obkeypart2
            /// </summary>
            public const string OBKEYPART2 = "obkeypart2";
            
            /// <summary>
            /// Column definition for keycheckstring
            /// </summary>
            public const string KEYCHECKSTRING = "keycheckstring";
            
            /// <summary>
            /// Column definition for initvectordata
            /// </summary>
            public const string INITVECTORDATA = "initvectordata";
            
            /// <summary>
            /// Column definition for cryptotype
            /// </summary>
            public const string CRYPTOTYPE = "cryptotype";
            
            /// <summary>
            /// Column definition for keksalt
            /// </summary>
            public const string KEKSALT = "keksalt";
            
            /// <summary>
            /// Column definition for kekhashtype
            /// </summary>
            public const string KEKHASHTYPE = "kekhashtype";
            
        }

        /// <summary>
        /// Every column has IsPrimary set to false and MaxNumKey set to zero, so the table has no
        /// primary key.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition OBKEYPART = new ColumnDefinition("obkeypart", DataType.Character, 50) { Property = "_obkeypart", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition OBKEYPART2 = new ColumnDefinition("obkeypart2", DataType.Character, 50) { Property = "_obkeypart2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition KEYCHECKSTRING = new ColumnDefinition("keycheckstring", DataType.Character, 255) { Property = "_keycheckstring", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition INITVECTORDATA = new ColumnDefinition("initvectordata", DataType.Character, 255) { Property = "_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition CRYPTOTYPE = new ColumnDefinition("cryptotype", DataType.Integer) { Property = "_cryptotype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition KEKSALT = new ColumnDefinition("keksalt", DataType.Character, 255) { Property = "_keksalt", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            ColumnDefinition KEKHASHTYPE = new ColumnDefinition("kekhashtype", DataType.Integer) { Property = "_kekhashtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
            // An empty index list. Nothing at the index level enforces uniqueness or speeds up
            // lookups on this table.
            IndexDefinition[] indexDefs = new IndexDefinition[0]{  };

            // Placed in the cache space under schema owner "dranerel", with the same seven columns
            // listed in Columns.All.
            return new TableDefinition("obsystemkey", new ColumnDefinition[]{ OBKEYPART, OBKEYPART2, KEYCHECKSTRING, INITVECTORDATA, CRYPTOTYPE, KEKSALT, KEKHASHTYPE }, indexDefs, DbSpace.Cache, typeof(obsystemkey), "dranerel");
        }
        #endregion

    }
}
