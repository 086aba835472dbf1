/*
 * Defines four data-object classes, each holding one row of a database table in private fields and
 * describing that table's columns and indexes. Each class builds its TableDefinition once in a
 * static initializer through initTableDef and returns it from GetTableDefinition. The nested
 * Columns class builds typed column objects against that same definition. Property setters pass
 * each field by ref, with its column name, to setFieldIfDifferent, while InitializeColumns
 * registers a delegate that maps every field to its column. Only ufaction marks a primary key, and
 * it fills that key in SetMaxnumKey when the key is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// CREATE TABLE tscprofileitem (
	/// profilenum NUMERIC(16) CONSTRAINT NN_tscprofileitem_profilenum NOT NULL,
	/// objecttype NUMERIC(16) CONSTRAINT NN_tscprofileitem_objecttype NOT NULL,
	/// objectnum NUMERIC(16) CONSTRAINT NN_tscprofileitem_objectnum NOT NULL,
	/// flags NUMERIC(16) CONSTRAINT NN_tscprofileitem_flags NOT NULL
	/// ) /* (Meldanix.Data.DataObjectDescription) */;
    /// </summary>
    [Serializable()]
    public sealed class tscprofileitem
        : DataObject
    {
        /// <summary>
        /// Backing fields for one row, all starting at 0 on a new instance. Each name matches the
        /// Property string given to its ColumnDefinition in initTableDef, so renaming a field means
        /// editing that string too.
        /// </summary>
        private long _profilenum;
        private long _objecttype;
        private long _objectnum;
        private long _flags;

        /// <summary>
        /// Set by initTableDef when the type is first used, before any instance or the nested
        /// Columns class can read it. All instances share this one definition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the same static reference on every call, so every tscprofileitem instance
        /// reports the same table layout.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        ///  profilenum NUMERIC(16) CONSTRAINT NN_tscprofileitem_profilenum NOT NULL
        /// </summary>
        public long profilenum
        {
            get { return _profilenum; }
            // Hands setFieldIfDifferent the field by ref, the new value and the column name. The
            // name text is the same as ColumnNames.PROFILENUM and the "profilenum" literal in
            // initTableDef, and the three are not linked, so a rename must touch all of them.
            set { setFieldIfDifferent(ref _profilenum, value, "profilenum"); }
        }

        /// <summary>
        ///  objecttype NUMERIC(16) CONSTRAINT NN_tscprofileitem_objecttype NOT NULL
        /// </summary>
        public long objecttype
        {
            get { return _objecttype; }
            set { setFieldIfDifferent(ref _objecttype, value, "objecttype"); }
        }

        /// <summary>
        ///  objectnum NUMERIC(16) CONSTRAINT NN_tscprofileitem_objectnum NOT NULL
        /// </summary>
        public long objectnum
        {
            get { return _objectnum; }
            set { setFieldIfDifferent(ref _objectnum, value, "objectnum"); }
        }

        /// <summary>
        ///  flags NUMERIC(16) CONSTRAINT NN_tscprofileitem_flags NOT NULL
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Cache for TableName; it stays null until the getter first runs.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                // On the first read typeof(tscprofileitem).Name yields "tscprofileitem", the same
                // text passed as the table name in initTableDef. Later reads return the cached
                // string. Two racing first reads would both store that same value.
                if (_tableName == null)
                {
                    _tableName = typeof(tscprofileitem).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Only registers a delegate; nothing is read or written until the builder's caller invokes
        /// it with a mapper.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The anonymous delegate captures this, so each instance maps its own fields rather
            // than a shared set.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // Passing the field by ref lets the mapper read or assign it directly, bypassing
                // the profilenum setter and its setFieldIfDifferent call. The four calls follow
                // the same order as colDefs and Columns.All.
                objectMapper.MapColumn(ref this._profilenum, Columns.PROFILENUM);
                objectMapper.MapColumn(ref this._objecttype, Columns.OBJECTTYPE);
                objectMapper.MapColumn(ref this._objectnum, Columns.OBJECTNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// This table has no primary column and every MaxNumKey is 0, so there is no key to
        /// generate and dataSourceName is ignored.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Fixed at false for this table, as for the other three classes in this file.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

#region Generated class constants and methods
        /// <summary>
        /// Its static fields initialize on the first access to Columns and read _tableDef. By then
        /// the outer type's initializer has already set _tableDef, because initTableDef never
        /// touches Columns. If initTableDef ever referenced Columns, these fields would see a null
        /// definition.
        /// </summary>
        public static class Columns
        {
            public readonly static IntegerColumn PROFILENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PROFILENUM, _tableDef);
            public readonly static IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBJECTTYPE, _tableDef);
            public readonly static IntegerColumn OBJECTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OBJECTNUM, _tableDef);
            public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// Groups the four columns in the same order as colDefs and the map delegate.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { PROFILENUM, OBJECTTYPE, OBJECTNUM, FLAGS });
        }

        /// <summary>
        /// Compile-time name constants used by Columns. initTableDef repeats the same text as
        /// literals instead of using these constants.
        /// </summary>
        public static class ColumnNames
        {
            public const string PROFILENUM = "profilenum";
            public const string OBJECTTYPE = "objecttype";
            public const string OBJECTNUM = "objectnum";
            public const string FLAGS = "flags";
        }

        /// <summary>
		/// Initializes the table definition.
		/// </summary>
		/// <returns>A new <see cref="TableDefinition"/></returns>
        internal static TableDefinition initTableDef()
		{	
			// The array length must equal the number of definitions filled below. The index at the
			// end refers to colDefs[0] by position.
			ColumnDefinition[] colDefs = new ColumnDefinition[4];
			// Every column here is an Integer, matching the long backing fields. Each has
			// IsPrimary false and MaxNumKey 0, so none is a key for SetMaxnumKey.
			colDefs[0] = new ColumnDefinition("profilenum", DataType.Integer);
			colDefs[0].Property = "_profilenum";
			colDefs[0].IsPrimary = false;
			colDefs[0].IsIdentity = false;
			colDefs[0].MaxNumKey = 0;
																	
			colDefs[1] = new ColumnDefinition("objecttype", DataType.Integer);
			colDefs[1].Property = "_objecttype";
			colDefs[1].IsPrimary = false;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
																	
			colDefs[2] = new ColumnDefinition("objectnum", DataType.Integer);
			colDefs[2].Property = "_objectnum";
			colDefs[2].IsPrimary = false;
			colDefs[2].IsIdentity = false;
			colDefs[2].MaxNumKey = 0;
																	
			colDefs[3] = new ColumnDefinition("flags", DataType.Integer);
			colDefs[3].Property = "_flags";
			colDefs[3].IsPrimary = false;
			colDefs[3].IsIdentity = false;
			colDefs[3].MaxNumKey = 0;
							
			IndexDefinition[] indxDefs = new IndexDefinition[1];
			// A single-column index on profilenum. Unlike ufaction1, IsUnique is never set here,
			// so nothing in this definition forbids several rows with one profilenum.
			indxDefs[0] = new IndexDefinition("tscprofileitem1", new ColumnDefinition[] { colDefs[0] }, DbSpace.OneBaseData);
							
			// Ties together the table name, the columns, the one index, the storage space and the
			// CLR type. The last string argument is passed through as given.
			return new TableDefinition("tscprofileitem", colDefs, indxDefs, DbSpace.OneBaseData, typeof(tscprofileitem), "dranerel");
		}
