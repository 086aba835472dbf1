/*
 * Maps one row of the rcmhostsystem table onto a serializable DataObject with a numeric key, a
 * host name and four integer settings: detailposting, defaultsystem, active and qualifydenials. A
 * static TableDefinition built once by initTableDef is shared by GetTableDefinition, the Columns
 * class and two indexes. InitializeColumns links every private field by reference to its column
 * for the data layer. SetMaxnumKey gives a new object a key from KeyGenerator only while its key
 * is still zero.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;


namespace FenteLor
{
    [Serializable]
    public sealed class rcmhostsystem : DataObject
    {
        #region Private Fields
        /// <summary>
        /// Primary key; 0 is the value SetMaxnumKey takes to mean that no key has been assigned
        /// yet.
        /// </summary>
        private Int64 _rcmhostsystemnum;
        /// <summary>
        /// Starts at Default.ONBASE_DEFAULT_STRING instead of null. The four Int64 fields below
        /// start at 0.
        /// </summary>
        private String _rcmhostname = Default.ONBASE_DEFAULT_STRING;
        private Int64 _detailposting;
        private Int64 _defaultsystem;
        private Int64 _active;
        private Int64 _qualifydenials;
        /// <summary>
        /// Cache for TableName; once set, it is never reset.
        /// </summary>
        private static String _tableName;
        #endregion // Private Fields

        /// <summary>
        /// Returns the one static definition shared by every instance and by the Columns class.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #region Public Properties

        public Int64 rcmhostsystemnum
        {
            get { return _rcmhostsystemnum; }
            set { setFieldIfDifferent<Int64>(ref _rcmhostsystemnum, value, nameof(rcmhostsystemnum)); }
        }

        public String rcmhostname
        {
            get { return _rcmhostname; }
            set { setFieldIfDifferent<String>(ref _rcmhostname, value, nameof(rcmhostname)); }
        }

        public Int64 detailposting
        {
            get { return _detailposting; }
            set { setFieldIfDifferent<Int64>(ref _detailposting, value, nameof(detailposting)); }
        }

        public Int64 defaultsystem
        {
            get { return _defaultsystem; }
            set { setFieldIfDifferent<Int64>(ref _defaultsystem, value, nameof(defaultsystem)); }
        }

        public Int64 active
        {
            get { return _active; }
            set { setFieldIfDifferent<Int64>(ref _active, value, nameof(active)); }
        }

        public Int64 qualifydenials
        {
            get { return _qualifydenials; }
            set { setFieldIfDifferent<Int64>(ref _qualifydenials, value, nameof(qualifydenials)); }
        }

        #endregion // Public Properties

        #region Public Static Properties

        public static String TableName
        {
            get
            {

                // The first read stores typeof(rcmhostsystem).Name, which is "rcmhostsystem". If
                // two threads race here, both write that same value.
                if (_tableName == null)
                {
                    _tableName = typeof(rcmhostsystem).Name;
                }
                return _tableName;
            }
        }

        #endregion // Public Static Properties

        #region DataObject Implementation

        /// <summary>
        /// All six fields are mapped by ref in the same order as Columns. Any field left out of
        /// this list would keep its default when a row is loaded.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
                objectMapper.MapColumn(ref _rcmhostname, Columns.RCMHOSTNAME);
                objectMapper.MapColumn(ref _detailposting, Columns.DETAILPOSTING);
                objectMapper.MapColumn(ref _defaultsystem, Columns.DEFAULTSYSTEM);
                objectMapper.MapColumn(ref _active, Columns.ACTIVE);
                objectMapper.MapColumn(ref _qualifydenials, Columns.QUALIFYDENIALS);
            });
        }

        /// <summary>
        /// Only a zero key is replaced. For example, an object loaded with rcmhostsystemnum 5 keeps
        /// 5, while a new object with 0 gets a generated key, and calling again does not replace
        /// it.
        /// </summary>
        public override void SetMaxnumKey(String dataSourceName)
        {
            if (this.rcmhostsystemnum == 0)
                rcmhostsystemnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementHostSystemNum);
        }
        #endregion // DataObject Implementation

        #region Class Overrides


        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #endregion // Class Overrides

        #region Columns Class
        /// <summary>
        /// Each column is created against _tableDef. Touching that field runs the outer type's
        /// static initializer, so initTableDef has finished before these columns exist.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RCMHOSTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("rcmhostsystemnum", _tableDef);
            public static readonly CharColumn RCMHOSTNAME = DatabaseColumn.Create<CharColumn>("rcmhostname", _tableDef);
            public static readonly IntegerColumn DETAILPOSTING = DatabaseColumn.Create<IntegerColumn>("detailposting", _tableDef);
            public static readonly IntegerColumn DEFAULTSYSTEM = DatabaseColumn.Create<IntegerColumn>("defaultsystem", _tableDef);
            public static readonly IntegerColumn ACTIVE = DatabaseColumn.Create<IntegerColumn>("active", _tableDef);
            public static readonly IntegerColumn QUALIFYDENIALS = DatabaseColumn.Create<IntegerColumn>("qualifydenials", _tableDef);
            /// <summary>
            /// Holds all six columns in the same order as columnDefs, from the key through
            /// qualifydenials.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMHOSTSYSTEMNUM, RCMHOSTNAME, DETAILPOSTING, DEFAULTSYSTEM, ACTIVE, QUALIFYDENIALS });
        }
        #endregion // Columns Class

        #region ColumnNames Class
        /// <summary>
        /// These plain string constants must stay equal to the names used in Columns and
        /// initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const String RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
            public const String RCMHOSTNAME = "rcmhostname";
            public const String DETAILPOSTING = "detailposting";
            public const String DEFAULTSYSTEM = "defaultsystem";
            public const String ACTIVE = "active";
            public const String QUALIFYDENIALS = "qualifydenials";
        }
        #endregion // ColumnNames Class

        #region Constructor
        public rcmhostsystem()
        {
        }
        #endregion // Constructor

        /// <summary>
        /// Builds the six-column schema. Each Property string names a private field exactly, so a
        /// field rename must be copied here as well.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] columnDefs = new ColumnDefinition[6];
            columnDefs[0] = new ColumnDefinition("rcmhostsystemnum", DataType.INTEGER);
            columnDefs[0].Property = "_rcmhostsystemnum";
            // The key is marked primary but not identity, so the value comes from SetMaxnumKey
            // rather than from the database.
            columnDefs[0].IsPrimary = true;
            columnDefs[0].IsIdentity = false;
            columnDefs[0].MaxNumKey = 967;
            // The host name is a fixed-length string column of 80, wider than any other string
            // column in these two tables.
            columnDefs[1] = new ColumnDefinition("rcmhostname", DataType.StringFixedLength, 80L);
            columnDefs[1].Property = "_rcmhostname";
            columnDefs[1].IsPrimary = false;
            columnDefs[1].IsIdentity = false;
            columnDefs[1].MaxNumKey = 0;
            // The four settings columns are plain INTEGER values with no key numbering, so
            // MaxNumKey is 0 for each of them.
            columnDefs[2] = new ColumnDefinition("detailposting", DataType.INTEGER);
            columnDefs[2].Property = "_detailposting";
            columnDefs[2].IsPrimary = false;
            columnDefs[2].IsIdentity = false;
            columnDefs[2].MaxNumKey = 0;
            columnDefs[3] = new ColumnDefinition("defaultsystem", DataType.INTEGER);
            columnDefs[3].Property = "_defaultsystem";
            columnDefs[3].IsPrimary = false;
            columnDefs[3].IsIdentity = false;
            columnDefs[3].MaxNumKey = 0;
            columnDefs[4] = new ColumnDefinition("active", DataType.INTEGER);
            columnDefs[4].Property = "_active";
            columnDefs[4].IsPrimary = false;
            columnDefs[4].IsIdentity = false;
            columnDefs[4].MaxNumKey = 0;
            columnDefs[5] = new ColumnDefinition("qualifydenials", DataType.INTEGER);
            columnDefs[5].Property = "_qualifydenials";
            columnDefs[5].IsPrimary = false;
            columnDefs[5].IsIdentity = false;
            columnDefs[5].MaxNumKey = 0;

            IndexDefinition[] indexDefs = new IndexDefinition[2];
            // The first index is unique on the key column alone.
            indexDefs[0] = new IndexDefinition("rcmhostsystem1", new ColumnDefinition[] { columnDefs[0] }, DbSpace.DataName);
            indexDefs[0].IsUnique = true;
            // A second index covers rcmhostname. IsUnique is not set on it, unlike the key index,
            // so this code does not mark host names as unique.
            indexDefs[1] = new IndexDefinition("rcmhostsystem2", new ColumnDefinition[] { columnDefs[1] }, DbSpace.DataName);

            // The table name, the data space and the mapped type given here are the same values
            // that TableName and Columns work with.
            return new TableDefinition("rcmhostsystem", columnDefs, indexDefs, DbSpace.DataName, typeof(rcmhostsystem), "dranerel");
        }

        /// <summary>
        /// Created once when the type initializes. Columns reads this field, so Columns always
        /// depends on it being set first.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

    }
}
