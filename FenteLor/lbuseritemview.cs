/*
 * Maps one row of the lbuseritemview table, keyed by externaluserid and itemviewnum, to an object
 * that also carries a flags value. The static definition from initTableDef backs the Columns
 * descriptors, and the map action in InitializeColumns pairs those descriptors with the private
 * fields the public properties wrap.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class lbuseritemview : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// These descriptors are created from _tableDef, whose builder uses only literal names,
			/// so reading Columns first still finds the definition ready.
			/// </summary>
			public static readonly CharColumn EXTERNALUSERID = Meldanix.Data.DatabaseColumn.Create<CharColumn>("externaluserid", _tableDef);
			public static readonly IntegerColumn ITEMVIEWNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemviewnum", _tableDef);
			public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { EXTERNALUSERID, ITEMVIEWNUM, FLAGS });
		}
		public static class ColumnNames
		{
			public const string EXTERNALUSERID = "externaluserid";
			public const string ITEMVIEWNUM = "itemviewnum";
			public const string FLAGS = "flags";
		}
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// A new object holds the shared default string here, not null, until a value is set or
		/// mapped in.
		/// </summary>
		private string _externaluserid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _itemviewnum;
		/// <summary>
		/// Held as long, while its column is declared with DataType.Integer.
		/// </summary>
		private long _flags;
		private static string _tableName;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public string externaluserid
		{
			get
			{
				return _externaluserid;
			}
			set
			{
				// Assigns through setFieldIfDifferent, passing the column name, rather than
				// writing the field directly.
				setFieldIfDifferent(ref _externaluserid, value, "externaluserid");
			}
		}
		public long itemviewnum
		{
			get
			{
				return _itemviewnum;
			}
			set
			{
				setFieldIfDifferent(ref _itemviewnum, value, "itemviewnum");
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
		public static string TableName
		{
			get
			{
				// Computed once from the type name and then reused, which yields the same text as
				// the table name in initTableDef.
				var tableNameUnset = _tableName == null;
				if (tableNameUnset)
				{
					_tableName = typeof(lbuseritemview).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate( IDataObjectMapper objectMapper)
			{
				// The field references and descriptors line up one to one with the three column
				// definitions below.
				objectMapper.MapColumn(ref _externaluserid, Columns.EXTERNALUSERID);
				objectMapper.MapColumn(ref _itemviewnum, Columns.ITEMVIEWNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// Empty, and no column is an identity or has a MaxNumKey, so this class produces no key
		/// value itself.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		internal static TableDefinition initTableDef()
		{
			var columnDefinitions = new ColumnDefinition[]
			{
				new ColumnDefinition("externaluserid", DataType.Char, 30L)
				{
					Property = "_externaluserid",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("itemviewnum", DataType.Integer)
				{
					Property = "_itemviewnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// Indexes only the first key column, externaluserid, not the full pair.
			IndexDefinition[] indexDefinitions = new IndexDefinition[]
			{
				new IndexDefinition("lbuseritemview1", new ColumnDefinition[]
				{
					columnDefinitions[0]
				}, DbSpace.SM_DBSpace)
			};
			return new TableDefinition("lbuseritemview", columnDefinitions, indexDefinitions, DbSpace.SM_DBSpace, typeof(lbuseritemview), "dranerel");
		}
	}
}