#endregion
    }

    /// <summary>
    /// CREATE TABLE udqkeyword (
	/// cqnum NUMERIC(16) CONSTRAINT NN_udqkeyword_cqnum NOT NULL,
	/// keytypenum NUMERIC(16) CONSTRAINT NN_udqkeyword_keytypenum NOT NULL,
	/// keysettablenum NUMERIC(16) CONSTRAINT NN_udqkeyword_keysettablenum NOT NULL,
	/// recordnum NUMERIC(16) CONSTRAINT NN_udqkeyword_recordnum NOT NULL,
	/// keyvaluechar VARCHAR(250) CONSTRAINT NN_udqkeyword_keyvaluechar NOT NULL,
	/// keyoperator NUMERIC(16) CONSTRAINT NN_udqkeyword_keyoperator NOT NULL,
	/// relation NUMERIC(16) CONSTRAINT NN_udqkeyword_relation NOT NULL,
	/// seqnum NUMERIC(16) CONSTRAINT NN_udqkeyword_seqnum NOT NULL,
	/// currencyformatnum NUMERIC(16) CONSTRAINT NN_udqkeyword_currencyformatnum NOT NULL,
	/// flags NUMERIC(16) CONSTRAINT NN_udqkeyword_flags NOT NULL
	/// ) /* (Meldanix.Data.DataObjectDescription) */;
    /// </summary>
    [Serializable()]
    public sealed class udqkeyword
        : DataObject
    {
        /// <summary>
        /// One row's fields. The nine numeric fields start at 0 and the one text field starts at
        /// the shared default.
        /// </summary>
        private long _cqnum;
        private long _keytypenum;
        private long _keysettablenum;
        private long _recordnum;
        /// <summary>
        /// Starts from the shared default string instead of the field's null default, because
        /// keyvaluechar is declared NOT NULL.
        /// </summary>
        private string _keyvaluechar = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _keyoperator;
        private long _relation;
        private long _seqnum;
        private long _currencyformatnum;
        private long _flags;

        /// <summary>
        /// Built once at type initialization and shared by every instance and by
        /// udqkeyword.Columns.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the single shared definition, never a fresh one per instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        ///  cqnum NUMERIC(16) CONSTRAINT NN_udqkeyword_cqnum NOT NULL
        /// </summary>
        public long cqnum
        {
            get { return _cqnum; }
            // The column name passed here must stay in step with ColumnNames.CQNUM and the "cqnum"
            // literal in initTableDef.
            set { setFieldIfDifferent(ref _cqnum, value, "cqnum"); }
        }

        /// <summary>
        ///  keytypenum NUMERIC(16) CONSTRAINT NN_udqkeyword_keytypenum NOT NULL
        /// </summary>
        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
        }

        /// <summary>
        ///  keysettablenum NUMERIC(16) CONSTRAINT NN_udqkeyword_keysettablenum NOT NULL
        /// </summary>
        public long keysettablenum
        {
            get { return _keysettablenum; }
            set { setFieldIfDifferent(ref _keysettablenum, value, "keysettablenum"); }
        }

        /// <summary>
        ///  recordnum NUMERIC(16) CONSTRAINT NN_udqkeyword_recordnum NOT NULL
        /// </summary>
        public long recordnum
        {
            get { return _recordnum; }
            set { setFieldIfDifferent(ref _recordnum, value, "recordnum"); }
        }

        /// <summary>
        ///  keyvaluechar VARCHAR(250) CONSTRAINT NN_udqkeyword_keyvaluechar NOT NULL
        /// </summary>
        public string keyvaluechar
        {
            get { return _keyvaluechar; }
            // The setter shown does no length check. The 250-character limit is recorded only in
            // colDefs[4], so callers are not stopped here from storing longer text.
            set { setFieldIfDifferent(ref _keyvaluechar, value, "keyvaluechar"); }
        }

        /// <summary>
        ///  keyoperator NUMERIC(16) CONSTRAINT NN_udqkeyword_keyoperator NOT NULL
        /// </summary>
        public long keyoperator
        {
            get { return _keyoperator; }
            set { setFieldIfDifferent(ref _keyoperator, value, "keyoperator"); }
        }

        /// <summary>
        ///  relation NUMERIC(16) CONSTRAINT NN_udqkeyword_relation NOT NULL
        /// </summary>
        public long relation
        {
            get { return _relation; }
            set { setFieldIfDifferent(ref _relation, value, "relation"); }
        }

        /// <summary>
        ///  seqnum NUMERIC(16) CONSTRAINT NN_udqkeyword_seqnum NOT NULL
        /// </summary>
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        /// <summary>
        ///  currencyformatnum NUMERIC(16) CONSTRAINT NN_udqkeyword_currencyformatnum NOT NULL
        /// </summary>
        public long currencyformatnum
        {
            get { return _currencyformatnum; }
            set { setFieldIfDifferent(ref _currencyformatnum, value, "currencyformatnum"); }
        }

        /// <summary>
        ///  flags NUMERIC(16) CONSTRAINT NN_udqkeyword_flags NOT NULL
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Caches typeof(udqkeyword).Name, which equals the "udqkeyword" table name
                // literal. Only the first read computes it.
                if (_tableName == null)
                {
                    _tableName = typeof(udqkeyword).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers the per-instance map delegate; the mapping itself runs later, whenever the
        /// builder's owner calls it.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // By-ref mapping reads or writes the fields directly without going through the
                // setters. The ten calls keep the colDefs order, with keyvaluechar fifth as at
                // colDefs[4].
                objectMapper.MapColumn(ref this._cqnum, Columns.CQNUM);
                objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref this._keysettablenum, Columns.KEYSETTABLENUM);
                objectMapper.MapColumn(ref this._recordnum, Columns.RECORDNUM);
                // keyvaluechar is the only text column and maps to a CharColumn. A string field
                // and a CharColumn must be changed together if the type changes.
                objectMapper.MapColumn(ref this._keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref this._keyoperator, Columns.KEYOPERATOR);
                objectMapper.MapColumn(ref this._relation, Columns.RELATION);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._currencyformatnum, Columns.CURRENCYFORMATNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// No column in this table is primary or has a MaxNumKey, so nothing is generated and the
        /// method leaves the row unchanged.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Returns false, the same as every class in this file.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

