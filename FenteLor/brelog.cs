/*
 * Maps one row of the brelog table onto a serializable DataObject, with one backing field and one
 * property for each column. A static TableDefinition, built once by initTableDef, describes the
 * columns, their types, the primary key and five indexes, and GetTableDefinition hands that shared
 * definition to the base class. InitializeColumns registers a map action that binds each backing
 * field by reference to its Columns handle, so the mapper works on the fields rather than through
 * the properties. SetMaxnumKey fills brelognum from the legacy key generator only while it is
 * still zero, so a key the caller already set is kept. The nested Columns and ColumnNames classes
 * expose typed column handles and plain name strings for the same columns.
 */
using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using Meldanix.ADCU.Common;


#pragma warning disable CS0162 // Unreachable code detected

namespace FenteLor
{
    /// <summary>
    /// Instance state is only the backing fields below; the table definition, the cached table name
    /// and the column handles are static and shared by every instance.
    /// </summary>
    [global::System.Serializable]
    public sealed class brelog : DataObject
    {
        // get TableDefinition for this object
        #region TableDefinition Implementation
        protected internal override TableDefinition GetTableDefinition()
        { return _tableDef; }
        #endregion

        // variable declarations
        #region Column Variables
        private long _brelognum;
        /// <summary>
        /// Numeric columns hold 0 until they are set or loaded; for brelognum, declared just above,
        /// 0 is the value SetMaxnumKey treats as not yet assigned.
        /// </summary>
        private long _rulesetnum;
        private long _rsversionnum;
        private long _lcnum;
        private long _statenum;
        private long _itemnum;
        private long _usernum;
        private long _registernum;
        private long _objectnum;
        private long _objecttype;
        /// <summary>
        /// The date and string columns are initialized from shared values in
        /// FenteLor.Common.Default rather than the CLR defaults for their types, so changing those
        /// shared values changes what every new instance holds before these columns are set or
        /// loaded.
        /// </summary>
        private System.DateTime _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _messagetext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _actionnum;
        private long _subactionnum;
        private long _severityflag;
        private long _tracelvl;
        private long _extrainfo1;
        private long _extrainfo2;
        private long _flags;
        #endregion

        // get/set implementation
        #region Getter/Setter Implementation

        public long brelognum
        {
            get { return _brelognum; }
            // Each setter hands setFieldIfDifferent the backing field by reference, the new value
            // and the column's name string instead of assigning directly; when renaming a column,
            // keep this string equal to the matching ColumnNames constant.
            set { this.setFieldIfDifferent(ref _brelognum, value, "brelognum"); }
        }

        public long rulesetnum
        {
            get { return _rulesetnum; }
            set { this.setFieldIfDifferent(ref _rulesetnum, value, "rulesetnum"); }
        }

        public long rsversionnum
        {
            get { return _rsversionnum; }
            set { this.setFieldIfDifferent(ref _rsversionnum, value, "rsversionnum"); }
        }

        public long lcnum
        {
            get { return _lcnum; }
            set { this.setFieldIfDifferent(ref _lcnum, value, "lcnum"); }
        }

        public long statenum
        {
            get { return _statenum; }
            set { this.setFieldIfDifferent(ref _statenum, value, "statenum"); }
        }

