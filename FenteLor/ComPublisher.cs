/*
 * Defines five serializable record classes, each mapping one table in the configuration database
 * space through the Meldanix.Data DataObject base class. Each class builds its table definition
 * once, in a static initializer. The definition is made from an ordered column array and an index
 * array that picks columns by their position in that array. The nested Columns class then creates
 * typed column handles from that same definition for queries. Property setters pass the matching
 * ColumnNames constant to setFieldIfDifferent, and InitializeColumns binds each field by reference
 * to its column. Only mppublisher and mppublishserver generate keys, and only while their key
 * field is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    #region class definitions
    #region mpproviderlibrary
    /// <summary>
    /// Holds one row of mpproviderlibrary: a provider number, an item type number, a library name
    /// of up to 128 characters and a flags value. The table has no primary column and no generated
    /// key, so the caller sets every value itself.
    /// </summary>
    [Serializable]
    public sealed class mpproviderlibrary : Meldanix.Data.DataObject
    {
        #region Members/Properties
        /// <summary>
        /// Cache for TableName; it stays null until that property is first read.
        /// </summary>
        static string _tableName;
        /// <summary>
        /// Built once, when the class is first initialized. GetTableDefinition and the nested
        /// Columns handles all read this single instance. Because Columns reads this static field,
        /// the runtime initializes the outer class before any handle is created.
        /// </summary>
        [NonSerialized]
        static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Hands the base class the shared static definition, so every instance returns the same
        /// object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }
        long _mpprovidernum;
        /// <summary>
        /// The setter sends the new value and the column name to the base class's
        /// setFieldIfDifferent instead of writing the field. Changes made through the property pass
        /// through the base class, while the column mapper in InitializeColumns writes the field
        /// directly.
        /// </summary>
        public long mpprovidernum { get { return _mpprovidernum; } set { setFieldIfDifferent(ref _mpprovidernum, value, ColumnNames.MPPROVIDERNUM); } }
        long _itemtypenum;
        public long itemtypenum { get { return _itemtypenum; } set { setFieldIfDifferent(ref _itemtypenum, value, ColumnNames.ITEMTYPENUM); } }
        /// <summary>
        /// Starts at the shared default string constant instead of null, so an object that never
        /// loads a row holds that default.
        /// </summary>
        string _mplibraryname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string mplibraryname { get { return _mplibraryname; } set { setFieldIfDifferent(ref _mplibraryname, value, ColumnNames.MPLIBRARYNAME); } }
        long _flags;
        public long flags { get { return _flags; } set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); } }
        #endregion
        #region Constructors
        /// <summary>
        /// Leaves every field at its initializer: the numbers at zero and the name at the default
        /// string.
        /// </summary>
        public mpproviderlibrary()
        {
        }
        #endregion
        /// <summary>
        /// Derived lazily from the type name, which gives "mpproviderlibrary". Concurrent first
        /// reads each store the same string. It matches the literal name in initTableDef only while
        /// the class and table names stay equal.
        /// </summary>
        public static string TableName { get { if (_tableName == null) { _tableName = typeof(mpproviderlibrary).Name; } return _tableName; } }

        /// <summary>
        /// Registers a map action with the builder. The lambda captures this instance and passes
        /// each field by reference, so the mapper reads and writes the fields directly and skips
        /// the property setters. Each field must be paired with the handle of its own column. A new
        /// column needs an entry here as well as in initTableDef, Columns and ColumnNames.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _mpprovidernum, Columns.MPPROVIDERNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _mplibraryname, Columns.MPLIBRARYNAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        #region setMaxnumKey
        /// <summary>
        /// Empty because this table has no primary column or MaxNumKey. Nothing is generated, and
        /// mpprovidernum keeps whatever the caller set, zero included.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// Returns false, so this class reports standard key generation to the base class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #endregion
        #region initTableDef
        /// <summary>
        /// Builds the schema in a fixed order: the column array first, then indexes that refer to
        /// columns by array position, then the table definition in the Config space. The Property
        /// strings name the backing fields as text, so the compiler does not check them when a
        /// field is renamed.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            #region ColumnDefinition[]
            Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[] { 
			new Meldanix.Data.ColumnDefinition("mpprovidernum",   Meldanix.Data.DataType.INTEGER  ) { Property = "_mpprovidernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0  },

			new Meldanix.Data.ColumnDefinition("itemtypenum",   Meldanix.Data.DataType.INTEGER  ) { Property = "_itemtypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0  },

			new Meldanix.Data.ColumnDefinition("mplibraryname",   Meldanix.Data.DataType.CHAR , 128  ) { Property = "_mplibraryname", IsPrimary=false, IsIdentity=false, MaxNumKey=0  },

			new Meldanix.Data.ColumnDefinition("flags",   Meldanix.Data.DataType.INTEGER  ) { Property = "_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0  }
			};
            #endregion
            #region IndexDefinition[]
            // cols[1] is itemtypenum, so this single non-unique index covers that column.
            // Inserting a new column ahead of it in the array would silently move the index onto a
            // different column.
            Meldanix.Data.IndexDefinition[] inds = new Meldanix.Data.IndexDefinition[] { 
			new Meldanix.Data.IndexDefinition("mpproviderlibrary1", new Meldanix.Data.ColumnDefinition[] { cols[1] }, Meldanix.Data.DbSpace.Config ),
			};
            #endregion
            return new Meldanix.Data.TableDefinition("mpproviderlibrary", cols, inds, Meldanix.Data.DbSpace.Config, typeof(mpproviderlibrary), "dranerel");
        }
        #endregion
        #region Columns
        /// <summary>
        /// This nested class is used for the object's table column information. It is
        /// used when defining queries and conditions in relation to this object. Each
        /// static member is an <see cref="T:Meldanix.Data.DatabaseColumn"/> for a column in the
        /// table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each handle is created from _tableDef by column name, so the name must match one
            /// declared in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MPPROVIDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpprovidernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn MPLIBRARYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("mplibraryname", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Lists the four handles in the same order as the column array, for operations that
            /// need every column at once.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
			{
				 MPPROVIDERNUM,  ITEMTYPENUM,  MPLIBRARYNAME,  FLAGS});
        }
        /// <summary>
        /// Compile-time copies of the column names, used by the property setters. They repeat the
        /// literals in initTableDef and Columns and must change together with them.
        /// </summary>
        public static class ColumnNames
        {
            public const string MPPROVIDERNUM = "mpprovidernum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string MPLIBRARYNAME = "mplibraryname";
            public const string FLAGS = "flags";
        }
        #endregion
    }
    #endregion

    #region mppublisher
    /// <summary>
    /// Holds one row of mppublisher: a key number, a user number, transferallowance,
    /// maxuploadbitrate and maxstreams values, flags, and an alias of up to 30 characters.
    /// mppublishernum is the only primary column, and SetMaxnumKey fills it while it is still zero.
    /// </summary>
    [Serializable]
    public sealed class mppublisher : Meldanix.Data.DataObject
    {
        #region Members/Properties
        /// <summary>
        /// Lazy cache for TableName, null until that property is first read.
        /// </summary>
        static string _tableName;
        /// <summary>
        /// Built once per type and shared by GetTableDefinition and the nested Columns handles.
        /// </summary>
        [NonSerialized]
        static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }
        long _mppublishernum;
        /// <summary>
        /// Primary key. Zero means not yet assigned, which is the value SetMaxnumKey checks for.
        /// </summary>
        public long mppublishernum { get { return _mppublishernum; } set { setFieldIfDifferent(ref _mppublishernum, value, ColumnNames.MPPUBLISHERNUM); } }
        long _usernum;
        public long usernum { get { return _usernum; } set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); } }
        long _transferallowance;
        public long transferallowance { get { return _transferallowance; } set { setFieldIfDifferent(ref _transferallowance, value, ColumnNames.TRANSFERALLOWANCE); } }
        long _maxuploadbitrate;
        public long maxuploadbitrate { get { return _maxuploadbitrate; } set { setFieldIfDifferent(ref _maxuploadbitrate, value, ColumnNames.MAXUPLOADBITRATE); } }
        long _maxstreams;
        public long maxstreams { get { return _maxstreams; } set { setFieldIfDifferent(ref _maxstreams, value, ColumnNames.MAXSTREAMS); } }
        long _flags;
        public long flags { get { return _flags; } set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); } }
        /// <summary>
        /// The alias starts at the shared default string rather than null.
        /// </summary>
        string _mppublisheralias = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string mppublisheralias { get { return _mppublisheralias; } set { setFieldIfDifferent(ref _mppublisheralias, value, ColumnNames.MPPUBLISHERALIAS); } }
        #endregion
        #region Constructors
        public mppublisher()
        {
        }
        #endregion
        /// <summary>
        /// Yields "mppublisher" from the type name; it must stay equal to the literal table name in
        /// initTableDef.
        /// </summary>
        public static string TableName { get { if (_tableName == null) { _tableName = typeof(mppublisher).Name; } return _tableName; } }

        /// <summary>
        /// Binds all seven fields, key included, by reference. A loaded row therefore sets
        /// mppublishernum directly, without going through the setter.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _mppublishernum, Columns.MPPUBLISHERNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _transferallowance, Columns.TRANSFERALLOWANCE);
                objectMapper.MapColumn(ref _maxuploadbitrate, Columns.MAXUPLOADBITRATE);
                objectMapper.MapColumn(ref _maxstreams, Columns.MAXSTREAMS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _mppublisheralias, Columns.MPPUBLISHERALIAS);
            });
        }
        #region setMaxnumKey
        /// <summary>
        /// Generates a key only when mppublishernum is zero, so a key set by the caller or loaded
        /// from a row is kept. A new object holding 0 receives the value of
        /// KeyGenerator.GenerateLegacyKey for LegacyKeys.MediaPublisherNum on the given data
        /// source. An object already holding 42 is left unchanged. The assignment uses the property
        /// setter, so the new key reaches setFieldIfDifferent like any other change.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (mppublishernum == 0)
            {
                mppublishernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MediaPublisherNum);
            }
        }
        /// <summary>
        /// Returns false, so this class reports standard key generation to the base class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #endregion
        #region initTableDef
        /// <summary>
        /// Declares mppublishernum as the sole primary column and the only one with a nonzero
        /// MaxNumKey, 985; the other six columns are plain. Both indexes below refer to cols by
        /// position, so the order of this array must be kept.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            #region ColumnDefinition[]
            Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[] { 
			new Meldanix.Data.ColumnDefinition("mppublishernum",   Meldanix.Data.DataType.INTEGER  ) { Property = "_mppublishernum", IsPrimary=true, IsIdentity=false, MaxNumKey=985  },

			new Meldanix.Data.ColumnDefinition("usernum",   Meldanix.Data.DataType.INTEGER  ) { Property = "_usernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0  },

			new Meldanix.Data.ColumnDefinition("transferallowance",   Meldanix.Data.DataType.INTEGER  ) { Property = "_transferallowance", IsPrimary=false, IsIdentity=false, MaxNumKey=0  },

			new Meldanix.Data.ColumnDefinition("maxuploadbitrate",   Meldanix.Data.DataType.INTEGER  ) { Property = "_maxuploadbitrate", IsPrimary=false, IsIdentity=false, MaxNumKey=0  },

			new Meldanix.Data.ColumnDefinition("maxstreams",   Meldanix.Data.DataType.INTEGER  ) { Property = "_maxstreams", IsPrimary=false, IsIdentity=false, MaxNumKey=0  },

			new Meldanix.Data.ColumnDefinition("flags",   Meldanix.Data.DataType.INTEGER  ) { Property = "_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0  },

			new Meldanix.Data.ColumnDefinition("mppublisheralias",   Meldanix.Data.DataType.CHAR , 30  ) { Property = "_mppublisheralias", IsPrimary=false, IsIdentity=false, MaxNumKey=0  }
			};
            #endregion
            #region IndexDefinition[]
            // mppublisher1 makes the key unique. mppublisher2 is a non-unique index on usernum
            // (cols[1]), so several publishers may share one user number.
            Meldanix.Data.IndexDefinition[] inds = new Meldanix.Data.IndexDefinition[] { 
			new Meldanix.Data.IndexDefinition("mppublisher1", new Meldanix.Data.ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.Config ) { IsUnique=true },
			new Meldanix.Data.IndexDefinition("mppublisher2", new Meldanix.Data.ColumnDefinition[] { cols[1] }, Meldanix.Data.DbSpace.Config )
			};
            #endregion
            return new Meldanix.Data.TableDefinition("mppublisher", cols, inds, Meldanix.Data.DbSpace.Config, typeof(mppublisher), "dranerel");
        }
        #endregion
        #region Columns
        /// <summary>
        /// This nested class is used for the object's table column information. It is
        /// used when defining queries and conditions in relation to this object. Each
        /// static member is an <see cref="T:Meldanix.Data.DatabaseColumn"/> for a column in the
        /// table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each handle is tied by name to a column of _tableDef, so it must match the names
            /// declared in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MPPUBLISHERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mppublishernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TRANSFERALLOWANCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("transferallowance", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn MAXUPLOADBITRATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maxuploadbitrate", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn MAXSTREAMS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maxstreams", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.CharColumn MPPUBLISHERALIAS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("mppublisheralias", _tableDef);
            /// <summary>
            /// Holds the seven handles in column-array order.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
			{
				 MPPUBLISHERNUM,  USERNUM,  TRANSFERALLOWANCE,  MAXUPLOADBITRATE,  MAXSTREAMS,  FLAGS,  MPPUBLISHERALIAS});
        }
        /// <summary>
        /// Constants used by the setters; they must match the column literals above.
        /// </summary>
        public static class ColumnNames
        {
            public const string MPPUBLISHERNUM = "mppublishernum";
            public const string USERNUM = "usernum";
            public const string TRANSFERALLOWANCE = "transferallowance";
            public const string MAXUPLOADBITRATE = "maxuploadbitrate";
            public const string MAXSTREAMS = "maxstreams";
            public const string FLAGS = "flags";
            public const string MPPUBLISHERALIAS = "mppublisheralias";
        }
        #endregion
    }
    #endregion

    #region mppublisherxcred
    /// <summary>
    /// Holds one row pairing a credential number with a publisher number. Neither column is primary
    /// and no key is generated, so both values are stored exactly as the caller sets them.
    /// </summary>
    [Serializable]
    public sealed class mppublisherxcred : Meldanix.Data.DataObject
    {
        #region Members/Properties
        /// <summary>
        /// Lazy cache for TableName.
        /// </summary>
        static string _tableName;
        /// <summary>
        /// Single shared definition, read by GetTableDefinition and by the Columns handles.
        /// </summary>
        [NonSerialized]
        static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }
        long _mpcredentialnum;
        public long mpcredentialnum { get { return _mpcredentialnum; } set { setFieldIfDifferent(ref _mpcredentialnum, value, ColumnNames.MPCREDENTIALNUM); } }
        long _mppublishernum;
        public long mppublishernum { get { return _mppublishernum; } set { setFieldIfDifferent(ref _mppublishernum, value, ColumnNames.MPPUBLISHERNUM); } }
        #endregion
        #region Constructors
        public mppublisherxcred()
        {
        }
        #endregion
        /// <summary>
        /// Yields "mppublisherxcred", which must match the literal name in initTableDef.
        /// </summary>
        public static string TableName { get { if (_tableName == null) { _tableName = typeof(mppublisherxcred).Name; } return _tableName; } }

        /// <summary>
        /// Binds both fields by reference, so loaded values bypass the setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _mpcredentialnum, Columns.MPCREDENTIALNUM);
                objectMapper.MapColumn(ref _mppublishernum, Columns.MPPUBLISHERNUM);
            });
        }
        #region setMaxnumKey
        /// <summary>
        /// Empty because neither column is primary. A zero in either field is stored as it is.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #endregion
        #region initTableDef
        /// <summary>
        /// Two plain integer columns and one index; the index refers to the column by position.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            #region ColumnDefinition[]
            Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[] { 
			new Meldanix.Data.ColumnDefinition("mpcredentialnum",   Meldanix.Data.DataType.INTEGER  ) { Property = "_mpcredentialnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0  },

			new Meldanix.Data.ColumnDefinition("mppublishernum",   Meldanix.Data.DataType.INTEGER  ) { Property = "_mppublishernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0  }
			};
            #endregion
            #region IndexDefinition[]
            // The only index covers mpcredentialnum (cols[0]) and is not unique. Nothing in this
            // definition stops one credential from appearing with several publishers, or the same
            // pair from appearing twice.
            Meldanix.Data.IndexDefinition[] inds = new Meldanix.Data.IndexDefinition[] { 
			new Meldanix.Data.IndexDefinition("mppublisherxcred1", new Meldanix.Data.ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.Config )
			};
            #endregion
            return new Meldanix.Data.TableDefinition("mppublisherxcred", cols, inds, Meldanix.Data.DbSpace.Config, typeof(mppublisherxcred), "dranerel");
        }
        #endregion
        #region Columns
        /// <summary>
        /// This nested class is used for the object's table column information. It is
        /// used when defining queries and conditions in relation to this object. Each
        /// static member is an <see cref="T:Meldanix.Data.DatabaseColumn"/> for a column in the
        /// table.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn MPCREDENTIALNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpcredentialnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn MPPUBLISHERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mppublishernum", _tableDef);
            /// <summary>
            /// new[] infers IntegerColumn[] here because both handles are IntegerColumn. Adding a
            /// CharColumn would leave no common element type, so the element type would have to be
            /// written out, as other classes do.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new[]
			{
				 MPCREDENTIALNUM,  MPPUBLISHERNUM});
        }
        /// <summary>
        /// Must match the column literals in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string MPCREDENTIALNUM = "mpcredentialnum";
            public const string MPPUBLISHERNUM = "mppublishernum";
        }
        #endregion
    }
    #endregion

    #region mppublisherxresourcegrp
    /// <summary>
    /// Holds one row associating a publisher number and a resource group number with a streamtype
    /// value. The table has no primary column and no generated key.
    /// </summary>
    [Serializable]
    public sealed class mppublisherxresourcegrp : Meldanix.Data.DataObject
    {
        #region Members/Properties
        /// <summary>
        /// Lazy cache for TableName.
        /// </summary>
        static string _tableName;
        /// <summary>
        /// Single shared definition, read by GetTableDefinition and by the Columns handles.
        /// </summary>
        [NonSerialized]
        static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }
        long _mppublishernum;
        public long mppublishernum { get { return _mppublishernum; } set { setFieldIfDifferent(ref _mppublishernum, value, ColumnNames.MPPUBLISHERNUM); } }
        long _mpresourcegrpnum;
        public long mpresourcegrpnum { get { return _mpresourcegrpnum; } set { setFieldIfDifferent(ref _mpresourcegrpnum, value, ColumnNames.MPRESOURCEGRPNUM); } }
        long _streamtype;
        public long streamtype { get { return _streamtype; } set { setFieldIfDifferent(ref _streamtype, value, ColumnNames.STREAMTYPE); } }
        #endregion
        #region Constructors
        public mppublisherxresourcegrp()
        {
        }
        #endregion
        /// <summary>
        /// Yields "mppublisherxresourcegrp", which must match the literal name in initTableDef.
        /// </summary>
        public static string TableName { get { if (_tableName == null) { _tableName = typeof(mppublisherxresourcegrp).Name; } return _tableName; } }

        /// <summary>
        /// Binds the three fields by reference; loaded values bypass the setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _mppublishernum, Columns.MPPUBLISHERNUM);
                objectMapper.MapColumn(ref _mpresourcegrpnum, Columns.MPRESOURCEGRPNUM);
                objectMapper.MapColumn(ref _streamtype, Columns.STREAMTYPE);
            });
        }
        #region setMaxnumKey
        /// <summary>
        /// Empty because no column is primary, so every value comes from the caller.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #endregion
        #region initTableDef
        /// <summary>
        /// Three plain integer columns and one composite index, which refers to the columns by
        /// position.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            #region ColumnDefinition[]
            Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[] { 
			new Meldanix.Data.ColumnDefinition("mppublishernum",   Meldanix.Data.DataType.INTEGER  ) { Property = "_mppublishernum", IsPrimary=false, IsIdentity=false, MaxNumKey=0  },

			new Meldanix.Data.ColumnDefinition("mpresourcegrpnum",   Meldanix.Data.DataType.INTEGER  ) { Property = "_mpresourcegrpnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0  },

			new Meldanix.Data.ColumnDefinition("streamtype",   Meldanix.Data.DataType.INTEGER  ) { Property = "_streamtype", IsPrimary=false, IsIdentity=false, MaxNumKey=0  }
			};
            #endregion
            #region IndexDefinition[]
            // Composite index ordered publisher first, then resource group (cols[0], cols[1]). It
            // is not unique, so the same pair may appear in several rows, for example with
            // different streamtype values.
            Meldanix.Data.IndexDefinition[] inds = new Meldanix.Data.IndexDefinition[] { 
			new Meldanix.Data.IndexDefinition("mppublisherxresourcegrp1", new Meldanix.Data.ColumnDefinition[] { cols[0],cols[1] }, Meldanix.Data.DbSpace.Config )
			};
            #endregion
            return new Meldanix.Data.TableDefinition("mppublisherxresourcegrp", cols, inds, Meldanix.Data.DbSpace.Config, typeof(mppublisherxresourcegrp), "dranerel");
        }
        #endregion
        #region Columns
        /// <summary>
        /// This nested class is used for the object's table column information. It is
        /// used when defining queries and conditions in relation to this object. Each
        /// static member is an <see cref="T:Meldanix.Data.DatabaseColumn"/> for a column in the
        /// table.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn MPPUBLISHERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mppublishernum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn MPRESOURCEGRPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpresourcegrpnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn STREAMTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("streamtype", _tableDef);
            /// <summary>
            /// new[] infers IntegerColumn[] because all three handles are IntegerColumn, in the
            /// same order as the column array.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new[]
			{
				 MPPUBLISHERNUM,  MPRESOURCEGRPNUM,  STREAMTYPE});
        }
        /// <summary>
        /// Must match the column literals in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string MPPUBLISHERNUM = "mppublishernum";
            public const string MPRESOURCEGRPNUM = "mpresourcegrpnum";
            public const string STREAMTYPE = "streamtype";
        }
        #endregion
    }
    #endregion

    #region mppublishserver
    /// <summary>
    /// Holds one row describing a publish server: a key number, a server name, a display name and
    /// an address of up to 50 characters each, a storage location of up to 250 characters, and
    /// flags. mppublishsrvrnum is the primary column, and SetMaxnumKey generates it while it is
    /// zero.
    /// </summary>
    [Serializable]
    public sealed class mppublishserver : Meldanix.Data.DataObject
    {
        #region Members/Properties
        /// <summary>
        /// Lazy cache for TableName.
        /// </summary>
        static string _tableName;
        /// <summary>
        /// Single shared definition, read by GetTableDefinition and by the Columns handles.
        /// </summary>
        [NonSerialized]
        static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }
        long _mppublishsrvrnum;
        /// <summary>
        /// Primary key. Zero means not yet assigned, which SetMaxnumKey checks for.
        /// </summary>
        public long mppublishsrvrnum { get { return _mppublishsrvrnum; } set { setFieldIfDifferent(ref _mppublishsrvrnum, value, ColumnNames.MPPUBLISHSRVRNUM); } }
        /// <summary>
        /// All four string fields start at the shared default string rather than null.
        /// </summary>
        string _mppublishservername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string mppublishservername { get { return _mppublishservername; } set { setFieldIfDifferent(ref _mppublishservername, value, ColumnNames.MPPUBLISHSERVERNAME); } }
        string _mpdisplayname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string mpdisplayname { get { return _mpdisplayname; } set { setFieldIfDifferent(ref _mpdisplayname, value, ColumnNames.MPDISPLAYNAME); } }
        string _mpaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string mpaddress { get { return _mpaddress; } set { setFieldIfDifferent(ref _mpaddress, value, ColumnNames.MPADDRESS); } }
        string _mpstoragelocation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string mpstoragelocation { get { return _mpstoragelocation; } set { setFieldIfDifferent(ref _mpstoragelocation, value, ColumnNames.MPSTORAGELOCATION); } }
        long _flags;
        public long flags { get { return _flags; } set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); } }
        #endregion
        #region Constructors
        public mppublishserver()
        {
        }
        #endregion
        /// <summary>
        /// Yields "mppublishserver", which must match the literal name in initTableDef.
        /// </summary>
        public static string TableName { get { if (_tableName == null) { _tableName = typeof(mppublishserver).Name; } return _tableName; } }

        /// <summary>
        /// Binds all six fields by reference, key included, so a loaded row sets them without the
        /// setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _mppublishsrvrnum, Columns.MPPUBLISHSRVRNUM);
                objectMapper.MapColumn(ref _mppublishservername, Columns.MPPUBLISHSERVERNAME);
                objectMapper.MapColumn(ref _mpdisplayname, Columns.MPDISPLAYNAME);
                objectMapper.MapColumn(ref _mpaddress, Columns.MPADDRESS);
                objectMapper.MapColumn(ref _mpstoragelocation, Columns.MPSTORAGELOCATION);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        #region setMaxnumKey
        /// <summary>
        /// Same rule as in mppublisher, but with its own key source. A new object with
        /// mppublishsrvrnum 0 gets the value of KeyGenerator.GenerateLegacyKey for
        /// LegacyKeys.MediaPublisherServerNum on the given data source. A nonzero key is kept. The
        /// assignment goes through the property setter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (mppublishsrvrnum == 0)
            {
                mppublishsrvrnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MediaPublisherServerNum);
            }
        }
        /// <summary>
        /// Returns false, so this class reports standard key generation to the base class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
        #endregion
        #region initTableDef
        /// <summary>
        /// Declares mppublishsrvrnum as the sole primary column and the only one with a nonzero
        /// MaxNumKey, 988. The four text columns carry their declared lengths of 50, 50, 50 and
        /// 250.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            #region ColumnDefinition[]
            Meldanix.Data.ColumnDefinition[] cols = new Meldanix.Data.ColumnDefinition[] { 
			new Meldanix.Data.ColumnDefinition("mppublishsrvrnum",   Meldanix.Data.DataType.INTEGER  ) { Property = "_mppublishsrvrnum", IsPrimary=true, IsIdentity=false, MaxNumKey=988  },

			new Meldanix.Data.ColumnDefinition("mppublishservername",   Meldanix.Data.DataType.CHAR , 50  ) { Property = "_mppublishservername", IsPrimary=false, IsIdentity=false, MaxNumKey=0  },

			new Meldanix.Data.ColumnDefinition("mpdisplayname",   Meldanix.Data.DataType.CHAR , 50  ) { Property = "_mpdisplayname", IsPrimary=false, IsIdentity=false, MaxNumKey=0  },

			new Meldanix.Data.ColumnDefinition("mpaddress",   Meldanix.Data.DataType.CHAR , 50  ) { Property = "_mpaddress", IsPrimary=false, IsIdentity=false, MaxNumKey=0  },

			new Meldanix.Data.ColumnDefinition("mpstoragelocation",   Meldanix.Data.DataType.CHAR , 250  ) { Property = "_mpstoragelocation", IsPrimary=false, IsIdentity=false, MaxNumKey=0  },

			new Meldanix.Data.ColumnDefinition("flags",   Meldanix.Data.DataType.INTEGER  ) { Property = "_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0  }
			};
            #endregion
            #region IndexDefinition[]
            // The single index makes the key unique. No index is declared on the server name or
            // any other text column.
            Meldanix.Data.IndexDefinition[] inds = new Meldanix.Data.IndexDefinition[] { 
			new Meldanix.Data.IndexDefinition("mppublishserver1", new Meldanix.Data.ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.Config ) { IsUnique=true }
			};
            #endregion
            return new Meldanix.Data.TableDefinition("mppublishserver", cols, inds, Meldanix.Data.DbSpace.Config, typeof(mppublishserver), "dranerel");
        }
        #endregion
        #region Columns
        /// <summary>
        /// This nested class is used for the object's table column information. It is
        /// used when defining queries and conditions in relation to this object. Each
        /// static member is an <see cref="T:Meldanix.Data.DatabaseColumn"/> for a column in the
        /// table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each handle is tied by name to a column of _tableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn MPPUBLISHSRVRNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mppublishsrvrnum", _tableDef);
            public static readonly Meldanix.Data.CharColumn MPPUBLISHSERVERNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("mppublishservername", _tableDef);
            public static readonly Meldanix.Data.CharColumn MPDISPLAYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("mpdisplayname", _tableDef);
            public static readonly Meldanix.Data.CharColumn MPADDRESS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("mpaddress", _tableDef);
            public static readonly Meldanix.Data.CharColumn MPSTORAGELOCATION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("mpstoragelocation", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Holds the six handles in column-array order, for operations that need every column.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
			{
				 MPPUBLISHSRVRNUM,  MPPUBLISHSERVERNAME,  MPDISPLAYNAME,  MPADDRESS,  MPSTORAGELOCATION,  FLAGS});
        }
        /// <summary>
        /// Constants used by the setters; they must match the column literals above.
        /// </summary>
        public static class ColumnNames
        {
            public const string MPPUBLISHSRVRNUM = "mppublishsrvrnum";
            public const string MPPUBLISHSERVERNAME = "mppublishservername";
            public const string MPDISPLAYNAME = "mpdisplayname";
            public const string MPADDRESS = "mpaddress";
            public const string MPSTORAGELOCATION = "mpstoragelocation";
            public const string FLAGS = "flags";
        }
        #endregion
    }
    #endregion

    #endregion
}