#region Generated class constants and methods
        /// <summary>
        /// Built on the first access to udqkeyword.Columns from the already-initialized _tableDef.
        /// Each column object is created once and then shared.
        /// </summary>
        public static class Columns
        {
            public readonly static IntegerColumn CQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CQNUM, _tableDef);
            public readonly static IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
            public readonly static IntegerColumn KEYSETTABLENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYSETTABLENUM, _tableDef);
            public readonly static IntegerColumn RECORDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RECORDNUM, _tableDef);
            /// <summary>
            /// A CharColumn, not an IntegerColumn, matching the DataType.Char definition at
            /// colDefs[4].
            /// </summary>
            public readonly static CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>(ColumnNames.KEYVALUECHAR, _tableDef);
            public readonly static IntegerColumn KEYOPERATOR = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYOPERATOR, _tableDef);
            public readonly static IntegerColumn RELATION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RELATION, _tableDef);
            public readonly static IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            public readonly static IntegerColumn CURRENCYFORMATNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CURRENCYFORMATNUM, _tableDef);
            public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// Lists all ten columns in definition order. Adding a column means extending this
            /// array, ColumnNames, initTableDef and the map delegate together.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CQNUM, KEYTYPENUM, KEYSETTABLENUM, RECORDNUM, KEYVALUECHAR, KEYOPERATOR, RELATION, SEQNUM, CURRENCYFORMATNUM, FLAGS });
        }

        /// <summary>
        /// Constant names for the ten columns. Changing one here does not change the literal used
        /// in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string CQNUM = "cqnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string KEYSETTABLENUM = "keysettablenum";
            public const string RECORDNUM = "recordnum";
            public const string KEYVALUECHAR = "keyvaluechar";
            public const string KEYOPERATOR = "keyoperator";
            public const string RELATION = "relation";
            public const string SEQNUM = "seqnum";
            public const string CURRENCYFORMATNUM = "currencyformatnum";
            public const string FLAGS = "flags";
        }

        /// <summary>
		/// Initializes the table definition.
		/// </summary>
		/// <returns>A new <see cref="TableDefinition"/></returns>
        internal static TableDefinition initTableDef()
		{	
			// Sized for exactly ten definitions; every slot 0 to 9 is filled below.
			ColumnDefinition[] colDefs = new ColumnDefinition[10];
			colDefs[0] = new ColumnDefinition("cqnum", DataType.Integer);
			colDefs[0].Property = "_cqnum";
			colDefs[0].IsPrimary = false;
			colDefs[0].IsIdentity = false;
			colDefs[0].MaxNumKey = 0;
																	
			colDefs[1] = new ColumnDefinition("keytypenum", DataType.Integer);
			colDefs[1].Property = "_keytypenum";
			colDefs[1].IsPrimary = false;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
																	
			colDefs[2] = new ColumnDefinition("keysettablenum", DataType.Integer);
			colDefs[2].Property = "_keysettablenum";
			colDefs[2].IsPrimary = false;
			colDefs[2].IsIdentity = false;
			colDefs[2].MaxNumKey = 0;
																	
			colDefs[3] = new ColumnDefinition("recordnum", DataType.Integer);
			colDefs[3].Property = "_recordnum";
			colDefs[3].IsPrimary = false;
			colDefs[3].IsIdentity = false;
			colDefs[3].MaxNumKey = 0;
																	
			// The only definition with a length argument: a Char column of 250, matching
			// VARCHAR(250) in the summary.
			colDefs[4] = new ColumnDefinition("keyvaluechar", DataType.Char, 250);
			colDefs[4].Property = "_keyvaluechar";
			colDefs[4].IsPrimary = false;
			colDefs[4].IsIdentity = false;
			colDefs[4].MaxNumKey = 0;
																	
			colDefs[5] = new ColumnDefinition("keyoperator", DataType.Integer);
			colDefs[5].Property = "_keyoperator";
			colDefs[5].IsPrimary = false;
			colDefs[5].IsIdentity = false;
			colDefs[5].MaxNumKey = 0;
																	
			colDefs[6] = new ColumnDefinition("relation", DataType.Integer);
			colDefs[6].Property = "_relation";
			colDefs[6].IsPrimary = false;
			colDefs[6].IsIdentity = false;
			colDefs[6].MaxNumKey = 0;
																	
			colDefs[7] = new ColumnDefinition("seqnum", DataType.Integer);
			colDefs[7].Property = "_seqnum";
			colDefs[7].IsPrimary = false;
			colDefs[7].IsIdentity = false;
			colDefs[7].MaxNumKey = 0;
																	
			colDefs[8] = new ColumnDefinition("currencyformatnum", DataType.Integer);
			colDefs[8].Property = "_currencyformatnum";
			colDefs[8].IsPrimary = false;
			colDefs[8].IsIdentity = false;
			colDefs[8].MaxNumKey = 0;
																	
			colDefs[9] = new ColumnDefinition("flags", DataType.Integer);
			colDefs[9].Property = "_flags";
			colDefs[9].IsPrimary = false;
			colDefs[9].IsIdentity = false;
			colDefs[9].MaxNumKey = 0;
							
			IndexDefinition[] indxDefs = new IndexDefinition[1];
			// Indexes cqnum alone, through colDefs[0]. IsUnique is not set, so repeated cqnum
			// values are not excluded by this definition.
			indxDefs[0] = new IndexDefinition("udqkeyword1", new ColumnDefinition[] { colDefs[0] }, DbSpace.OneBaseData);
							
			// The table name literal matches what TableName derives from the class name.
			return new TableDefinition("udqkeyword", colDefs, indxDefs, DbSpace.OneBaseData, typeof(udqkeyword), "dranerel");
		}