        public long itemnum
        {
            get { return _itemnum; }
            set { this.setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        public long usernum
        {
            get { return _usernum; }
            set { this.setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        public long registernum
        {
            get { return _registernum; }
            set { this.setFieldIfDifferent(ref _registernum, value, "registernum"); }
        }

        public long objectnum
        {
            get { return _objectnum; }
            set { this.setFieldIfDifferent(ref _objectnum, value, "objectnum"); }
        }

        public long objecttype
        {
            get { return _objecttype; }
            set { this.setFieldIfDifferent(ref _objecttype, value, "objecttype"); }
        }

        public System.DateTime logdate
        {
            get { return _logdate; }
            // logdate is position 10 of the column array in initTableDef and appears in four of
            // the five index definitions, brelog2 through brelog5.
            set { this.setFieldIfDifferent(ref _logdate, value, "logdate"); }
        }

        public string messagetext
        {
            get { return _messagetext; }
            // messagetext is defined as a Char column of length 200 in initTableDef; this setter
            // does not check the length.
            set { this.setFieldIfDifferent(ref _messagetext, value, "messagetext"); }
        }

        public long actionnum
        {
            get { return _actionnum; }
            set { this.setFieldIfDifferent(ref _actionnum, value, "actionnum"); }
        }

        public long subactionnum
        {
            get { return _subactionnum; }
            set { this.setFieldIfDifferent(ref _subactionnum, value, "subactionnum"); }
        }

        public long severityflag
        {
            get { return _severityflag; }
            set { this.setFieldIfDifferent(ref _severityflag, value, "severityflag"); }
        }

        public long tracelvl
        {
            get { return _tracelvl; }
            set { this.setFieldIfDifferent(ref _tracelvl, value, "tracelvl"); }
        }

        public long extrainfo1
        {
            get { return _extrainfo1; }
            set { this.setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1"); }
        }

        public long extrainfo2
        {
            get { return _extrainfo2; }
            set { this.setFieldIfDifferent(ref _extrainfo2, value, "extrainfo2"); }
        }

        public long flags
        {
            get { return _flags; }
            set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        #endregion

        // member functions
        #region Methods

        // Constructor(s)
        public brelog()
        {
        }

        // function to return TableName
        private static string _tableName = null;
        public static string TableName
        {
            // The name is computed from the runtime type name on first read and then cached in
            // _tableName, so it returns "brelog". It is not read from _tableDef, so renaming the
            // class would change this value while the name passed to TableDefinition stays
            // "brelog".
            get { if (_tableName == null) { _tableName = (typeof (brelog)).Name; } return _tableName; }
        }

        // function to initialize columns
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this instance, so the registered map action reads and writes
            // this object's own fields. The calls follow the order of the column array in
            // initTableDef.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // Because the field is bound by ref rather than the property, values the mapper
                // writes do not pass through the property setters.
                objectMapper.MapColumn(ref _brelognum, Columns.BRELOGNUM);
                objectMapper.MapColumn(ref _rulesetnum, Columns.RULESETNUM);
                objectMapper.MapColumn(ref _rsversionnum, Columns.RSVERSIONNUM);
                objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
                objectMapper.MapColumn(ref _statenum, Columns.STATENUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
                objectMapper.MapColumn(ref _objectnum, Columns.OBJECTNUM);
                objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
                // logdate and messagetext use the DateTime and string overloads of MapColumn. A
                // new column needs a field, a property, a ColumnDefinition, a Columns handle and a
                // matching line here.
                objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
                objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
                objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
                objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
                objectMapper.MapColumn(ref _extrainfo2, Columns.EXTRAINFO2);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        // key generation
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key yet, so a nonzero brelognum assigned earlier is left untouched and
            // the generator is not called.
            if (this.brelognum == 0) {
                // The key comes from KeyGenerator.GenerateLegacyKey for the given data source
                // under LegacyKeys.BRELogNum. It is assigned through the property setter, so it
                // goes through setFieldIfDifferent like any other property change.
                this.brelognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BRELogNum);
            }
        }

        /// <summary>
        /// Reports false, so no non-standard key generation is requested; brelognum is filled by
        /// the SetMaxnumKey override above.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #endregion

        // table definition
        #region TableDefinition
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Runs once, from the static initializer of _tableDef, and builds the definition that
        /// every instance shares. It must not read Columns, because the Columns initializers read
        /// _tableDef and would see null while this first run is still in progress.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Only brelognum is primary and has a nonzero MaxNumKey. No column is an identity
            // column, which fits with SetMaxnumKey supplying brelognum in code.
            ColumnDefinition[] columns = new ColumnDefinition[] {
				new ColumnDefinition("brelognum",DataType.Integer){IsPrimary=true,IsIdentity=false,MaxNumKey=356,Property="_brelognum"},
				new ColumnDefinition("rulesetnum",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_rulesetnum"},
				new ColumnDefinition("rsversionnum",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_rsversionnum"},
				new ColumnDefinition("lcnum",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_lcnum"},
				new ColumnDefinition("statenum",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_statenum"},
				new ColumnDefinition("itemnum",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_itemnum"},
				new ColumnDefinition("usernum",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_usernum"},
				new ColumnDefinition("registernum",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_registernum"},
				new ColumnDefinition("objectnum",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_objectnum"},
				new ColumnDefinition("objecttype",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_objecttype"},
				new ColumnDefinition("logdate",DataType.DateTime){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_logdate"},
				new ColumnDefinition("messagetext",DataType.Char,200){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_messagetext"},
				new ColumnDefinition("actionnum",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_actionnum"},
				new ColumnDefinition("subactionnum",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_subactionnum"},
				new ColumnDefinition("severityflag",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_severityflag"},
				new ColumnDefinition("tracelvl",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_tracelvl"},
				new ColumnDefinition("extrainfo1",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_extrainfo1"},
				new ColumnDefinition("extrainfo2",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_extrainfo2"},
				new ColumnDefinition("flags",DataType.Integer){IsPrimary=false,IsIdentity=false,MaxNumKey=0,Property="_flags"},
            };

            // Indexes pick columns by array position, so the order above matters. brelog2 is
            // logdate [10], brelog3 is actionnum then logdate [12],[10], brelog4 is statenum then
            // logdate [4],[10], and brelog5 is rulesetnum, rsversionnum, logdate [1],[2],[10].
            // Inserting a column before position 12 would silently shift what these indexes cover.
            // Only brelog1, on brelognum [0], is unique.
            TableDefinition tableDef = new TableDefinition("brelog",
            columns,
            new IndexDefinition[] {
				new IndexDefinition("brelog1", new ColumnDefinition[] { columns[0] }, DbSpace.Table) {IsUnique=true},
				new IndexDefinition("brelog2", new ColumnDefinition[] { columns[10] }, DbSpace.Table),
				new IndexDefinition("brelog3", new ColumnDefinition[] { columns[12], columns[10] }, DbSpace.Table),
				new IndexDefinition("brelog4", new ColumnDefinition[] { columns[4], columns[10] }, DbSpace.Table),
				new IndexDefinition("brelog5", new ColumnDefinition[] { columns[1], columns[2], columns[10] }, DbSpace.Table),},
            DbSpace.Table, // default location
            typeof (brelog),
            "dranerel"
            );

            return (tableDef);
        }

        #endregion

        #region public sub-classes
        /// <summary>
        /// Each handle is created by name from _tableDef, so the first access to Columns reads
        /// brelog's static field and forces brelog's static initialization first. The names passed
        /// here are the ones used in initTableDef, and All lists the handles in the same order as
        /// the column array.
        /// </summary>
        public static class Columns
        {
			/// <summary>
	        /// Defines the database column [brelognum], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn BRELOGNUM = DatabaseColumn.Create<IntegerColumn>("brelognum", _tableDef);
			
			/// <summary>
	        /// Defines the database column [rulesetnum], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn RULESETNUM = DatabaseColumn.Create<IntegerColumn>("rulesetnum", _tableDef);
			
			/// <summary>
	        /// Defines the database column [rsversionnum], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn RSVERSIONNUM = DatabaseColumn.Create<IntegerColumn>("rsversionnum", _tableDef);
			
			/// <summary>
	        /// Defines the database column [lcnum], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
			
			/// <summary>
	        /// Defines the database column [statenum], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
			
			/// <summary>
	        /// Defines the database column [itemnum], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			
			/// <summary>
	        /// Defines the database column [usernum], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			
			/// <summary>
	        /// Defines the database column [registernum], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>("registernum", _tableDef);
			
			/// <summary>
	        /// Defines the database column [objectnum], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn OBJECTNUM = DatabaseColumn.Create<IntegerColumn>("objectnum", _tableDef);
			
			/// <summary>
	        /// Defines the database column [objecttype], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef);
			
			/// <summary>
	        /// Defines the database column [logdate], which is of type <see cref="DateTimeColumn"/>
	        /// </summary>	
	        public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);
			
			/// <summary>
	        /// Defines the database column [messagetext], which is of type <see cref="CharColumn"/>
	        /// </summary>	
	        public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>("messagetext", _tableDef);
			
			/// <summary>
	        /// Defines the database column [actionnum], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>("actionnum", _tableDef);
			
			/// <summary>
	        /// Defines the database column [subactionnum], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>("subactionnum", _tableDef);
			
			/// <summary>
	        /// Defines the database column [severityflag], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>("severityflag", _tableDef);
			
			/// <summary>
	        /// Defines the database column [tracelvl], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>("tracelvl", _tableDef);
			
			/// <summary>
	        /// Defines the database column [extrainfo1], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>("extrainfo1", _tableDef);
			
			/// <summary>
	        /// Defines the database column [extrainfo2], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn EXTRAINFO2 = DatabaseColumn.Create<IntegerColumn>("extrainfo2", _tableDef);
			
			/// <summary>
	        /// Defines the database column [flags], which is of type <see cref="IntegerColumn"/>
	        /// </summary>	
	        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			
			#region AllColumns class
			/// <summary>
	        /// Defines a collection containing all of the columns of this table
	        /// </summary>
	        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{BRELOGNUM, RULESETNUM, RSVERSIONNUM, LCNUM, STATENUM, ITEMNUM, USERNUM, REGISTERNUM, OBJECTNUM, OBJECTTYPE, LOGDATE, MESSAGETEXT, ACTIONNUM, SUBACTIONNUM, SEVERITYFLAG, TRACELVL, EXTRAINFO1, EXTRAINFO2, FLAGS});
			#endregion
		}
        
        /// <summary>
        /// Plain constants for the same names used in initTableDef, Columns and the setters.
        /// Because they are const, their values are copied into calling assemblies at compile time,
        /// so changing one means rebuilding its callers.
        /// </summary>
        public static class ColumnNames
        {
			public const string BRELOGNUM = "brelognum";
			public const string RULESETNUM = "rulesetnum";
			public const string RSVERSIONNUM = "rsversionnum";
			public const string LCNUM = "lcnum";
			public const string STATENUM = "statenum";
			public const string ITEMNUM = "itemnum";
			public const string USERNUM = "usernum";
			public const string REGISTERNUM = "registernum";
			public const string OBJECTNUM = "objectnum";
			public const string OBJECTTYPE = "objecttype";
			public const string LOGDATE = "logdate";
			public const string MESSAGETEXT = "messagetext";
			public const string ACTIONNUM = "actionnum";
			public const string SUBACTIONNUM = "subactionnum";
			public const string SEVERITYFLAG = "severityflag";
			public const string TRACELVL = "tracelvl";
			public const string EXTRAINFO1 = "extrainfo1";
			public const string EXTRAINFO2 = "extrainfo2";
			public const string FLAGS = "flags";
		}
        #endregion

    } // end of brelog
}

#pragma warning restore CS0162 // Unreachable code detected
