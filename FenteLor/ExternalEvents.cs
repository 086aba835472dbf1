/*
 * Maps one row of the externalevents table onto an object. Eleven private fields back public
 * properties whose setters all go through setFieldIfDifferent, and InitializeColumns binds each
 * field by reference to a typed column from Columns, so the mapper reads and writes the fields
 * directly. initTableDef builds the table definition once, when the type is initialized; every
 * instance and the nested Columns class share it. SetMaxnumKey fills the primary key from the
 * legacy key generator only while it is still zero, so a row that already has a key keeps it.
 */
#pragma warning disable 618
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// externalevents data object that represents a row in the externalevents table.
    /// </summary>
    [Serializable]
    public sealed class externalevents : DataObject
    {
        /// <summary>
        /// Hands back the single static definition, so every instance reports the same columns,
        /// indexes and table name.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() => _tableDef;

        /// <summary>
        /// Gets or sets the externaleventnum.
        /// </summary>
        /// <value>long</value>
        public long externaleventnum
        {
            get { return _externaleventnum; }
            // The string given to setFieldIfDifferent is the column name and matches
            // ColumnNames.EXTERNALEVENTNUM. Keep the two in step if a column is renamed.
            // SetMaxnumKey also assigns through this setter, so a generated key takes the same
            // path as any other edit.
            set { setFieldIfDifferent(ref _externaleventnum, value, "externaleventnum"); }
        }

        /// <summary>
        /// Gets or sets the usernum.
        /// </summary>
        /// <value>long</value>
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }

        /// <summary>
        /// Gets or sets the itemnum.
        /// </summary>
        /// <value>long</value>
        public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
        }

        /// <summary>
        /// Gets or sets the actionnum.
        /// </summary>
        /// <value>long</value>
        public long actionnum
        {
            get { return _actionnum; }
            set { setFieldIfDifferent(ref _actionnum, value, "actionnum"); }
        }

        /// <summary>
        /// Gets or sets the subactionnum.
        /// </summary>
        /// <value>long</value>
        public long subactionnum
        {
            get { return _subactionnum; }
            set { setFieldIfDifferent(ref _subactionnum, value, "subactionnum"); }
        }

        /// <summary>
        /// Gets or sets the eventsource.
        /// </summary>
        /// <value>long</value>
        public long eventsource
        {
            get { return _eventsource; }
            set { setFieldIfDifferent(ref _eventsource, value, "eventsource"); }
        }

        /// <summary>
        /// Gets or sets the eventdate.
        /// </summary>
        /// <value>System.DateTime</value>
        public DateTime eventdate
        {
            get { return _eventdate; }
            // eventdate is the only DateTime property. The other ten are long values that start at
            // 0.
            set { setFieldIfDifferent(ref _eventdate, value, "eventdate"); }
        }

        /// <summary>
        /// Gets or sets the revisionnum.
        /// </summary>
        /// <value>long</value>
        public long revisionnum
        {
            get { return _revisionnum; }
            set { setFieldIfDifferent(ref _revisionnum, value, "revisionnum"); }
        }

        /// <summary>
        /// Gets or sets the filetypenum.
        /// </summary>
        /// <value>long</value>
        public long filetypenum
        {
            get { return _filetypenum; }
            set { setFieldIfDifferent(ref _filetypenum, value, "filetypenum"); }
        }

        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        /// <value>long</value>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Gets or sets the extrainfo1.
        /// </summary>
        /// <value>long</value>
        public long extrainfo1
        {
            get { return _extrainfo1; }
            set { setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1"); }
        }


        #region Private Variables

        /// <summary>
        /// A value of 0 is what SetMaxnumKey reads as no key assigned yet.
        /// </summary>
        private long _externaleventnum;
        /// <summary>
        /// Starts at Common.Default.ONBASE_DEFAULT_DATETIME rather than default(DateTime). Field
        /// declaration order has no effect on mapping; InitializeColumns and initTableDef set the
        /// column order.
        /// </summary>
        private DateTime _eventdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _usernum;
        private long _itemnum;
        private long _actionnum;
        private long _subactionnum;
        private long _eventsource;
        private long _revisionnum;
        private long _filetypenum;
        private long _flags;
        private long _extrainfo1;


        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public externalevents()
        {
        }
        #endregion

        #region Defaults

        #endregion

        #region TableDefinition

        /// <summary>
        /// Cached lazily by TableName. Two threads reading it for the first time at once would each
        /// store the same string.
        /// </summary>
        static string _tableName = null;

        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Defines the representation of a database table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here runs the static initializer of externalevents first, so
            /// initTableDef has already produced the definition these columns are created from.
            /// </summary>
            public static readonly IntegerColumn EXTERNALEVENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTERNALEVENTNUM, _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ACTIONNUM, _tableDef);
            public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SUBACTIONNUM, _tableDef);
            public static readonly IntegerColumn EVENTSOURCE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EVENTSOURCE, _tableDef);
            /// <summary>
            /// The one DateTimeColumn. It must match the DataType.DateTime entry in initTableDef
            /// and the DateTime field it is mapped to.
            /// </summary>
            public static readonly DateTimeColumn EVENTDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.EVENTDATE, _tableDef);
            public static readonly IntegerColumn REVISIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REVISIONNUM, _tableDef);
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FILETYPENUM, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly IntegerColumn EXTRAINFO1 = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTRAINFO1, _tableDef);
            /// <summary>
            /// Lists the eleven columns in the same order as columnArray in initTableDef and as the
            /// map action in InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EXTERNALEVENTNUM, USERNUM, ITEMNUM, ACTIONNUM, SUBACTIONNUM, EVENTSOURCE, EVENTDATE, REVISIONNUM, FILETYPENUM, FLAGS, EXTRAINFO1 });
        }
        /// <summary>
        /// Defines the columns in a database table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These constants feed both the ColumnDefinition entries and the typed columns, so
            /// each value must be the exact database column name.
            /// </summary>
            public const string EXTERNALEVENTNUM = "externaleventnum";
            public const string USERNUM = "usernum";
            public const string ITEMNUM = "itemnum";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string EVENTSOURCE = "eventsource";
            public const string EVENTDATE = "eventdate";
            public const string REVISIONNUM = "revisionnum";
            public const string FILETYPENUM = "filetypenum";
            public const string FLAGS = "flags";
            public const string EXTRAINFO1 = "extrainfo1";
        }
        
        public static string TableName
        {
            get { 
                if(_tableName == null)
                {
                    // The type name is "externalevents", the same as the literal passed to
                    // TableDefinition. Renaming the class would change this value but not the
                    // definition.
                    _tableName = typeof(externalevents).Name;
                }
                return _tableName; 
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action captures this instance's fields by ref. Values the mapper loads land
            // straight in the fields, without going through the property setters or
            // setFieldIfDifferent.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _externaleventnum, Columns.EXTERNALEVENTNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
                objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
                objectMapper.MapColumn(ref _eventsource, Columns.EVENTSOURCE);
                // Pairs the DateTime field with the DateTime column. Every other pairing here is
                // long to IntegerColumn.
                objectMapper.MapColumn(ref _eventdate, Columns.EVENTDATE);
                objectMapper.MapColumn(ref _revisionnum, Columns.REVISIONNUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _extrainfo1, Columns.EXTRAINFO1);
            });
        }

        /// <summary>
        ///  Sets the MaxnumKey for this external event if its value is 0.
        /// </summary>
        /// <param name="dataSourceName">The DataSource Name.</param>
        /// <exception cref="InvalidOperationException">Thrown if attempting to generate
        /// a key when a transaction is in progress.<see cref="KeyGenerator.GenerateLegacyKey"/>
        ///</exception>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A nonzero key, whether loaded from the database or set by a caller, is left alone.
            // Example: the first call on a new row with key 0 stores the generated value N. A
            // second call sees N, not 0, and returns without asking for another key.
            if (externaleventnum == 0)
            {
                // LegacyKeys.ExternalEventNum selects the counter to draw from. Assigning through
                // the property rather than the field records the change like any other property
                // edit.
                externaleventnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExternalEventNum);
            }
        }

        /// <summary>
		/// Indicates whether to use non-standard key generation,
		/// such as rsvat, rsseq. If this is set to true, this class must
		/// override the SetMaxnumKey(string dataSourceName) method
		/// to provide the non-standard logic. 
		/// </summary>
        /// <value>
		/// True if to use non-standard key generation.
        /// </value>
		/// <returns>bool</returns>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // Each Property string must equal a private field name above, e.g. "_eventdate". Only
            // the first column is primary and carries a nonzero MaxNumKey; every other entry has
            // IsPrimary false and MaxNumKey 0.
            ColumnDefinition[] columnArray = new ColumnDefinition[] {
				new ColumnDefinition(ColumnNames.EXTERNALEVENTNUM, DataType.Integer)
					{Property = "_externaleventnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 383},
				new ColumnDefinition(ColumnNames.USERNUM, DataType.Integer)
					{Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer)
					{Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.ACTIONNUM, DataType.Integer)
					{Property = "_actionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.SUBACTIONNUM, DataType.Integer)
					{Property = "_subactionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.EVENTSOURCE, DataType.Integer)
					{Property = "_eventsource", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.EVENTDATE, DataType.DateTime)
					{Property = "_eventdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.REVISIONNUM, DataType.Integer)
					{Property = "_revisionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.FILETYPENUM, DataType.Integer)
					{Property = "_filetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer)
					{Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition(ColumnNames.EXTRAINFO1, DataType.Integer)
					{Property = "_extrainfo1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
			};
            // The single index, externalevents1, covers only columnArray[0], the primary key.
            // IsUnique makes it reject two rows with the same externaleventnum. It is placed in
            // DbSpace.Data, like the table.
            IndexDefinition[] indexArray = new IndexDefinition[] {
				new IndexDefinition("externalevents1", new ColumnDefinition[] { columnArray[0] }, DbSpace.Data) {IsUnique = true}
			};

            // Binds the table name, the column and index arrays, the storage space and the CLR
            // type into the one definition that GetTableDefinition and Columns use. The final
            // string argument is passed through as it stands.
            return new TableDefinition("externalevents", columnArray, indexArray, DbSpace.Data, typeof(externalevents), "dranerel");
        }
        #endregion
    }
}