#endregion
    }

    /// <summary>
    /// CREATE TABLE ufaction (
	/// ufactionnum NUMERIC(16) CONSTRAINT NN_ufaction_ufactionnum NOT NULL,
	/// ufformnum NUMERIC(16) CONSTRAINT NN_ufaction_ufformnum NOT NULL,
	/// formrevnum NUMERIC(16) CONSTRAINT NN_ufaction_formrevnum NOT NULL,
	/// ufactiontype NUMERIC(16) CONSTRAINT NN_ufaction_ufactiontype NOT NULL,
	/// targetelementkey VARCHAR(75) CONSTRAINT NN_ufaction_targetelementkey NOT NULL,
	/// targettype NUMERIC(16) CONSTRAINT NN_ufaction_targettype NOT NULL,
	/// actionparam VARCHAR(255) CONSTRAINT NN_ufaction_actionparam NOT NULL,
	/// sourceelementkey VARCHAR(75) CONSTRAINT NN_ufaction_sourceelementkey NOT NULL,
	/// sourcetype NUMERIC(16) CONSTRAINT NN_ufaction_sourcetype NOT NULL,
	/// eventtype NUMERIC(16) CONSTRAINT NN_ufaction_eventtype NOT NULL,
	/// seqnum NUMERIC(16) CONSTRAINT NN_ufaction_seqnum NOT NULL
	/// ) /* (Meldanix.Data.DataObjectDescription) */;
    /// </summary>
    [Serializable()]
    public sealed class ufaction
        : DataObject
    {
        /// <summary>
        /// Row fields. _ufactionnum stays 0 until it is set or filled in by SetMaxnumKey, and that
        /// 0 is the signal that no key has been assigned yet.
        /// </summary>
        private long _ufactionnum;
        private long _ufformnum;
        private long _formrevnum;
        private long _ufactiontype;
        /// <summary>
        /// The three text fields start from the shared default string rather than null, since all
        /// three columns are NOT NULL.
        /// </summary>
        private string _targetelementkey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _targettype;
        private string _actionparam = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _sourceelementkey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _sourcetype;
        private long _eventtype;
        private long _seqnum;

        /// <summary>
        /// Created once at type initialization. This is the only definition in the file with a
        /// primary column and two indexes.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Hands every instance the same shared definition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// MaxNum Key: 645
        /// </summary>
        public long ufactionnum
        {
            get { return _ufactionnum; }
            // SetMaxnumKey also writes through this setter, so a generated key goes through
            // setFieldIfDifferent like a value assigned by a caller.
            set { setFieldIfDifferent(ref _ufactionnum, value, "ufactionnum"); }
        }

        /// <summary>
        ///  ufformnum NUMERIC(16) CONSTRAINT NN_ufaction_ufformnum NOT NULL
        /// </summary>
        public long ufformnum
        {
            get { return _ufformnum; }
            set { setFieldIfDifferent(ref _ufformnum, value, "ufformnum"); }
        }

        /// <summary>
        ///  formrevnum NUMERIC(16) CONSTRAINT NN_ufaction_formrevnum NOT NULL
        /// </summary>
        public long formrevnum
        {
            get { return _formrevnum; }
            set { setFieldIfDifferent(ref _formrevnum, value, "formrevnum"); }
        }

        /// <summary>
        ///  ufactiontype NUMERIC(16) CONSTRAINT NN_ufaction_ufactiontype NOT NULL
        /// </summary>
        public long ufactiontype
        {
            get { return _ufactiontype; }
            set { setFieldIfDifferent(ref _ufactiontype, value, "ufactiontype"); }
        }

        /// <summary>
        ///  targetelementkey VARCHAR(75) CONSTRAINT NN_ufaction_targetelementkey NOT NULL
        /// </summary>
        public string targetelementkey
        {
            get { return _targetelementkey; }
            // The limit here is 75 characters, from colDefs[4]; the setter itself does not enforce
            // it.
            set { setFieldIfDifferent(ref _targetelementkey, value, "targetelementkey"); }
        }

        /// <summary>
        ///  targettype NUMERIC(16) CONSTRAINT NN_ufaction_targettype NOT NULL
        /// </summary>
        public long targettype
        {
            get { return _targettype; }
            set { setFieldIfDifferent(ref _targettype, value, "targettype"); }
        }

        /// <summary>
        ///  actionparam VARCHAR(255) CONSTRAINT NN_ufaction_actionparam NOT NULL
        /// </summary>
        public string actionparam
        {
            get { return _actionparam; }
            // This column allows 255 characters (colDefs[6]), wider than the two 75-character
            // element keys.
            set { setFieldIfDifferent(ref _actionparam, value, "actionparam"); }
        }

        /// <summary>
        ///  sourceelementkey VARCHAR(75) CONSTRAINT NN_ufaction_sourceelementkey NOT NULL
        /// </summary>
        public string sourceelementkey
        {
            get { return _sourceelementkey; }
            set { setFieldIfDifferent(ref _sourceelementkey, value, "sourceelementkey"); }
        }

        /// <summary>
        ///  sourcetype NUMERIC(16) CONSTRAINT NN_ufaction_sourcetype NOT NULL
        /// </summary>
        public long sourcetype
        {
            get { return _sourcetype; }
            set { setFieldIfDifferent(ref _sourcetype, value, "sourcetype"); }
        }

        /// <summary>
        ///  eventtype NUMERIC(16) CONSTRAINT NN_ufaction_eventtype NOT NULL
        /// </summary>
        public long eventtype
        {
            get { return _eventtype; }
            set { setFieldIfDifferent(ref _eventtype, value, "eventtype"); }
        }

        /// <summary>
        ///  seqnum NUMERIC(16) CONSTRAINT NN_ufaction_seqnum NOT NULL
        /// </summary>
        public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Lazily stores typeof(ufaction).Name, which equals the "ufaction" literal passed
                // to TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof(ufaction).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The delegate captures this instance and maps all eleven fields when invoked.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // The primary key is mapped by ref like any other field. A value loaded this way
                // skips the setter, so SetMaxnumKey sees a loaded key as nonzero and keeps it.
                objectMapper.MapColumn(ref this._ufactionnum, Columns.UFACTIONNUM);
                objectMapper.MapColumn(ref this._ufformnum, Columns.UFFORMNUM);
                objectMapper.MapColumn(ref this._formrevnum, Columns.FORMREVNUM);
                objectMapper.MapColumn(ref this._ufactiontype, Columns.UFACTIONTYPE);
                objectMapper.MapColumn(ref this._targetelementkey, Columns.TARGETELEMENTKEY);
                objectMapper.MapColumn(ref this._targettype, Columns.TARGETTYPE);
                objectMapper.MapColumn(ref this._actionparam, Columns.ACTIONPARAM);
                objectMapper.MapColumn(ref this._sourceelementkey, Columns.SOURCEELEMENTKEY);
                objectMapper.MapColumn(ref this._sourcetype, Columns.SOURCETYPE);
                objectMapper.MapColumn(ref this._eventtype, Columns.EVENTTYPE);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
            });
        }

        /// <summary>
        /// Fills the primary key only when it is still unassigned. For example, a new ufaction with
        /// ufactionnum 0 gets the generated value, while one with ufactionnum 17 keeps 17.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is treated as "no key". A second call after a key has been generated changes
            // nothing, because the key is no longer 0.
            if (this.ufactionnum == 0)
                {
                    // Asks KeyGenerator for a key from the named data source under
                    // LegacyKeys.UFActionNum, then stores it through the property so it passes
                    // through setFieldIfDifferent.
                    this.ufactionnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.UFActionNum);
                }
        }
        
        /// <summary>
        /// Fixed at false even though this class generates its key in SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

