/*
 * Maps rows of the rcmremarkcodemaster table. Each row holds a long key, the longs
 * rcmhostsystemnum, rcminsconum and rcmactionnum, and the character fields remarkcode and
 * rcmcomments. A static initializer builds the definition once, Columns binds a column object to
 * each name, and InitializeColumns pairs the six backing fields with those columns. SetMaxnumKey
 * fills a zero rcmrmkmasternum from KeyGenerator. Unlike the other table classes in this set, this
 * table and both of its indexes are placed in the index dbspace rather than the data dbspace.
 */
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary> Auto-generated serializable data class for table "rcmremarkcodemaster" in the database. </summary>
	[System.Serializable]
	public sealed class rcmremarkcodemaster : DataObject
	{
		#region IDataObjectInfo Methods

		/// <summary>
		/// Returns the single static definition that all instances share.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion IDataObjectInfo Methods
		#region Public Property Accessors

		/// <summary>
		/// The sole primary key, generated by SetMaxnumKey while it is zero.
		/// </summary>
		public long rcmrmkmasternum
		{
			get
			{
				return _rcmrmkmasternum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmrmkmasternum, value);
			}
		}

		/// <summary>
		/// Covered by the non-unique index rcmremarkcodemaster2, so several rows may share a value.
		/// </summary>
		public long rcmhostsystemnum
		{
			get
			{
				return _rcmhostsystemnum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmhostsystemnum, value);
			}
		}

		/// <summary>
		/// A plain long with no index or key role in this definition.
		/// </summary>
		public long rcminsconum
		{
			get
			{
				return _rcminsconum;
			}
			set
			{
				setFieldIfDifferent(ref _rcminsconum, value);
			}
		}

		/// <summary>
		/// Declared as a character column of length 10, the same length as remarkcode in
		/// rcmremarkbase.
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
		/// A plain long with no index in this definition.
		/// </summary>
		public long rcmactionnum
		{
			get
			{
				return _rcmactionnum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmactionnum, value);
			}
		}

		/// <summary>
		/// Gives "rcmremarkcodemaster", the type name, which matches the tableName in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rcmremarkcodemaster).Name;
				}
				return _tableName;
			}
		}

		#endregion Public Property Accessors
		#region Local Variables

		/// <summary>
		/// Built by the static initializer so that it exists before Columns creates column objects
		/// against it.
		/// </summary>
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private long _rcmrmkmasternum;
		private long _rcmhostsystemnum;
		private long _rcminsconum;
		/// <summary>
		/// Both string fields start at the shared default string constant rather than the language
		/// default.
		/// </summary>
		private string _remarkcode = Default.ONBASE_DEFAULT_STRING;
		private string _rcmcomments = Default.ONBASE_DEFAULT_STRING;
		private long _rcmactionnum;
		private static string _tableName = null;

		#endregion Local Variables
		#region Columns Definition

		public static class Columns
		{
			/// <summary>
			/// Every column object is looked up in _tableDef by this exact name, so the strings
			/// must match initTableDef.
			/// </summary>
			public static readonly IntegerColumn  RCMRMKMASTERNUM  = Meldanix.Data.DatabaseColumn.Create<IntegerColumn> ("rcmrmkmasternum",  _tableDef);
			public static readonly IntegerColumn  RCMHOSTSYSTEMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn> ("rcmhostsystemnum", _tableDef);
			public static readonly IntegerColumn  RCMINSCONUM      = Meldanix.Data.DatabaseColumn.Create<IntegerColumn> ("rcminsconum",      _tableDef);
			public static readonly CharColumn     REMARKCODE       = Meldanix.Data.DatabaseColumn.Create<CharColumn>    ("remarkcode",       _tableDef);
			public static readonly CharColumn     RCMCOMMENTS      = Meldanix.Data.DatabaseColumn.Create<CharColumn>    ("rcmcomments",      _tableDef);
			public static readonly IntegerColumn  RCMACTIONNUM     = Meldanix.Data.DatabaseColumn.Create<IntegerColumn> ("rcmactionnum",     _tableDef);

			/// <summary>
			/// Lists all six columns in definition order.
			/// </summary>
			public static readonly AllColumns     All              = Meldanix.Data.DatabaseColumn.Create(RCMRMKMASTERNUM,
			                                                                                         RCMHOSTSYSTEMNUM,
			                                                                                         RCMINSCONUM,
			                                                                                         REMARKCODE,
			                                                                                         RCMCOMMENTS,
			                                                                                         RCMACTIONNUM);
		}

		/// <summary>
		/// Constant copies of the six column names, kept equal to the strings used in Columns and
		/// initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCMRMKMASTERNUM  = "rcmrmkmasternum";
			public const string RCMHOSTSYSTEMNUM = "rcmhostsystemnum";
			public const string RCMINSCONUM      = "rcminsconum";
			public const string REMARKCODE       = "remarkcode";
			public const string RCMCOMMENTS      = "rcmcomments";
			public const string RCMACTIONNUM     = "rcmactionnum";
		}

		#endregion Columns Definition
		#region Column Initializer

		/// <summary>
		/// Pairs the six backing fields, by reference, with their columns in definition order; a
		/// new column needs an entry here too.
		/// </summary>
		protected override void InitializeColumns (DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn (ref _rcmrmkmasternum,  Columns.RCMRMKMASTERNUM);
				objectMapper.MapColumn (ref _rcmhostsystemnum, Columns.RCMHOSTSYSTEMNUM);
				objectMapper.MapColumn (ref _rcminsconum,      Columns.RCMINSCONUM);
				objectMapper.MapColumn (ref _remarkcode,       Columns.REMARKCODE);
				objectMapper.MapColumn (ref _rcmcomments,      Columns.RCMCOMMENTS);
				objectMapper.MapColumn (ref _rcmactionnum,     Columns.RCMACTIONNUM);
			});
		}

		#endregion Column Initializer
		#region MaxnumKey Implementation

		/// <summary>
		/// Only a zero key is replaced. For example, a new instance with rcmrmkmasternum 0 gets a
		/// generated key, while one preset to 7 keeps 7.
		/// </summary>
		public override void SetMaxnumKey (string dataSourceName)
		{
// Primary keys not set by OnBase during insert and this table has a single
// primary key, so attempt to respect its max num key.
if (rcmrmkmasternum == 0)
{
rcmrmkmasternum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementRemarkCodeMasterNum);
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
			// Positions matter: the indexes below use columns[0] for the key and columns[1] for
			// rcmhostsystemnum, so reordering would move them.
			var columns =
				new ColumnDefinition[]
				{
					new ColumnDefinition
					(
						columnName:         "rcmrmkmasternum",
						dataType:          DataType.Long) { Property = "_rcmrmkmasternum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1060 },
					new ColumnDefinition
					(
						columnName:         "rcmhostsystemnum",
						dataType:          DataType.Long) { Property = "_rcmhostsystemnum", IsPrimary = false, IsIdentity = false },
					new ColumnDefinition
					(
						columnName:         "rcminsconum",
						dataType:          DataType.Long) { Property = "_rcminsconum", IsPrimary = false, IsIdentity = false },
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
						columnName:         "rcmactionnum",
						dataType:          DataType.Long) { Property = "_rcmactionnum", IsPrimary = false, IsIdentity = false }
				};

			// The first index is unique on the key; the second, on rcmhostsystemnum, is not
			// unique. Both use the index dbspace.
			var indexes = new IndexDefinition[]
				{
					new IndexDefinition
					(
						columns: new ColumnDefinition[]
						{
							columns[0],
						},
						dbspace:    DbSpace.Index,
						indexName:      "rcmremarkcodemaster1"
					) { IsUnique = true },
					new IndexDefinition
					(
						columns: new ColumnDefinition[]
						{
							columns[1],
						},
						dbspace:   DbSpace.Index,
						indexName:      "rcmremarkcodemaster2"
					),
				};

			// The table itself is also assigned to the index dbspace, where the other tables in
			// this set use the data dbspace.
			return new TableDefinition(tableName:        "rcmremarkcodemaster",
			                                   columns:      columns,
			                                   indexes:      indexes,
			                                   dbspace:      DbSpace.Index,
			                                   dataObjectType:    typeof(rcmremarkcodemaster),
			                                   schemaName:       "dranerel");
		}

		#endregion Initialize Table Definition
	}
}
