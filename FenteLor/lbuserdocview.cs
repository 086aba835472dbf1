/*
 * Maps one row of the lbuserdocview table, keyed by the pair externaluserid and docviewnum, to an
 * object with a third value, seqnum. initTableDef builds the static table definition, the Columns
 * descriptors are created from it, and InitializeColumns ties each private field to its descriptor
 * for the inherited DataObject code.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class lbuserdocview : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Each descriptor reads _tableDef, and initTableDef builds it without touching
			/// Columns, so the two static initializers cannot wait on each other.
			/// </summary>
			public static readonly CharColumn EXTERNALUSERID = Meldanix.Data.DatabaseColumn.Create<CharColumn>("externaluserid", _tableDef);
			public static readonly IntegerColumn DOCVIEWNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("docviewnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { EXTERNALUSERID, DOCVIEWNUM, SEQNUM });
		}
		public static class ColumnNames
		{
			public const string EXTERNALUSERID = "externaluserid";
			public const string DOCVIEWNUM = "docviewnum";
			public const string SEQNUM = "seqnum";
		}
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Starts at the shared default string instead of null.
		/// </summary>
		private string _externaluserid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _docviewnum;
		private long _seqnum;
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
				// Writes go through the inherited setFieldIfDifferent with the column name instead
				// of plain assignment, as in the other two setters.
				setFieldIfDifferent(ref _externaluserid, value, "externaluserid");
			}
		}
		public long docviewnum
		{
			get
			{
				return _docviewnum;
			}
			set
			{
				setFieldIfDifferent(ref _docviewnum, value, "docviewnum");
			}
		}
		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}
		public static string TableName
		{
			get
			{
				// Filled on first read with the type name, which is the same text as the table
				// name given to TableDefinition.
				var tableNameUnset = _tableName == null;
				if (tableNameUnset)
				{
					_tableName = typeof(lbuserdocview).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate( IDataObjectMapper objectMapper)
			{
				// Each field is passed by ref with the descriptor of its own column, in the same
				// order as the column definitions.
				objectMapper.MapColumn(ref _externaluserid, Columns.EXTERNALUSERID);
				objectMapper.MapColumn(ref _docviewnum, Columns.DOCVIEWNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			});
		}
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
					// Property holds the backing field's name as a plain string that the compiler
					// does not check, so renaming a field means editing this text too.
					Property = "_externaluserid",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("docviewnum", DataType.Integer)
				{
					Property = "_docviewnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("seqnum", DataType.Integer)
				{
					Property = "_seqnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// The only index covers externaluserid alone, the first half of the two-column primary
			// key.
			IndexDefinition[] indexDefinitions = new IndexDefinition[]
			{
				new IndexDefinition("lbuserdocview1", new ColumnDefinition[]
				{
					columnDefinitions[0]
				}, DbSpace.SM_DBSpace)
			};
			return new TableDefinition("lbuserdocview", columnDefinitions, indexDefinitions, DbSpace.SM_DBSpace, typeof(lbuserdocview), "dranerel");
		}
	}
}
