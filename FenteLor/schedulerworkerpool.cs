/*
 * Maps the schedulerworkerpool table: an integer primary key, a name column declared as Char of
 * length 100, and a flags value. The table definition is built once at type initialization, and
 * Columns creates its column objects against it. Setters route through setFieldIfDifferent, and
 * InitializeColumns binds the three fields by ref for row mapping. SetMaxnumKey assigns
 * workerpoolnum from the legacy generator only while it is still 0.
 */
using System;
using System.Xml.Serialization;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{

    /// <summary>
    /// This class was generated from a table named schedulerworkerpool
    /// </summary>
    [Serializable]
    public sealed class schedulerworkerpool : DataObject
    {
    #region Private fields.
        private long _workerpoolnum;
        /// <summary>
        /// Starts at the Common.Default string value instead of the language default null.
        /// </summary>
        private string _workerpoolname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
    #endregion


    #region Table Definition section.

        /// <summary>
        /// This runs before _tableName's initializer, since static initializers run in textual
        /// order. The later null initializer clears the name that initTableDef filled in, and
        /// TableName recomputes it on next use.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = schedulerworkerpool.initTableDef();
        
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
            /// Reading the outer _tableDef forces the outer class to finish initializing first, so
            /// these columns are built against the finished definition.
            /// </summary>
            public static readonly IntegerColumn WORKERPOOLNUM = DatabaseColumn.Create<IntegerColumn> ("workerpoolnum", _tableDef);
            public static readonly CharColumn WORKERPOOLNAME = DatabaseColumn.Create<CharColumn> ("workerpoolname", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn> ("flags", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create (new DatabaseColumn[] {
                WORKERPOOLNUM, 
                WORKERPOOLNAME, 
                FLAGS});

        }

        public static class ColumnNames
        {
            public const string WORKERPOOLNUM = "workerpoolnum";
            public const string WORKERPOOLNAME = "workerpoolname";
            public const string FLAGS = "flags";
        }

    #endregion

    #region Static strings

        private static string _tableName = null;
    #endregion

        internal static TableDefinition initTableDef()
        {
			ColumnDefinition[] columns = new ColumnDefinition[3];
			columns[0] = new ColumnDefinition("workerpoolnum", DataType.Integer);
			columns[0].Property = "_workerpoolnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			// Only the primary key gets a nonzero MaxNumKey (1017); the other two columns use 0.
			columns[0].MaxNumKey = 1017;
			// The name column is declared Char with length 100. This class applies no length check
			// to the string field itself.
			columns[1] = new ColumnDefinition("workerpoolname", DataType.Char, 100);
			columns[1].Property = "_workerpoolname";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("flags", DataType.Integer);
			columns[2].Property = "_flags";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			// One unique index on the primary key, placed in DbSpace.BigppDataAdmin like the
			// table.
			IndexDefinition[] indexes = new IndexDefinition[1];
			indexes[0] = new IndexDefinition("schedulerworkerpool1", new ColumnDefinition[] {columns[0]}, DbSpace.BigppDataAdmin);
			indexes[0].IsUnique = true;
			return new TableDefinition(TableName, columns, indexes, DbSpace.BigppDataAdmin, typeof(schedulerworkerpool), "dranerel");
        }


    #region Constructors


        public schedulerworkerpool()
        {
        }
    #endregion

    #region Public Properties


        public long workerpoolnum 
        {
            get
            {
                return this._workerpoolnum;
            }
            set
            {
                setFieldIfDifferent (ref this._workerpoolnum, value, "workerpoolnum");
            }
        }

        public string workerpoolname 
        {
            get
            {
                return this._workerpoolname;
            }
            set
            {
                setFieldIfDifferent (ref this._workerpoolname, value, "workerpoolname");
            }
        }


        public long flags 
        {
            get
            {
                return this._flags;
            }
            set
            {
                setFieldIfDifferent (ref this._flags, value, "flags");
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
                    // mapped table.
                    _tableName = typeof (schedulerworkerpool).Name;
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
            builder.SetMapAction(objectMapper =>
            {
                // Fields are bound by ref in the same order as Columns.All and initTableDef.
                objectMapper.MapColumn(ref _workerpoolnum, Columns.WORKERPOOLNUM);
                objectMapper.MapColumn(ref _workerpoolname, Columns.WORKERPOOLNAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Sets the MaxNum primary key.
        /// </summary>
        public override void SetMaxnumKey (string dataSourceName)
        {
            // Generates a key only while workerpoolnum is 0. A pool created with workerpoolnum 5
            // keeps 5, and a repeat call after generation changes nothing.
            if (this.workerpoolnum == 0)
            {
                this.workerpoolnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.WorkerPoolNum);
            }
        }

        /// <summary>
        /// Uses MaxNum Key generation for primary keys of this data object.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }
    }
}