#region Generated class constants and methods
        /// <summary>
        /// Initializes on first access from the already-built _tableDef. Its CharColumn fields
        /// match the three DataType.Char definitions.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The column object for the primary key, built like any other IntegerColumn. Its
            /// primary status comes from colDefs[0] and is not set here.
            /// </summary>
            public readonly static IntegerColumn UFACTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UFACTIONNUM, _tableDef);
            public readonly static IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UFFORMNUM, _tableDef);
            public readonly static IntegerColumn FORMREVNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FORMREVNUM, _tableDef);
            public readonly static IntegerColumn UFACTIONTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UFACTIONTYPE, _tableDef);
            public readonly static CharColumn TARGETELEMENTKEY = DatabaseColumn.Create<CharColumn>(ColumnNames.TARGETELEMENTKEY, _tableDef);
            public readonly static IntegerColumn TARGETTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TARGETTYPE, _tableDef);
            public readonly static CharColumn ACTIONPARAM = DatabaseColumn.Create<CharColumn>(ColumnNames.ACTIONPARAM, _tableDef);
            public readonly static CharColumn SOURCEELEMENTKEY = DatabaseColumn.Create<CharColumn>(ColumnNames.SOURCEELEMENTKEY, _tableDef);
            public readonly static IntegerColumn SOURCETYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SOURCETYPE, _tableDef);
            public readonly static IntegerColumn EVENTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EVENTTYPE, _tableDef);
            public readonly static IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
            /// <summary>
            /// Lists all eleven columns in the same order as colDefs and the map delegate.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { UFACTIONNUM, UFFORMNUM, FORMREVNUM, UFACTIONTYPE, TARGETELEMENTKEY, TARGETTYPE, ACTIONPARAM, SOURCEELEMENTKEY, SOURCETYPE, EVENTTYPE, SEQNUM });
        }

        /// <summary>
        /// Name constants for the eleven columns. The same text is also written as literals in
        /// initTableDef and in the property setters.
        /// </summary>
        public static class ColumnNames
        {
            public const string UFACTIONNUM = "ufactionnum";
            public const string UFFORMNUM = "ufformnum";
            public const string FORMREVNUM = "formrevnum";
            public const string UFACTIONTYPE = "ufactiontype";
            public const string TARGETELEMENTKEY = "targetelementkey";
            public const string TARGETTYPE = "targettype";
            public const string ACTIONPARAM = "actionparam";
            public const string SOURCEELEMENTKEY = "sourceelementkey";
            public const string SOURCETYPE = "sourcetype";
            public const string EVENTTYPE = "eventtype";
            public const string SEQNUM = "seqnum";
        }

        /// <summary>
		/// Initializes the table definition.
		/// </summary>
		/// <returns>A new <see cref="TableDefinition"/></returns>
        internal static TableDefinition initTableDef()
		{	
			// Holds eleven definitions at indices 0 to 10. The index definitions below pick out
			// colDefs[0], colDefs[1] and colDefs[2] by position.
			ColumnDefinition[] colDefs = new ColumnDefinition[11];
			colDefs[0] = new ColumnDefinition("ufactionnum", DataType.Integer);
			colDefs[0].Property = "_ufactionnum";
			// The only column in this file with IsPrimary true; it is the value SetMaxnumKey fills
			// when it is zero.
			colDefs[0].IsPrimary = true;
			colDefs[0].IsIdentity = false;
			// The only nonzero MaxNumKey in this file. It is the same number shown in the
			// ufactionnum property summary.
			colDefs[0].MaxNumKey = 645;
																	
			colDefs[1] = new ColumnDefinition("ufformnum", DataType.Integer);
			colDefs[1].Property = "_ufformnum";
			colDefs[1].IsPrimary = false;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
																	
			colDefs[2] = new ColumnDefinition("formrevnum", DataType.Integer);
			colDefs[2].Property = "_formrevnum";
			colDefs[2].IsPrimary = false;
			colDefs[2].IsIdentity = false;
			colDefs[2].MaxNumKey = 0;
																	
			colDefs[3] = new ColumnDefinition("ufactiontype", DataType.Integer);
			colDefs[3].Property = "_ufactiontype";
			colDefs[3].IsPrimary = false;
			colDefs[3].IsIdentity = false;
			colDefs[3].MaxNumKey = 0;
																	
			// Char with length 75, matching VARCHAR(75). sourceelementkey at colDefs[7] uses the
			// same length.
			colDefs[4] = new ColumnDefinition("targetelementkey", DataType.Char, 75);
			colDefs[4].Property = "_targetelementkey";
			colDefs[4].IsPrimary = false;
			colDefs[4].IsIdentity = false;
			colDefs[4].MaxNumKey = 0;
																	
			colDefs[5] = new ColumnDefinition("targettype", DataType.Integer);
			colDefs[5].Property = "_targettype";
			colDefs[5].IsPrimary = false;
			colDefs[5].IsIdentity = false;
			colDefs[5].MaxNumKey = 0;
																	
			// Char with length 255, matching the actionparam summary.
			colDefs[6] = new ColumnDefinition("actionparam", DataType.Char, 255);
			colDefs[6].Property = "_actionparam";
			colDefs[6].IsPrimary = false;
			colDefs[6].IsIdentity = false;
			colDefs[6].MaxNumKey = 0;
																	
			colDefs[7] = new ColumnDefinition("sourceelementkey", DataType.Char, 75);
			colDefs[7].Property = "_sourceelementkey";
			colDefs[7].IsPrimary = false;
			colDefs[7].IsIdentity = false;
			colDefs[7].MaxNumKey = 0;
																	
			colDefs[8] = new ColumnDefinition("sourcetype", DataType.Integer);
			colDefs[8].Property = "_sourcetype";
			colDefs[8].IsPrimary = false;
			colDefs[8].IsIdentity = false;
			colDefs[8].MaxNumKey = 0;
																	
			colDefs[9] = new ColumnDefinition("eventtype", DataType.Integer);
			colDefs[9].Property = "_eventtype";
			colDefs[9].IsPrimary = false;
			colDefs[9].IsIdentity = false;
			colDefs[9].MaxNumKey = 0;
																	
			colDefs[10] = new ColumnDefinition("seqnum", DataType.Integer);
			colDefs[10].Property = "_seqnum";
			colDefs[10].IsPrimary = false;
			colDefs[10].IsIdentity = false;
			colDefs[10].MaxNumKey = 0;
							
			// Two indexes, so the array length is 2. A third index would require growing it.
			IndexDefinition[] indxDefs = new IndexDefinition[2];
			indxDefs[0] = new IndexDefinition("ufaction1", new ColumnDefinition[] { colDefs[0] }, DbSpace.OneBaseData);
            // Marks ufaction1 unique, so each ufactionnum may appear in at most one row. This is
            // the only index in the file with IsUnique set.
            indxDefs[0].IsUnique = true;
			// A two-column index. Its column order is ufformnum then formrevnum, taken from
			// positions 1 and 2 of colDefs.
			indxDefs[1] = new IndexDefinition("ufaction2", new ColumnDefinition[] { colDefs[1], colDefs[2] }, DbSpace.OneBaseData);
							
			// The same shape as the other tables, with "ufaction" equal to the name that TableName
			// returns.
			return new TableDefinition("ufaction", colDefs, indxDefs, DbSpace.OneBaseData, typeof(ufaction), "dranerel");
		}
