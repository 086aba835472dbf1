using System;
using Meldanix.ADCU;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;
using FenteLor.Common;
using Microsoft.Extensions.Logging;

using ObjInt = System.Int64;
using Int = System.Int64;
using Dbl = System.Double;
using Money = System.Decimal;

namespace FenteLor
{
    /// <summary>
    /// Representation of database table eplanprojstate
    /// </summary>
    [Serializable]
    public sealed class eplanprojstate : DataObject
    {
        #region Static Methods
        /// <summary>
        /// Initialize the table definition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Builds the schema once per type, when the static field _tableDef is initialized. The
            // column order here is the order the mapping and All lists repeat.
            ColumnDefinition[] c = new ColumnDefinition[5];
            // Only the key column gets a nonzero MaxNumKey. Every other column keeps 0.
            c[0] = new ColumnDefinition("epprojstatenum", DataType.INTEGER);
            // Property names the private backing field. Renaming the field without changing this
            // string breaks the link between column and field.
            c[0].Property = "_epprojstatenum";
            c[0].IsPrimary = true;
            // The key is not database-generated. SetMaxnumKey fills it in before the row is
            // written.
            c[0].IsIdentity = false;
            c[0].MaxNumKey = 1407;
            c[1] = new ColumnDefinition("epprojectnum", DataType.INTEGER);
            c[1].Property = "_epprojectnum";
            c[1].IsPrimary = false;
            c[1].IsIdentity = false;
            c[1].MaxNumKey = 0;
            c[2] = new ColumnDefinition("eventdate", DataType.DATE);
            c[2].Property = "_eventdate";
            c[2].IsPrimary = false;
            c[2].IsIdentity = false;
            c[2].MaxNumKey = 0;
            c[3] = new ColumnDefinition("usernum", DataType.INTEGER);
            c[3].Property = "_usernum";
            c[3].IsPrimary = false;
            c[3].IsIdentity = false;
            c[3].MaxNumKey = 0;
            c[4] = new ColumnDefinition("eplogactionnum", DataType.INTEGER);
            c[4].Property = "_eplogactionnum";
            c[4].IsPrimary = false;
            c[4].IsIdentity = false;
            c[4].MaxNumKey = 0;
            // Two indexes: a unique one on the key and a lookup one on the project number.
            IndexDefinition[] i = new IndexDefinition[2];
            i[0] = new IndexDefinition("eplanprojstate1",
                new ColumnDefinition[] { c[0] }, DbSpace.DATA);
            // Uniqueness rests on the key column alone.
            i[0].IsUnique = true;
            // IsUnique is not set here, so many state rows may share one project number.
            i[1] = new IndexDefinition("eplanprojstate2",
                new ColumnDefinition[] { c[1] }, DbSpace.DATA);
            // The table name string matches the class name, which is what TableName returns.
            return new TableDefinition("eplanprojstate", c, i,
                DbSpace.DATA, typeof(eplanprojstate), "dranerel");
        }

        /// <summary>
        /// Hands the data layer the single shared definition instead of rebuilding it for each
        /// instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Properties
        public long epprojstatenum
        {
            get { return _epprojstatenum; }
            // Writes only through setFieldIfDifferent, passing the column name. That string must
            // match the column name given in initTableDef.
            set { setFieldIfDifferent(ref _epprojstatenum, value, "epprojstatenum"); }
        }
        public long epprojectnum
        {
            get { return _epprojectnum; }
            set { setFieldIfDifferent(ref _epprojectnum, value, "epprojectnum"); }
        }
        public System.DateTime eventdate
        {
            get { return _eventdate; }
            set { setFieldIfDifferent(ref _eventdate, value, "eventdate"); }
        }
        public long usernum
        {
            get { return _usernum; }
            set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
        }
        public long eplogactionnum
        {
            get { return _eplogactionnum; }
            set { setFieldIfDifferent(ref _eplogactionnum, value, "eplogactionnum"); }
        }
        public static string TableName
        {
            get
            {
                // Lazily caches the class name. Because the class is named after the table, this
                // equals the table name.
                if (_tableName == null)
                    _tableName = typeof(eplanprojstate).Name;
                return _tableName;
            }
        }
        #endregion

