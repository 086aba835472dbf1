/*
 * Maps rows of the vnarule table onto objects of the Meldanix.Data DataObject base. The static
 * TableDefinition from initTableDef describes six columns and a unique index on the key. The
 * nested Columns handles are bound to that definition, and InitializeColumns ties each handle to a
 * private field. Setters pass each change, with its column name, to setFieldIfDifferent, and
 * SetMaxnumKey fills the key from KeyGenerator only while it is zero. The vnarulesetnum column
 * shares its name with the key column of vnaruleset.
 */
namespace FenteLor
{
	using Meldanix.Data;
	using System;

	[Serializable()]
	public sealed class vnarule : DataObject
	{
		#region static

		public static class Columns
		{
			/// <summary>
			/// Each handle reads _tableDef while this nested class initializes, so initTableDef
			/// must never refer to Columns; doing so during the outer type's static setup would
			/// build the handles while _tableDef is still null.
			/// </summary>
			public static readonly IntegerColumn VNARULENUM = DatabaseColumn.Create<IntegerColumn>("vnarulenum", _tableDef);
			public static readonly IntegerColumn VNARULESETNUM = DatabaseColumn.Create<IntegerColumn>("vnarulesetnum", _tableDef);
			public static readonly IntegerColumn DICOMTAGNUM = DatabaseColumn.Create<IntegerColumn>("dicomtagnum", _tableDef);
			public static readonly CharColumn TAGVALUE = DatabaseColumn.Create<CharColumn>("tagvalue", _tableDef);
			public static readonly IntegerColumn TAGOPERATOR = DatabaseColumn.Create<IntegerColumn>("tagoperator", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All repeats the six handles in definition order. A new column needs an entry here
			/// and in initTableDef, ColumnNames, the fields, a property and InitializeColumns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( VNARULENUM, VNARULESETNUM, DICOMTAGNUM, TAGVALUE, TAGOPERATOR, FLAGS);
		}

		public static class ColumnNames
		{
			public const string VNARULENUM = "vnarulenum";
			public const string VNARULESETNUM = "vnarulesetnum";
			public const string DICOMTAGNUM = "dicomtagnum";
			public const string TAGVALUE = "tagvalue";
			public const string TAGOPERATOR = "tagoperator";
			public const string FLAGS = "flags";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		internal static TableDefinition initTableDef()
		{
			var cols=new ColumnDefinition[] {
			new ColumnDefinition( "vnarulenum", DataType.INTEGER )
			{
				// Each Property string equals the name of the matching private field below, and
				// this is the only column marked primary. The unique index vnarule1 picks it as
				// cols[0], so it must stay first in the array.
				Property = "_vnarulenum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 974
			},
			new ColumnDefinition( "vnarulesetnum", DataType.INTEGER )
			{
				Property = "_vnarulesetnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition( "dicomtagnum", DataType.INTEGER )
			{
				Property = "_dicomtagnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition( "tagvalue", DataType.CHAR, 255 )
			{
				Property = "_tagvalue",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition( "tagoperator", DataType.INTEGER )
			{
				Property = "_tagoperator",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition( "flags", DataType.INTEGER )
			{
				Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			};
			var idxs=new IndexDefinition[] {
			new IndexDefinition( "vnarule1", cols[0] )
			{
				IsUnique = true
			}
			};
			return new TableDefinition("vnarule",cols,idxs,DbSpace.A, typeof(vnarule),"dranerel");
		}

		public static string TableName

		{
			get
			{
				// The name is taken from the class on first read and cached, giving "vnarule", the
				// same text passed to TableDefinition; renaming the class would change it without
				// changing the table name.
				if (_tableName == null)
				{
					_tableName = typeof(vnarule).Name;
				}

				return _tableName;
			}
		}

		#endregion

		#region private data

		private long _vnarulenum;
		private long _vnarulesetnum;
		private long _dicomtagnum;
		/// <summary>
		/// Starts at Common.Default.ONBASE_DEFAULT_STRING rather than null, while the long fields
		/// start at 0; a 0 key is what SetMaxnumKey treats as unset.
		/// </summary>
		private string _tagvalue = Common.Default.ONBASE_DEFAULT_STRING;
		private long _tagoperator;
		private long _flags;
		#endregion

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region basic properties and field access

		public long vnarulenum
		{
			get => _vnarulenum;
            set { this.setFieldIfDifferent(ref _vnarulenum, value, "vnarulenum"); }
        }
		public long vnarulesetnum
		{
			get => _vnarulesetnum;
            set { this.setFieldIfDifferent(ref _vnarulesetnum, value, "vnarulesetnum"); }
        }
		public long dicomtagnum
		{
			get => _dicomtagnum;
            set { this.setFieldIfDifferent(ref _dicomtagnum, value, "dicomtagnum"); }
        }
		public string tagvalue
		{
			get => _tagvalue;
            set { this.setFieldIfDifferent(ref _tagvalue, value, "tagvalue"); }
        }
		public long tagoperator
		{
			get => _tagoperator;
            set { this.setFieldIfDifferent(ref _tagoperator, value, "tagoperator"); }
        }
		public long flags
		{
			get => _flags;
            set { this.setFieldIfDifferent(ref _flags, value, "flags"); }
        }
		#endregion

		#region DataObject overrides

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				// Binds each private field by reference, not its property, to the matching Columns
				// handle, one call per column in definition order.
				objectMapper.MapColumn(ref _vnarulenum, Columns.VNARULENUM);
				objectMapper.MapColumn(ref _vnarulesetnum, Columns.VNARULESETNUM);
				objectMapper.MapColumn(ref _dicomtagnum, Columns.DICOMTAGNUM);
				objectMapper.MapColumn(ref _tagvalue, Columns.TAGVALUE);
				objectMapper.MapColumn(ref _tagoperator, Columns.TAGOPERATOR);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// This inserts a record with a unique value for the primary key so long as
		/// the primary key has no value.
		/// </summary>
		/// <param name="DataSourceName">name of dataSource to connect to</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero counts as no key yet: an object with vnarulenum 0 gets a key generated under
			// LegacyKeys.VendorNeutralArchiveRuleNum, while one already holding 42 keeps 42.
			if (vnarulenum == 0)
			{
				vnarulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VendorNeutralArchiveRuleNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get => false;
		}
        #endregion
	}
}
