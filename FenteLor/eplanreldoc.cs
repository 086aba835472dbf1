/*
 * Maps one row of the eplanreldoc table onto a serializable DataObject: two document numbers, a
 * relation type, a flags value and a creation date. initTableDef builds one shared table
 * definition with five columns and one index. GetTableDefinition hands that instance to the base
 * class, and the nested Columns class creates typed column handles against it. InitializeColumns
 * binds each private field to its handle, while the public properties pass every change through
 * the base setFieldIfDifferent. No column is primary and SetMaxnumKey does nothing, so callers
 * must supply every value themselves.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    #region DataObject
    [Serializable()]
    public sealed class eplanreldoc : DataObject
    {
        #region Table Definition Methods
        #region TableDefinition Initialization
        /// <summary>
        /// Built once during type initialization and shared by all instances. The Columns handles
        /// read this field, and that first read runs this class's static initializer, so they never
        /// see it null.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Column Definitions
        private long _eplandocnum;
        private long _eplanreldocnum;
        private long _epreltype;
        private long _flags;
        #endregion

        #region Datatype-Specific Column Definitions
        /// <summary>
        /// Starts from the shared default date constant rather than the DateTime default, so a row
        /// whose date is never set carries that constant.
        /// </summary>
        private DateTime _datecreated = Common.Default.ONBASE_DEFAULT_DATETIME;
        #endregion
        #endregion

        #region Public Properties
        #region Column Properties
        #region Primitive-Typed Column Properties
        public long eplandocnum
        {
            get { return _eplandocnum; }
            // Passes the field by reference together with the new value and the column name, and
            // leaves the comparison and any change handling to the base class. The name string
            // must match the column name used in initTableDef.
            set { setFieldIfDifferent(ref _eplandocnum, value, "eplandocnum"); }
        }

        public long eplanreldocnum
        {
            get { return _eplanreldocnum; }
            set { setFieldIfDifferent(ref _eplanreldocnum, value, "eplanreldocnum"); }
        }

        public long epreltype
        {
            get { return _epreltype; }
            set { setFieldIfDifferent(ref _epreltype, value, "epreltype"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        #endregion

        #region DateTime Column Properties
        public DateTime datecreated
        {
            get { return _datecreated; }
            set { setFieldIfDifferent(ref _datecreated, value, "datecreated"); }
        }
        #endregion
        #endregion

        #region Helpers
        private static string _tableName;
        /// <summary>
        /// Filled on first read from the class name, which yields the same text initTableDef passes
        /// as the table name. Renaming the class would change this value but not the table
        /// definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(eplanreldoc).Name;
                }
                return _tableName;
            }
        }
        #endregion
        #endregion

        #region Method Implementations
        #region InitializeColumns
        /// <remarks>
        /// This method should contain the logic of mapping column values to fields.
        /// This logic will be evaluated in both setting and getting the field values.
        /// 
        /// This method should not be called explicitly.
        /// </remarks>
        /// <param name="builder">The <see cref="DatabaseColumnBuilder" /> to use to initialize the columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper receives each field by reference, so anything it writes bypasses
            // setFieldIfDifferent. The mapping order follows the column array in initTableDef.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _eplandocnum, eplanreldoc.Columns.EPLANDOCNUM);
                objectMapper.MapColumn(ref _eplanreldocnum, eplanreldoc.Columns.EPLANRELDOCNUM);
                objectMapper.MapColumn(ref _epreltype, eplanreldoc.Columns.EPRELTYPE);
                objectMapper.MapColumn(ref _flags, eplanreldoc.Columns.FLAGS);
                objectMapper.MapColumn(ref _datecreated, eplanreldoc.Columns.DATECREATED);
            });
        }
        #endregion

        #region SetMaxnumKey
        /// <summary>
        /// Left empty because no column is primary and every MaxNumKey is 0, so there is no key to
        /// fill in.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <returns>If non-standard key set, this returns true, otherwise false.</returns>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion
        #endregion

        #region Static Methods


        #region initTableDef
        internal static TableDefinition initTableDef()
        {
            // Array positions fix the column order, and the index below picks its columns by
            // position, so reordering entries changes what it covers. Each Property string spells
            // the backing field exactly as declared and must be kept in step if a field is
            // renamed.
            ColumnDefinition[] columns = new ColumnDefinition[5];
            columns[0] = new ColumnDefinition("eplandocnum", DataType.Long);
            columns[0].Property = "_eplandocnum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("eplanreldocnum", DataType.Long);
            columns[1].Property = "_eplanreldocnum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("epreltype", DataType.Long);
            columns[2].Property = "_epreltype";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("flags", DataType.Long);
            columns[3].Property = "_flags";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("datecreated", DataType.DateTime);
            columns[4].Property = "_datecreated";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;

            IndexDefinition[] indexes = new IndexDefinition[1];
            // Covers eplandocnum then eplanreldocnum. IsUnique is never set, so this definition
            // allows the same document pair to appear in several rows.
            indexes[0] = new IndexDefinition("eplanreldoc1", new ColumnDefinition[] {columns[0],columns[1]}, DbSpace.DATA);


            // The table name here must match the spellings used by TableName, the Columns handles
            // and the ColumnNames constants.
            return new TableDefinition("eplanreldoc", columns, indexes, DbSpace.DATA, typeof(eplanreldoc), "dranerel");
        }
        #endregion
        #endregion

        #region Constructors
        public eplanreldoc()
            : base() { }
        #endregion

        #region Columns and ColumnNames Implementation
        /// <summary>
        /// Each handle is created from _tableDef by column name, so every name must exist in
        /// initTableDef. All lists the five handles in table order.
        /// </summary>
        public static class Columns
        {
            public readonly static Meldanix.Data.IntegerColumn EPLANDOCNUM =
                DatabaseColumn.Create<IntegerColumn>("eplandocnum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn EPLANRELDOCNUM =
                DatabaseColumn.Create<IntegerColumn>("eplanreldocnum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn EPRELTYPE =
                DatabaseColumn.Create<IntegerColumn>("epreltype", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn FLAGS =
                DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public readonly static Meldanix.Data.DateTimeColumn DATECREATED =
                DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);

            public readonly static Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                EPLANDOCNUM,
                EPLANRELDOCNUM,
                EPRELTYPE,
                FLAGS,
                DATECREATED,
            });
        }

        /// <summary>
        /// The same column spellings as compile-time constants, for code that needs a name rather
        /// than a handle.
        /// </summary>
        public static class ColumnNames
        {
            public const string EPLANDOCNUM = "eplandocnum";
            public const string EPLANRELDOCNUM = "eplanreldocnum";
            public const string EPRELTYPE = "epreltype";
            public const string FLAGS = "flags";
            public const string DATECREATED = "datecreated";
        }

        #endregion
    }
    #endregion
}