#endregion
    }

    /// <summary>
    /// CREATE TABLE ufactionlookup (
	/// ufactionnum NUMERIC(16) CONSTRAINT NN_ufactionlookup_ufactionnum NOT NULL,
	/// keytypenum NUMERIC(16) CONSTRAINT NN_ufactionlookup_keytypenum NOT NULL
	/// ) /* (Meldanix.Data.DataObjectDescription) */;
    /// </summary>
    [Serializable()]
    public sealed class ufactionlookup
        : DataObject
    {
        /// <summary>
        /// Two numeric fields, both starting at 0; neither is a key the class generates.
        /// </summary>
        private long _ufactionnum;
        private long _keytypenum;

        /// <summary>
        /// Built once when ufactionlookup is first used and shared by every instance and by
        /// Columns.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Always the same shared definition instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        ///  ufactionnum NUMERIC(16) CONSTRAINT NN_ufactionlookup_ufactionnum NOT NULL
        /// </summary>
        public long ufactionnum
        {
            get { return _ufactionnum; }
            // The name passed here matches ColumnNames.UFACTIONNUM and the "ufactionnum" literal
            // in initTableDef.
            set { setFieldIfDifferent(ref _ufactionnum, value, "ufactionnum"); }
        }

        /// <summary>
        ///  keytypenum NUMERIC(16) CONSTRAINT NN_ufactionlookup_keytypenum NOT NULL
        /// </summary>
        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Caches the class name "ufactionlookup", which equals the table name literal.
                if (_tableName == null)
                {
                    _tableName = typeof(ufactionlookup).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate that, when invoked, maps both fields by ref in colDefs order.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._ufactionnum, Columns.UFACTIONNUM);
                objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
            });
        }

        /// <summary>
        /// No primary column and no MaxNumKey here, so nothing is generated even though ufactionnum
        /// is also ufaction's key. A value for it has to come from outside.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        
        /// <summary>
        /// Returns false, like the other three classes.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

