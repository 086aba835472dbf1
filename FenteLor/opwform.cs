/*
 * Maps one row of the opwform table, five integer columns held as long fields, to a DataObject.
 * initTableDef builds the shared static definition with no primary column and no indexes. Columns
 * binds to that definition, and InitializeColumns hands the mapper direct access to the fields.
 * SetMaxnumKey does nothing, so every column value, seqnum included, comes from the caller or from
 * the loaded row.
 */
using System;
using Meldanix;
using Meldanix.Data;
using Meldanix.Types;
namespace FenteLor
{
	[Serializable]
	public sealed partial class opwform : DataObject
	{
		protected internal override TableDefinition GetTableDefinition()
		{
			return opwform._tableDef;
		}

		public static class Columns
		{
			/// <summary>
			/// Each column is created against _tableDef. Reading that field first completes the
			/// outer class's static initialization, so initTableDef must never read Columns itself.
			/// </summary>
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, opwform._tableDef);
			public static readonly IntegerColumn OPWFORMTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OPWFORMTYPE, opwform._tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, opwform._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, opwform._tableDef);
			public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UFFORMNUM, opwform._tableDef);
			/// <summary>
			/// All keeps the same column order as initTableDef and the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new[] {ITEMTYPENUM, OPWFORMTYPE, SEQNUM, FLAGS, UFFORMNUM});
		}

		public static class ColumnNames
		{
			public const string ITEMTYPENUM = "itemtypenum";
			public const string OPWFORMTYPE = "opwformtype";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
			public const string UFFORMNUM = "ufformnum";
		}

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
	}
}
namespace FenteLor
{
	public sealed partial class opwform : DataObject
	{

		/// <summary>
		/// All five fields start at 0 until a setter or the map action changes them.
		/// </summary>
		private long _itemtypenum;

		private long _opwformtype;

		private long _seqnum;

		private long _flags;

		private long _ufformnum;

		public long itemtypenum
		{
			get
			{
				return this._itemtypenum;
			}
			set
			{
				// Each setter passes its field by reference and its column name to
				// setFieldIfDifferent rather than assigning directly.
				this.setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum");
			}
		}

		public long opwformtype
		{
			get
			{
				return this._opwformtype;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref this._opwformtype, value, "opwformtype");
			}
		}

		public long seqnum
		{
			get
			{
				return this._seqnum;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum");
			}
		}

		public long flags
		{
			get
			{
				return this._flags;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
			}
		}

		public long ufformnum
		{
			get
			{
				return this._ufformnum;
			}
			set
			{
				this.setFieldIfDifferent<long>(ref this._ufformnum, value, "ufformnum");
			}
		}
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Cached after the first read. The result is "opwform", the same name passed
					// to the TableDefinition.
					_tableName = typeof(opwform).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate passes each backing field by reference, so the mapper reads or writes
			// it without the setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _opwformtype, Columns.OPWFORMTYPE);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
			});
		}
		/// <summary>
		/// Left empty because no column is primary and each MaxNumKey is 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{

		}
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Each Property string must match its backing field's name exactly. The array order must
		/// stay aligned with Columns.All and the map action.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[5];
			columns[0] = new ColumnDefinition("itemtypenum", DataType.Integer);
			columns[0].Property = "_itemtypenum";
			columns[0].IsPrimary = false;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("opwformtype", DataType.Integer);
			columns[1].Property = "_opwformtype";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("seqnum", DataType.Integer);
			columns[2].Property = "_seqnum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("flags", DataType.Integer);
			columns[3].Property = "_flags";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("ufformnum", DataType.Integer);
			columns[4].Property = "_ufformnum";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			// An empty array, not null, is passed when the table has no indexes.
			IndexDefinition[] indices = new IndexDefinition[0];
			return new TableDefinition("opwform", columns, indices, DbSpace.Default, typeof(opwform), "dranerel");
		}
	}
}
