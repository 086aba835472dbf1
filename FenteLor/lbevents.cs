using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{
    /// <summary>
    /// Summary description for lbevents.
    /// </summary>
    /// <remarks>
    /// Table: lbevents
    /// Primary key: lbeventnum
    /// </remarks>
    [Serializable()]
    public sealed class lbevents : DataObject 
    {
        // Private fields

        private long _lbeventnum	= 0;
        /// <summary>
        /// Separate from lbeventnum, the generated row key. This column is an ordinary integer that
        /// the caller supplies.
        /// </summary>
        private long _lbeventcode	= 0;
        /// <summary>
        /// CHAR(250), defaulting to the library default string rather than null.
        /// </summary>
        private string _lbeventdesc	= Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        // This method allows the record to return to the base the
        // definition that it refers to.

        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the single static definition shared by all instances.
            return _tableDef;
        }

        public static class Columns
        {
            public static readonly IntegerColumn LBEVENTNUM = DatabaseColumn.Create<IntegerColumn>("lbeventnum", _tableDef);
            public static readonly IntegerColumn LBEVENTCODE = DatabaseColumn.Create<IntegerColumn>("lbeventcode", _tableDef);
            public static readonly CharColumn LBEVENTDESC = DatabaseColumn.Create<CharColumn>("lbeventdesc", _tableDef);
            /// <summary>
            /// Column order matches initTableDef and the map action. Change all three together.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { LBEVENTNUM, LBEVENTCODE, LBEVENTDESC });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Must match the names in initTableDef.
            /// </summary>
            public const string LBEVENTNUM = "lbeventnum";
            public const string LBEVENTCODE = "lbeventcode";
            public const string LBEVENTDESC = "lbeventdesc";
        }

        // Constructors
        public lbevents()
        {
        }

        // The definition of this table

		// IMPORTANT: This must be a field (not a property) so the serialization works properly.

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Public Properties

        public long lbeventnum
        {
            get
            {
				return _lbeventnum;
            }
            set
            {
				// The third argument names the column and must equal ColumnNames.LBEVENTNUM.
				setFieldIfDifferent(ref _lbeventnum, value, "lbeventnum");
            }
        }

        public long lbeventcode
        {
            get
            {
				return _lbeventcode;
            }
            set
            {
				setFieldIfDifferent(ref _lbeventcode, value, "lbeventcode");
            }
        }
        public string lbeventdesc
        {
            get
            {
				return _lbeventdesc;
            }
            set
            {
				setFieldIfDifferent(ref _lbeventdesc, value, "lbeventdesc");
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
					// Resolves to "lbevents", matching the table name literal below.
					_tableName = typeof(lbevents).Name;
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
                // The mapper writes the fields by ref without going through the setters.
                objectMapper.MapColumn(ref _lbeventnum, Columns.LBEVENTNUM);
                objectMapper.MapColumn(ref _lbeventcode, Columns.LBEVENTCODE);
                objectMapper.MapColumn(ref _lbeventdesc, Columns.LBEVENTDESC);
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
            // Generate key if not specified by user.
            if (lbeventnum == 0)
            {
				// Runs only while lbeventnum is 0. An explicitly assigned key is left as is.
				// Set through the property so the new key is tracked like other edits.
				lbeventnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LBEvents);
            }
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
				new ColumnDefinition("lbeventnum", DataType.INTEGER) { Property = "_lbeventnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 123 },
				new ColumnDefinition("lbeventcode", DataType.INTEGER) { Property = "_lbeventcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("lbeventdesc", DataType.CHAR, 250) { Property = "_lbeventdesc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// This table has no secondary indexes. An empty array is passed rather than null.
			var indices = new IndexDefinition[0];
            // Define this table

			var tableName = "lbevents";
			var tableSpace = DbSpace.TABLE;
			// Only lbeventnum has a nonzero MaxNumKey, which marks it as the generated key.
			return new TableDefinition(tableName, columns, indices, tableSpace, typeof(lbevents), "dranerel");
        }
    }
}
