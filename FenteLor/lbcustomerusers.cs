using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{
    /// <summary>
    /// Summary description for lbcustomerusers.
    /// </summary>
    /// <remarks>
    /// Table: lbcustomerusers
    /// </remarks>
    [Serializable()]
    public sealed class lbcustomerusers : DataObject 
    {
        // Private fields

        private long _customernum	= 0;
        /// <summary>
        /// Part of the composite primary key with customernum. It defaults to the library default
        /// string rather than null.
        /// </summary>
        private string _externaluserid	= Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// CHAR(30), the same width as externaluserid. Longer values will not fit the column.
        /// </summary>
        private string _externalusername	= Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Plain integer column. This class gives no meaning to individual bits.
        /// </summary>
        private long _flags	= 0;
        private static string _tableName;

        // This method allows the record to return to the base the
        // definition that it refers to.

        protected internal override TableDefinition GetTableDefinition()
        {
            // Shared static definition; every instance returns the same object.
            return _tableDef;
        }

        public static class Columns
        {
            public static readonly IntegerColumn CUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>("customernum", _tableDef);
            public static readonly CharColumn EXTERNALUSERID = DatabaseColumn.Create<CharColumn>("externaluserid", _tableDef);
            public static readonly CharColumn EXTERNALUSERNAME = DatabaseColumn.Create<CharColumn>("externalusername", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// The column order here matches initTableDef and the map action. Keep all three in
            /// step when columns change.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { CUSTOMERNUM, EXTERNALUSERID, EXTERNALUSERNAME, FLAGS });
        }

        public static class ColumnNames
        {
            public const string CUSTOMERNUM = "customernum";
            public const string EXTERNALUSERID = "externaluserid";
            public const string EXTERNALUSERNAME = "externalusername";
            public const string FLAGS = "flags";
        }

        // Constructors
        public lbcustomerusers()
        {
        }

        // The definition of this table

		// IMPORTANT: This must be a field (not a property) so the serialization works properly.

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Public Properties

        public long customernum
        {
            get
            {
				return _customernum;
            }
            set
            {
				// The column name passed here must match the definition in initTableDef.
				setFieldIfDifferent(ref _customernum, value, "customernum");
            }
        }

        public string externaluserid
        {
            get
            {
				return _externaluserid;
            }
            set
            {
				setFieldIfDifferent(ref _externaluserid, value, "externaluserid");
            }
        }

        public string externalusername
        {
            get
            {
				return _externalusername;
            }
            set
            {
				setFieldIfDifferent(ref _externalusername, value, "externalusername");
            }
        }

        public long flags
        {
            get
            {
				return _flags;
            }
            set
            {
				setFieldIfDifferent(ref _flags, value, "flags");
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
					// Yields "lbcustomerusers", which must stay equal to the literal table name
					// below.
					_tableName = typeof(lbcustomerusers).Name;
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
                // The mapper writes the fields by ref and skips the property setters.
                objectMapper.MapColumn(ref _customernum, Columns.CUSTOMERNUM);
                objectMapper.MapColumn(ref _externaluserid, Columns.EXTERNALUSERID);
                objectMapper.MapColumn(ref _externalusername, Columns.EXTERNALUSERNAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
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
				new ColumnDefinition("customernum", DataType.INTEGER) { Property = "_customernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("externaluserid", DataType.CHAR, 30) { Property = "_externaluserid", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("externalusername", DataType.CHAR, 30) { Property = "_externalusername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("flags", DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};

			// Define this table's indices

			var indices = new IndexDefinition[]
			{
				new IndexDefinition("lbcustomerusers1", new ColumnDefinition[] { columns[0] }, DbSpace.TABLE)
			};

            // Define this table

			var tableName = "lbcustomerusers";
			// The only index covers columns[0], customernum alone. Lookups by externaluserid alone
			// are not served by it.
			var tableSpace = DbSpace.TABLE;
			// externaluserid is CHAR(30) here and in lbdatasetxuser. A width change should be made
			// in both tables together.
			return new TableDefinition(tableName, columns, indices, tableSpace, typeof(lbcustomerusers), "dranerel");
        }
    }
}
