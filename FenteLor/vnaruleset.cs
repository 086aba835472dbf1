/*
 * Maps rows of the vnaruleset table onto DataObject instances in the same way as vnarule.
 * initTableDef builds a static definition of eight integer columns with a unique index,
 * vnaruleset1, on the key. The Columns handles bind to that definition, and InitializeColumns
 * links each handle to a private field by reference. The key column vnarulesetnum has the same
 * name as a column of vnarule, and vnasearchtmplnum has the same name as the key of
 * vnasearchtemplate. SetMaxnumKey assigns a key from KeyGenerator only to an object whose key is
 * still zero.
 */
namespace FenteLor
{
	using Meldanix.Data;
	using System;

	[Serializable()]
	public sealed class vnaruleset : DataObject
	{
		#region static

		public static class Columns
		{
			/// <summary>
			/// These initializers run when Columns is first touched and read _tableDef from the
			/// outer class, which forces its static setup first. For that reason initTableDef must
			/// not refer to Columns, or the handles would be built while _tableDef is still null.
			/// </summary>
			public static readonly IntegerColumn VNARULESETNUM = DatabaseColumn.Create<IntegerColumn>("vnarulesetnum", _tableDef);
			public static readonly IntegerColumn AETEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("aetemplatenum", _tableDef);
			public static readonly IntegerColumn VNASEARCHTMPLNUM = DatabaseColumn.Create<IntegerColumn>("vnasearchtmplnum", _tableDef);
			public static readonly IntegerColumn RULESETRESULT = DatabaseColumn.Create<IntegerColumn>("rulesetresult", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn RULESETTYPE = DatabaseColumn.Create<IntegerColumn>("rulesettype", _tableDef);
			public static readonly IntegerColumn STORAGETEMPLATNUM = DatabaseColumn.Create<IntegerColumn>("storagetemplatnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All lists the eight handles in the same order as the column definitions and the
			/// MapColumn calls; a column added to one list has to be added to the others.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( VNARULESETNUM, AETEMPLATENUM, VNASEARCHTMPLNUM, RULESETRESULT, SEQNUM, RULESETTYPE, STORAGETEMPLATNUM,
									FLAGS);
		}

		public static class ColumnNames
		{
			/// <summary>
			/// Plain string copies of the column names for code that needs constants. They must
			/// stay spelled as in initTableDef, because nothing derives one from the other.
			/// </summary>
			public const string VNARULESETNUM = "vnarulesetnum";
			public const string AETEMPLATENUM = "aetemplatenum";
			public const string VNASEARCHTMPLNUM = "vnasearchtmplnum";
			public const string RULESETRESULT = "rulesetresult";
			public const string SEQNUM = "seqnum";
			public const string RULESETTYPE = "rulesettype";
			public const string STORAGETEMPLATNUM = "storagetemplatnum";
			public const string FLAGS = "flags";
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;

		internal static TableDefinition initTableDef()
		{
			var cols=new ColumnDefinition[] {
			new ColumnDefinition( "vnarulesetnum", DataType.INTEGER )
			{
				// The key column is first and the only one with IsPrimary set. The index below
				// picks it as cols[0], so reordering the array would move the unique index onto
				// another column.
				Property = "_vnarulesetnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 973
			},
			new ColumnDefinition( "aetemplatenum", DataType.INTEGER )
			{
				Property = "_aetemplatenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition( "vnasearchtmplnum", DataType.INTEGER )
			{
				Property = "_vnasearchtmplnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition( "rulesetresult", DataType.INTEGER )
			{
				Property = "_rulesetresult",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition( "seqnum", DataType.INTEGER )
			{
				Property = "_seqnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition( "rulesettype", DataType.INTEGER )
			{
				Property = "_rulesettype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition( "storagetemplatnum", DataType.INTEGER )
			{
				Property = "_storagetemplatnum",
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
			new IndexDefinition( "vnaruleset1", cols[0] )
			{
				IsUnique = true
			}
			};
			// The table is registered under the literal "vnaruleset", in DbSpace.A, with this type
			// and the string "dranerel"; TableName below gets the same text from the class name
			// instead.
			return new TableDefinition("vnaruleset",cols,idxs,DbSpace.A, typeof(vnaruleset),"dranerel");
		}

		public static string TableName

		{
			get
			{
				// Computed on first read and cached in _tableName.
				if (_tableName == null)
				{
					_tableName = typeof(vnaruleset).Name;
				}

				return _tableName;
			}
		}

		#endregion

		#region private data

		/// <summary>
		/// Every field starts at 0, and a zero key is what SetMaxnumKey treats as unassigned.
		/// </summary>
		private long _vnarulesetnum;
		private long _aetemplatenum;
		private long _vnasearchtmplnum;
		private long _rulesetresult;
		private long _seqnum;
		private long _rulesettype;
		private long _storagetemplatnum;
		private long _flags;
		#endregion

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region basic properties and field access

		public long vnarulesetnum
		{
			get => _vnarulesetnum;
            set { this.setFieldIfDifferent(ref _vnarulesetnum, value, "vnarulesetnum"); }
        }
		public long aetemplatenum
		{
			get => _aetemplatenum;
            set { this.setFieldIfDifferent(ref _aetemplatenum, value, "aetemplatenum"); }
        }
		public long vnasearchtmplnum
		{
			get => _vnasearchtmplnum;
            set { this.setFieldIfDifferent(ref _vnasearchtmplnum, value, "vnasearchtmplnum"); }
        }
		public long rulesetresult
		{
			get => _rulesetresult;
            set { this.setFieldIfDifferent(ref _rulesetresult, value, "rulesetresult"); }
        }
		public long seqnum
		{
			get => _seqnum;
            set { this.setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
        }
		public long rulesettype
		{
			get => _rulesettype;
            set { this.setFieldIfDifferent(ref _rulesettype, value, "rulesettype"); }
        }
		public long storagetemplatnum
		{
			get => _storagetemplatnum;
            set { this.setFieldIfDifferent(ref _storagetemplatnum, value, "storagetemplatnum"); }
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
				// Passes the backing fields themselves by reference, so the mapper works on the
				// fields rather than through the properties; the order follows the column
				// definitions.
				objectMapper.MapColumn(ref _vnarulesetnum, Columns.VNARULESETNUM);
				objectMapper.MapColumn(ref _aetemplatenum, Columns.AETEMPLATENUM);
				objectMapper.MapColumn(ref _vnasearchtmplnum, Columns.VNASEARCHTMPLNUM);
				objectMapper.MapColumn(ref _rulesetresult, Columns.RULESETRESULT);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _rulesettype, Columns.RULESETTYPE);
				objectMapper.MapColumn(ref _storagetemplatnum, Columns.STORAGETEMPLATNUM);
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
			// Example: an object with vnarulesetnum 0 gets a key from GenerateLegacyKey, called
			// with LegacyKeys.VendorNeutralArchiveRuleSetNum and the given data source name. One
			// with vnarulesetnum 7 is left unchanged, and no key is generated.
			if (vnarulesetnum == 0)
			{
				vnarulesetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VendorNeutralArchiveRuleSetNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			// Returns false for every instance, regardless of any field value.
			get => false;
		}
        #endregion
	}
}
