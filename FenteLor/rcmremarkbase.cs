/*
 * Maps rows of the rcmremarkbase table: a long key, two character fields holding a remark code and
 * comments, and a long flags value. A static initializer creates the definition once, Columns
 * binds column objects to it, and InitializeColumns pairs each backing field with its column. The
 * key rcmremarkbasenum is the only primary column. SetMaxnumKey fills it from KeyGenerator while
 * it is still zero, and a unique index allows one row per key value.
 */
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary> Auto-generated serializable data class for table "rcmremarkbase" in the database. </summary>
	[System.Serializable]
	public sealed class rcmremarkbase : DataObject
	{
		#region IDataObjectInfo Methods

		/// <summary>
		/// Returns the static definition, which is the same object for every instance.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion IDataObjectInfo Methods
		#region Public Property Accessors

		/// <summary>
		/// The sole primary key; SetMaxnumKey replaces it only while it is zero.
		/// </summary>
		public long rcmremarkbasenum
		{
			get
			{
				return _rcmremarkbasenum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmremarkbasenum, value);
			}
		}

		/// <summary>
		/// Declared in initTableDef as a character column of length 10.
		/// </summary>
		public string remarkcode
		{
			get
			{
				return _remarkcode;
			}
			set
			{
				setFieldIfDifferent(ref _remarkcode, value);
			}
		}

		/// <summary>
		/// Declared as a character column of length 255.
		/// </summary>
		public string rcmcomments
		{
			get
			{
				return _rcmcomments;
			}
			set
			{
				setFieldIfDifferent(ref _rcmcomments, value);
			}
		}

		/// <summary>
		/// Declared as Long in initTableDef, so its column object is an IntegerColumn.
		/// </summary>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value);
			}
		}

		/// <summary>
		/// Built lazily from the type name, giving "rcmremarkbase" to match the tableName in
		/// initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rcmremarkbase).Name;
				}
				return _tableName;
			}
		}

		#endregion Public Property Accessors
		#region Local Variables

		/// <summary>
		/// Initialized statically before Columns creates its column objects, which look up their
		/// names in it.
		/// </summary>
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private long _rcmremarkbasenum;
		/// <summary>
		/// Both string fields start at the shared default string constant rather than the language
		/// default.
		/// </summary>
		private string _remarkcode = Default.ONBASE_DEFAULT_STRING;
		private string _rcmcomments = Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private static string _tableName = null;

		#endregion Local Variables
		#region Columns Definition

		public static class Columns
		{
			/// <summary>
			/// Each column object is bound by name to _tableDef; a name missing from initTableDef
			/// would not match any definition.
			/// </summary>
			public static readonly IntegerColumn  RCMREMARKBASENUM  = Meldanix.Data.DatabaseColumn.Create<IntegerColumn> ("rcmremarkbasenum",  _tableDef);
			public static readonly CharColumn     REMARKCODE        = Meldanix.Data.DatabaseColumn.Create<CharColumn>    ("remarkcode",        _tableDef);
			public static readonly CharColumn     RCMCOMMENTS       = Meldanix.Data.DatabaseColumn.Create<CharColumn>    ("rcmcomments",       _tableDef);
			public static readonly IntegerColumn  FLAGS             = Meldanix.Data.DatabaseColumn.Create<IntegerColumn> ("flags",             _tableDef);

			/// <summary>
			/// Lists the four columns in the same order as the definition array.
			/// </summary>
			public static readonly AllColumns     All               = Meldanix.Data.DatabaseColumn.Create(RCMREMARKBASENUM,
			                                                                                          REMARKCODE,
			                                                                                          RCMCOMMENTS,
			                                                                                          FLAGS);
		}

		public static class ColumnNames
		{
			public const string RCMREMARKBASENUM = "rcmremarkbasenum";
			public const string REMARKCODE       = "remarkcode";
			public const string RCMCOMMENTS      = "rcmcomments";
			public const string FLAGS            = "flags";
		}

		#endregion Columns Definition
		#region Column Initializer

		/// <summary>
		/// Pairs each of the four backing fields, by reference, with its column object; the list
		/// must grow with any new column.
		/// </summary>
		protected override void InitializeColumns (DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn (ref _rcmremarkbasenum,  Columns.RCMREMARKBASENUM);
				objectMapper.MapColumn (ref _remarkcode,        Columns.REMARKCODE);
				objectMapper.MapColumn (ref _rcmcomments,       Columns.RCMCOMMENTS);
				objectMapper.MapColumn (ref _flags,             Columns.FLAGS);
			});
		}

		#endregion Column Initializer
		#region MaxnumKey Implementation

		/// <summary>
		/// Same zero check as rcmqueue: a new record with rcmremarkbasenum 0 gets a key from the
		/// legacy key identifier named below, and a nonzero preset key is kept.
		/// </summary>
		public override void SetMaxnumKey (string dataSourceName)
		{
// Primary keys not set by OnBase during insert and this table has a single
// primary key, so attempt to respect its max num key.
if (rcmremarkbasenum == 0)
{
rcmremarkbasenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTreasuryWorkstationRemakrBaseNum);
}
		}

		#endregion MaxnumKey Implementation
		#region NonStandardKeyGeneration Implementation

		/// <summary>
		/// Always false for this table.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion NonStandardKeyGeneration Implementation
		#region Initialize Table Definition

		internal static TableDefinition initTableDef ()
		{
			// Only columns[0] is primary and carries MaxNumKey, and the unique index below refers
			// to it by position.
			var columns =
				new ColumnDefinition[]
				{
					new ColumnDefinition
					(
						columnName:         "rcmremarkbasenum",
						dataType:          DataType.Long) { Property = "_rcmremarkbasenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1207 },
					new ColumnDefinition
					(
						columnName:        "remarkcode",
						dataType:         DataType.Char,
						columnLength:         10) { Property = "_remarkcode", IsPrimary = false, IsIdentity = false },
					new ColumnDefinition
					(
						columnName:        "rcmcomments",
						dataType:         DataType.Char,
						columnLength:         255) { Property = "_rcmcomments", IsPrimary = false, IsIdentity = false },
					new ColumnDefinition
					(
						columnName:        "flags",
						dataType:         DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false }
				};

			// The single unique index, rcmremarkbase1, is on rcmremarkbasenum; it is defined in
			// the data dbspace like the table.
			var indexes = new IndexDefinition[]
				{
					new IndexDefinition
					(
						columns: new ColumnDefinition[]
						{
							columns[0],
						},
						dbspace:    DbSpace.Data,
						indexName:      "rcmremarkbase1"
					) { IsUnique = true },
				};

			// Passes the columns, the index and the type, so the data layer can link the table
			// back to this class.
			return new TableDefinition(tableName:        "rcmremarkbase",
			                                   columns:      columns,
			                                   indexes:      indexes,
			                                   dbspace:      DbSpace.Data,
			                                   dataObjectType:    typeof(rcmremarkbase),
			                                   schemaName:       "dranerel");
		}

		#endregion Initialize Table Definition
	}
}
