using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;


namespace FenteLor
{
    /// <summary>
    /// Summary description for lbcustevents.
    /// </summary>
    /// <remarks>
    /// Table: lbcustevents
    /// Primary key: lbcusteventnum
    /// </remarks>
    [Serializable()]
    public sealed class lbcustevents : DataObject 
    {
        // Private fields

        private long _lbcusteventnum	= 0;
        /// <summary>
        /// Zero marks the key as unassigned. SetMaxnumKey only draws a new key while this is still
        /// 0, so a nonzero value set by a caller is kept.
        /// </summary>
        private long _customernum	= 0;
        private long _lbeventnum	= 0;
        /// <summary>
        /// Starts at the library's default string rather than null, so an unset email is never
        /// null. The column is CHAR(80); initTableDef defines its width.
        /// </summary>
        private string _email	= Default.ONBASE_DEFAULT_STRING;
        private long _lbcusteventtype	= 0;
        private long _lockboxnum	= 0;
        /// <summary>
        /// Filled lazily by TableName. Static, so one value is shared by every instance.
        /// </summary>
        private static string _tableName;

        // This method allows the record to return to the base the
        // definition that it refers to.

        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the shared static definition. Every instance reports the same table, so
            // per-record changes must not touch it.
            return _tableDef;
        }

        public static class Columns
        {
            /// <summary>
            /// Each column handle is created against _tableDef. Reading any of these triggers the
            /// outer type's static setup, so initTableDef has run before the handles are built.
            /// </summary>
            public static readonly IntegerColumn LBCUSTEVENTNUM = DatabaseColumn.Create<IntegerColumn>("lbcusteventnum", _tableDef);
            public static readonly IntegerColumn CUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>("customernum", _tableDef);
            public static readonly IntegerColumn LBEVENTNUM = DatabaseColumn.Create<IntegerColumn>("lbeventnum", _tableDef);
            public static readonly CharColumn EMAIL = DatabaseColumn.Create<CharColumn>("email", _tableDef);
            public static readonly IntegerColumn LBCUSTEVENTTYPE = DatabaseColumn.Create<IntegerColumn>("lbcusteventtype", _tableDef);
            public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>("lockboxnum", _tableDef);
            /// <summary>
            /// Lists the same six columns, in the same order as the column definitions and the map
            /// action. Add any new column in all three places.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { LBCUSTEVENTNUM, CUSTOMERNUM, LBEVENTNUM, EMAIL, LBCUSTEVENTTYPE, LOCKBOXNUM });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These strings must equal the names given in initTableDef. Nothing here checks that
            /// they match.
            /// </summary>
            public const string LBCUSTEVENTNUM = "lbcusteventnum";
            public const string CUSTOMERNUM = "customernum";
            public const string LBEVENTNUM = "lbeventnum";
            public const string EMAIL = "email";
            public const string LBCUSTEVENTTYPE = "lbcusteventtype";
            public const string LOCKBOXNUM = "lockboxnum";
        }

        // Constructors
        public lbcustevents()
        {
        }

        // The definition of this table

		// IMPORTANT: This must be a field (not a property) so the serialization works properly.

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        // Public Properties

        public long lbcusteventnum
        {
            get
            {
				return _lbcusteventnum;
            }
            set
            {
				// The third argument must be the exact column name. It is the same text as
				// ColumnNames.LBCUSTEVENTNUM.
				setFieldIfDifferent(ref _lbcusteventnum, value, "lbcusteventnum");
            }
        }

        public long customernum
        {
            get
            {
				return _customernum;
            }
            set
            {
				setFieldIfDifferent(ref _customernum, value, "customernum");
            }
        }

        public long lbeventnum
        {
            get
            {
				return _lbeventnum;
            }
            set
            {
				setFieldIfDifferent(ref _lbeventnum, value, "lbeventnum");
            }
        }
        public string email
        {
            get
            {
				return _email;
            }
            set
            {
				setFieldIfDifferent(ref _email, value, "email");
            }
        }

        public long lbcusteventtype
        {
            get
            {
				return _lbcusteventtype;
            }
            set
            {
				setFieldIfDifferent(ref _lbcusteventtype, value, "lbcusteventtype");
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

		/// <summary>
		/// Gets the table name for the type.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// The type name is also the table name, "lbcustevents". Renaming the class
					// would change what this returns but not the literal in initTableDef.
					_tableName = typeof(lbcustevents).Name;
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
                // Fields are passed by ref, so the mapper reads and writes the backing fields
                // directly. This bypasses setFieldIfDifferent.
                objectMapper.MapColumn(ref _lbcusteventnum, Columns.LBCUSTEVENTNUM);
                objectMapper.MapColumn(ref _customernum, Columns.CUSTOMERNUM);
                objectMapper.MapColumn(ref _lbeventnum, Columns.LBEVENTNUM);
                objectMapper.MapColumn(ref _email, Columns.EMAIL);
                objectMapper.MapColumn(ref _lbcusteventtype, Columns.LBCUSTEVENTTYPE);
                objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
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
            if (lbcusteventnum == 0)
            {
				// Only the primary key is generated. The other numeric columns are foreign values
				// that the caller must fill.
				// Goes through the property rather than the field, so the new key is recorded like
				// any other change.
				lbcusteventnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LBCustEvents);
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
				new ColumnDefinition("lbcusteventnum", DataType.INTEGER) { Property = "_lbcusteventnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 122 },
				new ColumnDefinition("customernum", DataType.INTEGER) { Property = "_customernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("lbeventnum", DataType.INTEGER) { Property = "_lbeventnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("email", DataType.CHAR, 80) { Property = "_email", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("lbcusteventtype", DataType.INTEGER) { Property = "_lbcusteventtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("lockboxnum", DataType.INTEGER) { Property = "_lockboxnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};

			// Define this table's indices

			var indices = new IndexDefinition[]
			{
				new IndexDefinition("lbcustevents1", new ColumnDefinition[] { columns[4], columns[1], columns[5] }, DbSpace.TABLE),
				new IndexDefinition("lbcustevents2", new ColumnDefinition[] { columns[0] }, DbSpace.TABLE)
			};

            // Define this table

			var tableName = "lbcustevents";
			// Index positions below refer to this array's order. For example, lbcustevents1 is
			// built from columns 4, 1 and 5: lbcusteventtype, customernum and lockboxnum.
			// Reordering the array silently changes which columns the indexes cover.
			var tableSpace = DbSpace.TABLE;
			// The final string argument is passed through as given. Keep it the same as in the
			// sibling table definitions.
			// Only the primary key column carries a nonzero MaxNumKey, which ties it to key
			// generation. Every other column uses 0.
			return new TableDefinition(tableName, columns, indices, tableSpace, typeof(lbcustevents), "dranerel");
        }
    }
}
