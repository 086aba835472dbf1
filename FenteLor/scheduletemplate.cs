/*
 * Maps the scheduletemplate table: an integer primary key, a name column declared as Char of
 * length 50, and five more columns held as long. These include schedstarttime and schedendtime,
 * which are stored as integers rather than DateTime. The definition is built once during static
 * initialization. Unlike the other tables here, it declares no indexes at all, although the first
 * column is still marked primary. Columns builds its column objects against that definition, and
 * setters route through setFieldIfDifferent. InitializeColumns binds all seven fields by ref for
 * row mapping, and SetMaxnumKey fills schedtemplatenum from the legacy generator only while it is
 * 0.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{

    /// <summary>
    /// This class was generated from a table named scheduletemplate
    /// </summary>
    [Serializable]
    public sealed class scheduletemplate : DataObject
    {
    #region Private fields.
        /// <summary>
        /// Primary key backing field; 0 is the value SetMaxnumKey treats as unassigned.
        /// </summary>
        private long _schedtemplatenum;
        /// <summary>
        /// Starts at the Common.Default string value rather than null.
        /// </summary>
        private string _schedtemplatename = Common.Default.ONBASE_DEFAULT_STRING;
        private long _calendarmode;
        private long _schedprocnum;
        private long _timemode;
        /// <summary>
        /// The start and end times are plain long values. Nothing in this class converts them to or
        /// from DateTime or checks that the end comes after the start.
        /// </summary>
        private long _schedstarttime;
        private long _schedendtime;
    #endregion


    #region Table Definition section.

        /// <summary>
        /// Static initializers run in textual order, so this runs before _tableName's initializer.
        /// initTableDef fills _tableName through TableName, the later null initializer clears it,
        /// and the getter recomputes the same name when asked.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = scheduletemplate.initTableDef();
        
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef ;
        }

        /// <summary>
        /// This class holds all the tables definition for the table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading the outer _tableDef forces the outer class's static initialization first, so
            /// each column object sees the built definition. Names must match those in
            /// initTableDef.
            /// </summary>
            public static readonly IntegerColumn SCHEDTEMPLATENUM = DatabaseColumn.Create<IntegerColumn> ("schedtemplatenum", _tableDef);
            public static readonly CharColumn SCHEDTEMPLATENAME = DatabaseColumn.Create<CharColumn> ("schedtemplatename", _tableDef);
            public static readonly IntegerColumn CALENDARMODE = DatabaseColumn.Create<IntegerColumn> ("calendarmode", _tableDef);
            public static readonly IntegerColumn SCHEDPROCNUM = DatabaseColumn.Create<IntegerColumn> ("schedprocnum", _tableDef);
            public static readonly IntegerColumn TIMEMODE = DatabaseColumn.Create<IntegerColumn> ("timemode", _tableDef);
            public static readonly IntegerColumn SCHEDSTARTTIME = DatabaseColumn.Create<IntegerColumn> ("schedstarttime", _tableDef);
            public static readonly IntegerColumn SCHEDENDTIME = DatabaseColumn.Create<IntegerColumn> ("schedendtime", _tableDef);

            /// <summary>
            /// All keeps the seven columns in the same order as initTableDef and the map action.
            /// Adding a column means updating all three, plus ColumnNames and the fields.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create (new DatabaseColumn[] {
                SCHEDTEMPLATENUM, 
                SCHEDTEMPLATENAME, 
                CALENDARMODE, 
                SCHEDPROCNUM, 
                TIMEMODE, 
                SCHEDSTARTTIME, 
                SCHEDENDTIME});

        }

        /// <summary>
        /// These constants repeat the column names as compile-time values. They are not linked to
        /// initTableDef, so a renamed column has to be changed in both places.
        /// </summary>
        public static class ColumnNames
        {
            public const string SCHEDTEMPLATENUM = "schedtemplatenum";
            public const string SCHEDTEMPLATENAME = "schedtemplatename";
            public const string CALENDARMODE = "calendarmode";
            public const string SCHEDPROCNUM = "schedprocnum";
            public const string TIMEMODE = "timemode";
            public const string SCHEDSTARTTIME = "schedstarttime";
            public const string SCHEDENDTIME = "schedendtime";
        }

    #endregion

    #region Static strings

        private static string _tableName = null;
    #endregion

        internal static TableDefinition initTableDef()
        {
			// The array holds exactly seven definitions, indexes 0 to 6, each filled once below.
			ColumnDefinition[] columns = new ColumnDefinition[7];
			columns[0] = new ColumnDefinition("schedtemplatenum", DataType.Integer);
			columns[0].Property = "_schedtemplatenum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// The primary key column carries MaxNumKey 146; every other column uses 0.
			columns[0].MaxNumKey = 146;
			// The name column is declared Char with length 50. This class does not check the
			// string field's length before assignment.
			columns[1] = new ColumnDefinition("schedtemplatename", DataType.Char, 50);
			columns[1].Property = "_schedtemplatename";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("calendarmode", DataType.Integer);
			columns[2].Property = "_calendarmode";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("schedprocnum", DataType.Integer);
			columns[3].Property = "_schedprocnum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("timemode", DataType.Integer);
			columns[4].Property = "_timemode";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			// The start and end columns are DataType.Integer, matching their long fields, not
			// DataType.DateTime.
			columns[5] = new ColumnDefinition("schedstarttime", DataType.Integer);
			columns[5].Property = "_schedstarttime";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("schedendtime", DataType.Integer);
			columns[6].Property = "_schedendtime";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			// An empty index array is passed, so no index is declared for this table, not even on
			// the primary key column.
			IndexDefinition[] indexes = new IndexDefinition[0];
			// The table goes in DbSpace.BigppDataAdmin. TableName is read here during static
			// initialization, which is when _tableName is first filled.
			return new TableDefinition(TableName, columns, indexes, DbSpace.BigppDataAdmin, typeof(scheduletemplate), "dranerel");
        }


    #region Constructors


        public scheduletemplate()
        {
        }
    #endregion

    #region Public Properties


        /// <summary>
        /// (pk)
        /// </summary>
        public long schedtemplatenum 
        {
            get
            {
                return this._schedtemplatenum;
            }
            // Like every setter in this class, it hands the field by ref and the column name to
            // the inherited setFieldIfDifferent rather than assigning directly.
            set
            {
                setFieldIfDifferent (ref this._schedtemplatenum, value, "schedtemplatenum");
            }
        }


        public string schedtemplatename 
        {
            get
            {
                return this._schedtemplatename;
            }
            set
            {
                setFieldIfDifferent (ref this._schedtemplatename, value, "schedtemplatename");
            }
        }


        public long calendarmode 
        {
            get
            {
                return this._calendarmode;
            }
            set
            {
                setFieldIfDifferent (ref this._calendarmode, value, "calendarmode");
            }
        }


        public long schedprocnum 
        {
            get
            {
                return this._schedprocnum;
            }
            set
            {
                setFieldIfDifferent (ref this._schedprocnum, value, "schedprocnum");
            }
        }


        public long timemode 
        {
            get
            {
                return this._timemode;
            }
            set
            {
                setFieldIfDifferent (ref this._timemode, value, "timemode");
            }
        }


        public long schedstarttime 
        {
            get
            {
                return this._schedstarttime;
            }
            set
            {
                setFieldIfDifferent (ref this._schedstarttime, value, "schedstarttime");
            }
        }


        public long schedendtime 
        {
            get
            {
                return this._schedendtime;
            }
            set
            {
                setFieldIfDifferent (ref this._schedendtime, value, "schedendtime");
            }
        }

        /// <summary>
        /// Static accessor property that gets the name of the table.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The table name is the class's type name, so renaming the class changes the
                    // table it maps to.
                    _tableName = typeof (scheduletemplate).Name;
                }

                return _tableName;
            }
        }
	#endregion

        /// <summary>
        /// Initialize the database columns and set the object mapper function
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action captures this instance and binds each of the seven fields by ref to
            // its column, so the mapper reads and writes the fields directly. The order matches
            // Columns.All.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _schedtemplatenum, Columns.SCHEDTEMPLATENUM);
                objectMapper.MapColumn(ref _schedtemplatename, Columns.SCHEDTEMPLATENAME);
                objectMapper.MapColumn(ref _calendarmode, Columns.CALENDARMODE);
                objectMapper.MapColumn(ref _schedprocnum, Columns.SCHEDPROCNUM);
                objectMapper.MapColumn(ref _timemode, Columns.TIMEMODE);
                objectMapper.MapColumn(ref _schedstarttime, Columns.SCHEDSTARTTIME);
                objectMapper.MapColumn(ref _schedendtime, Columns.SCHEDENDTIME);
            });
        }

        /// <summary>
        /// Sets the MaxNum primary key.
        /// </summary>
        public override void SetMaxnumKey (string dataSourceName)
        {
            // A template built with schedtemplatenum 0 receives a generated key. One already
            // holding 7 keeps it, and a second call after generation sees a nonzero key and does
            // nothing.
            if (this.schedtemplatenum == 0)
            {
                // The key is assigned through the property, so the generated value goes through
                // setFieldIfDifferent like any other change.
                this.schedtemplatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SchedTemplate);
            }
        }

        /// <summary>
        /// Uses MaxNum Key generation for primary keys of this data object.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
    }
}
