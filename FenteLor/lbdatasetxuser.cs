using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{
    /// <summary>
    /// Summary description for lbdatasetxuser.
    /// </summary>
    /// <remarks>
    /// Table: lbdatasetxuser
    /// </remarks>
    [Serializable()]
    public sealed class lbdatasetxuser : DataObject 
    {
        // Private fields

        private string _externaluserid	= Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Together with externaluserid it forms the composite key. The value is expected to be an
        /// existing lbdataset key, since nothing here generates one.
        /// </summary>
        private long _lbkeyvaluenum	= 0;
        /// <summary>
        /// Plain integer column. No bit meanings are defined in this class.
        /// </summary>
        private long _userprivilege0	= 0;
        private static string _tableName;

        // This method allows the record to return to the base the
        // definition that it refers to.

        protected internal override TableDefinition GetTableDefinition()
        {
            // Shared static definition; the same object is returned for every instance.
            return _tableDef;
        }

        public static class Columns
        {
            public static readonly CharColumn EXTERNALUSERID = DatabaseColumn.Create<CharColumn>("externaluserid", _tableDef);
            public static readonly IntegerColumn LBKEYVALUENUM = DatabaseColumn.Create<IntegerColumn>("lbkeyvaluenum", _tableDef);
            public static readonly IntegerColumn USERPRIVILEGE0 = DatabaseColumn.Create<IntegerColumn>("userprivilege0", _tableDef);
            /// <summary>
            /// Column order must stay the same as initTableDef and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { EXTERNALUSERID, LBKEYVALUENUM, USERPRIVILEGE0 });
        }

        public static class ColumnNames
        {
            public const string EXTERNALUSERID = "externaluserid";
            public const string LBKEYVALUENUM = "lbkeyvaluenum";
            public const string USERPRIVILEGE0 = "userprivilege0";
        }

        // Constructors
        public lbdatasetxuser()
        {
        }

        // The definition of this table

		// IMPORTANT: This must be a field (not a property) so the serialization works properly.

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Public Properties

        public string externaluserid
        {
            get
            {
				return _externaluserid;
            }
            set
            {
				// The column name must match the one defined in initTableDef.
				setFieldIfDifferent(ref _externaluserid, value, "externaluserid");
            }
        }

        public long lbkeyvaluenum
        {
            get
            {
				return _lbkeyvaluenum;
            }
            set
            {
				setFieldIfDifferent(ref _lbkeyvaluenum, value, "lbkeyvaluenum");
            }
        }

        public long userprivilege0
        {
            get
            {
				return _userprivilege0;
            }
            set
            {
				setFieldIfDifferent(ref _userprivilege0, value, "userprivilege0");
            }
        }

		/// <summary>
		/// Gets the table name for the type.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Gives "lbdatasetxuser", which is equal to the table name literal below.
					_tableName = typeof(lbdatasetxuser).Name;
				}

				return _tableName;
			}
		}

		/// <summary>
		/// Defines the schema of the database columns associated
		/// with the object.
		/// </summary>
		/// <remarks>
		/// This uses the "pattern" used elsewhere in .Net where the columns
		/// of the object are enumerated in a delegate function that is triggered
		/// by the map action. This approach avoids using attributes explicitly.
		/// </remarks>
		/// <param name="builder">The column builder.</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Set the map action.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                // Mapped by ref; row loading skips the setters.
                objectMapper.MapColumn(ref _externaluserid, Columns.EXTERNALUSERID);
                objectMapper.MapColumn(ref _lbkeyvaluenum, Columns.LBKEYVALUENUM);
                objectMapper.MapColumn(ref _userprivilege0, Columns.USERPRIVILEGE0);
            });
		}

		/// <summary>
		/// Set the maxnum key as appropriate.
		/// </summary>
		/// <remarks>
		/// This method will set the maxnum key for all necessary keys
		/// in this table. Typically, there will be only one primary
		/// key column whose value will be set to the next available key
		/// from the maxnum space in the table.
		/// </remarks>
		/// <param name="dataSourceName">The data source name.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Gets whether the table uses non-standard key generation.
		/// </summary>
		/// <remarks>
		/// Non-standard key generation means that the table uses something
		/// other than MAXNUM.
		/// </remarks>
		public override bool UseNonStandardKeyGeneration
		{ get { return false; } }

		/// <summary>
		/// Create and module-level initialize the static
		/// <see cref="TableDefinition"/> objects required for this record.
		/// </summary>
		/// <remarks>
		/// This is being done in a static constructor. The resulting task overlaps
		/// some of the effort done in InitializeColumns. The root problem is that
		/// one wants to reference the lbstatus vector defined by InitializeColumns
		/// to build the static table definition, but the static constructor runs
		/// too late to setup that vector (since the initialize columns function is
		/// to be called by the base class constructor).
		/// </remarks>
        internal static TableDefinition initTableDef()
        {
			// Define table columns
			var columns = new ColumnDefinition[]
			{
				new ColumnDefinition("externaluserid", DataType.CHAR, 30) { Property = "_externaluserid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("lbkeyvaluenum", DataType.INTEGER) { Property = "_lbkeyvaluenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("userprivilege0", DataType.INTEGER) { Property = "_userprivilege0", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};

			// Define this table's indices

			var indices = new IndexDefinition[]
			{
				new IndexDefinition("lbdatasetxuser1", new ColumnDefinition[] { columns[0] }, DbSpace.INDEX)
			};
            // Define this table

			var tableName = "lbdatasetxuser";
			// Unlike the other tables here, both this table and its index are placed in
			// DbSpace.INDEX.
			var tableSpace = DbSpace.INDEX;
			// The only index covers columns[0], externaluserid, so finding all data sets for one
			// user uses it. externaluserid is CHAR(30), the same width as in lbcustomerusers.
			return new TableDefinition(tableName, columns, indices, tableSpace, typeof(lbdatasetxuser), "dranerel");
        }
    }
}