        #region Columns Var
        #endregion

        #region Member Variables
        private long _epprojstatenum;
        private long _epprojectnum;
        /// <summary>
        /// The date starts at the library default rather than DateTime.MinValue, so an unset date
        /// carries that default.
        /// </summary>
        private System.DateTime _eventdate = Default.ONBASE_DEFAULT_DATETIME;
        private long _usernum;
        private long _eplogactionnum;

        /// <summary>
        /// Static, so it is never part of an instance's serialized state. It is rebuilt by the type
        /// initializer in each process.
        /// </summary>
        [NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor for the eplanprojstate object.
        /// </summary>
        public eplanprojstate()
        {
        }
        #endregion

        #region ColumnBuilder
        /// <summary>
        /// Set the mapping of class member variables to database columns using the DatabaseColumnBuilder object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Maps each backing field by reference to its column, in the same order as the column
            // definitions.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _epprojstatenum, eplanprojstate.Columns.EPPROJSTATENUM);
                objectMapper.MapColumn(ref _epprojectnum, eplanprojstate.Columns.EPPROJECTNUM);
                objectMapper.MapColumn(ref _eventdate, eplanprojstate.Columns.EVENTDATE);
                objectMapper.MapColumn(ref _usernum, eplanprojstate.Columns.USERNUM);
                objectMapper.MapColumn(ref _eplogactionnum, eplanprojstate.Columns.EPLOGACTIONNUM);
            });
        }
        #endregion

        #region DataObject members
        /// <summary>
        /// Assign a key to this entity using the KeyGenerator
        /// </summary>
         public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key yet. An existing key is kept, so calling this twice does not draw
            // a second key.
            if (epprojstatenum == 0)
            {
                // Draws the next value from the legacy counter for this table, in the given data
                // source.
                epprojstatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EpProjStateNum);
            }
        }

        /// <summary>
        /// This entity should let the data layer use the standard key generation method.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // False keeps the standard path, under which the data layer calls SetMaxnumKey.
            get { return false; }
        }
        #endregion

        #region define columns
        /// <summary>
        /// Data source column definitions.  Use these to reference the columns in query objects.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column for db column epprojstatenum
            /// </summary>
            public static readonly IntegerColumn EPPROJSTATENUM = DatabaseColumn.Create<IntegerColumn>("epprojstatenum", _tableDef);
            /// <summary>
            /// Column for db column epprojectnum
            /// </summary>
            public static readonly IntegerColumn EPPROJECTNUM = DatabaseColumn.Create<IntegerColumn>("epprojectnum", _tableDef);
            /// <summary>
            /// Column for db column eventdate
            /// </summary>
            public static readonly DateTimeColumn EVENTDATE = DatabaseColumn.Create<DateTimeColumn>("eventdate", _tableDef);
            /// <summary>
            /// Column for db column usernum
            /// </summary>
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            /// <summary>
            /// Column for db column eplogactionnum
            /// </summary>
            public static readonly IntegerColumn EPLOGACTIONNUM = DatabaseColumn.Create<IntegerColumn>("eplogactionnum", _tableDef);

			/// <summary>
			/// Groups every column in definition order. Keep it in step when a column is added or
			/// removed.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(EPPROJSTATENUM, EPPROJECTNUM, EVENTDATE, USERNUM, EPLOGACTIONNUM);
        }

        /// <summary>
        /// Column names for eplanprojstate.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Name for db column epprojstatenum
            /// </summary>
            public const string EPPROJSTATENUM = "epprojstatenum";
            /// <summary>
            /// Name for db column epprojectnum
            /// </summary>
            public const string EPPROJECTNUM = "epprojectnum";
            /// <summary>
            /// Name for db column eventdate
            /// </summary>
            public const string EVENTDATE = "eventdate";
            /// <summary>
            /// Name for db column usernum
            /// </summary>
            public const string USERNUM = "usernum";
            /// <summary>
            /// Name for db column eplogactionnum
            /// </summary>
            public const string EPLOGACTIONNUM = "eplogactionnum";
        }
        #endregion

    }

}