#region Generated class constants and methods
        /// <summary>
        /// Both columns are IntegerColumns built from _tableDef on the first access to Columns.
        /// </summary>
        public static class Columns
        {
            public readonly static IntegerColumn UFACTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UFACTIONNUM, _tableDef);
            public readonly static IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
            /// <summary>
            /// Lists both columns in definition order.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { UFACTIONNUM, KEYTYPENUM });
        }

        /// <summary>
        /// Names for the two columns, kept apart from the literals in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string UFACTIONNUM = "ufactionnum";
            public const string KEYTYPENUM = "keytypenum";
        }

        /// <summary>
		/// Initializes the table definition.
		/// </summary>
		/// <returns>A new <see cref="TableDefinition"/></returns>
        internal static TableDefinition initTableDef()
		{	
			// Two definitions, both Integer, neither primary nor keyed.
			ColumnDefinition[] colDefs = new ColumnDefinition[2];
			colDefs[0] = new ColumnDefinition("ufactionnum", DataType.Integer);
			colDefs[0].Property = "_ufactionnum";
			colDefs[0].IsPrimary = false;
			colDefs[0].IsIdentity = false;
			colDefs[0].MaxNumKey = 0;
																	
			colDefs[1] = new ColumnDefinition("keytypenum", DataType.Integer);
			colDefs[1].Property = "_keytypenum";
			colDefs[1].IsPrimary = false;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
							
			IndexDefinition[] indxDefs = new IndexDefinition[1];
			// Indexes ufactionnum alone, through colDefs[0]. IsUnique is not set, so several rows
			// may share one ufactionnum under this definition.
			indxDefs[0] = new IndexDefinition("ufactionlookup1", new ColumnDefinition[] { colDefs[0] }, DbSpace.OneBaseData);
							
			// Uses the same storage space and final argument as the other three tables.
			return new TableDefinition("ufactionlookup", colDefs, indxDefs, DbSpace.OneBaseData, typeof(ufactionlookup), "dranerel");
		}
#endregion
    }
}
