using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{
    /// <summary>
    /// Summary description for lbdataset.
    /// </summary>
    /// <remarks>
    /// Table: lbdataset
    /// Primary key: lbkeyvaluenum
    /// </remarks>
    [Serializable()]
    public sealed class lbdataset : DataObject 
    {
        // Private fields

        private long _lbkeyvaluenum	= 0;
        /// <summary>
        /// Zero means no key yet. SetMaxnumKey replaces it only while it stays 0.
        /// </summary>
        private long _lockboxnum	= 0;
        private long _keytypenum	= 0;
        /// <summary>
        /// CHAR(250) per initTableDef. It defaults to the library default string, never null.
        /// </summary>
        private string _keyvaluechar	= Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        // This method allows the record to return to the base the
        // definition that it refers to.

        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one static definition shared by all instances.
            return _tableDef;
        }

        public static class Columns
        {
            public static readonly IntegerColumn LBKEYVALUENUM = DatabaseColumn.Create<IntegerColumn>("lbkeyvaluenum", _tableDef);
            public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);
            /// <summary>
            /// Same column order as initTableDef and InitializeColumns. Update all three together.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { LBKEYVALUENUM, LOCKBOXNUM, KEYTYPENUM, KEYVALUECHAR });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Must match the column names used in initTableDef.
            /// </summary>
            public const string LBKEYVALUENUM = "lbkeyvaluenum";
            public const string LOCKBOXNUM = "lockboxnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string KEYVALUECHAR = "keyvaluechar";
        }

        // Constructors
        public lbdataset()
        {
        }

        // The definition of this table

		// IMPORTANT: This must be a field (not a property) so the serialization works properly.

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Public Properties

        public long lbkeyvaluenum
        {
            get
            {
				return _lbkeyvaluenum;
            }
            set
            {
				// The third argument names the changed column and must equal
				// ColumnNames.LBKEYVALUENUM.
				setFieldIfDifferent(ref _lbkeyvaluenum, value, "lbkeyvaluenum");
            }
        }

        public long lockboxnum
        {
            get
            {
				return _lockboxnum;
            }
            set
            {
				setFieldIfDifferent(ref _lockboxnum, value, "lockboxnum");
            }
        }

        public long keytypenum
        {
            get
            {
				return _keytypenum;
            }
            set
            {
				setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
            }
        }
        public string keyvaluechar
        {
            get
            {
				return _keyvaluechar;
            }
            set
            {
				setFieldIfDifferent(ref _keyvaluechar, value, "keyvaluechar");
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
					// Resolves to "lbdataset", which matches the table name literal in
					// initTableDef.
					_tableName = typeof(lbdataset).Name;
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
                // Fields are mapped by ref, so loading a row does not pass through the setters.
                objectMapper.MapColumn(ref _lbkeyvaluenum, Columns.LBKEYVALUENUM);
                objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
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
            if (lbkeyvaluenum == 0)
            {
				// The key comes from the LBCustKeyValue legacy key rather than one named after
				// this table. Other tables that use this key space share the same sequence.
				// Assigned through the property so the generated key is recorded as a change.
				lbkeyvaluenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LBCustKeyValue);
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
				new ColumnDefinition("lbkeyvaluenum", DataType.INTEGER) { Property = "_lbkeyvaluenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 132 },
				new ColumnDefinition("lockboxnum", DataType.INTEGER) { Property = "_lockboxnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("keytypenum", DataType.INTEGER) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("keyvaluechar", DataType.CHAR, 250) { Property = "_keyvaluechar", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};

			// Define this table's indices

			var indices = new IndexDefinition[]
			{
				new IndexDefinition("lbdataset1", new ColumnDefinition[] { columns[1] }, DbSpace.TABLE)
			};

            // Define this table

			var tableName = "lbdataset";
			// The single index uses columns[1], lockboxnum, to find data sets by lockbox. The
			// index refers to the column by its array position.
			var tableSpace = DbSpace.TABLE;
			// The primary key column is the only one with a nonzero MaxNumKey.
			return new TableDefinition(tableName, columns, indices, tableSpace, typeof(lbdataset), "dranerel");
        }
    }
}
