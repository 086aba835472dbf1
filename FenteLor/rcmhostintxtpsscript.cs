using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// IMPORTANT: This class is auto-generated from database information.
	/// </summary>
	[Serializable]
	public sealed class rcmhostintxtpsscript : DataObject
	{
		/// <summary>
		/// Stores the in-memory TableDefinition
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Half of a composite key with sequence; the value comes from rcmhostintegration and is
		/// not generated here.
		/// </summary>
		private long _rcmhostintnum = new long();
		private long _sequence = new long();
		private long _tpsscriptnum = new long();
		private static string _tableName = null;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// rcmhostintnum is a primary key column for rcmhostintxtpsscript.
		/// </summary>
		public long rcmhostintnum
		{
			get
			{
				return _rcmhostintnum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmhostintnum, value, "rcmhostintnum");
			}
		}
		/// <summary>
		/// sequence is a primary key column for rcmhostintxtpsscript.
		/// </summary>
		public long sequence
		{
			get
			{
				return _sequence;
			}
			set
			{
				setFieldIfDifferent(ref _sequence, value, "sequence");
			}
		}
		/// <summary>
		/// tpsscriptnum
		/// </summary>
		public long tpsscriptnum
		{
			get
			{
				return _tpsscriptnum;
			}
			set
			{
				setFieldIfDifferent(ref _tpsscriptnum, value, "tpsscriptnum");
			}
		}
		/// <summary>
		/// Object's logical DataSource name.
		/// </summary>
		public static String TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(rcmhostintxtpsscript).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref this._rcmhostintnum, Columns.RCMHOSTINTNUM);
				objectMapper.MapColumn(ref this._sequence, Columns.SEQUENCE);
				objectMapper.MapColumn(ref this._tpsscriptnum, Columns.TPSSCRIPTNUM);
			});
		}
		/// <summary>
		/// Left empty on purpose: both key columns have MaxNumKey 0, so the caller must set
		/// rcmhostintnum and sequence before saving.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override Boolean UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cdef = new ColumnDefinition[] {
				new ColumnDefinition("rcmhostintnum", DataType.Integer)
				{
					// Two columns marked IsPrimary form the composite key; for example host
					// integration 5 with sequence 1 and sequence 2 are two separate rows.
					Property = "_rcmhostintnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("sequence", DataType.Integer)
				{
					Property = "_sequence",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("tpsscriptnum", DataType.Integer)
				{
					Property = "_tpsscriptnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				} };
			// No indexes, so uniqueness of the (rcmhostintnum, sequence) pair is not enforced by
			// this definition.
			IndexDefinition[] idef = new IndexDefinition[0];
			return new TableDefinition("rcmhostintxtpsscript", cdef, idef, DbSpace.AppTable, typeof(rcmhostintxtpsscript), "dranerel");
		}
		/// <summary>
		/// Constructor for the rcmhostintxtpsscript object
		/// </summary>
		public rcmhostintxtpsscript() : base()
		{
		}
		/// <summary>
		/// These names can be used to reference columns, in a type-safe manner, when
		/// building queries. When there is a concern that the underlying column name may change, use
		/// these variables, rather than hard coding the string value.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn RCMHOSTINTNUM = DatabaseColumn.Create<IntegerColumn>("rcmhostintnum", _tableDef);
			public static readonly IntegerColumn SEQUENCE = DatabaseColumn.Create<IntegerColumn>("sequence", _tableDef);
			public static readonly IntegerColumn TPSSCRIPTNUM = DatabaseColumn.Create<IntegerColumn>("tpsscriptnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RCMHOSTINTNUM, SEQUENCE, TPSSCRIPTNUM });
		}
		/// <summary>
		/// These names can be used to reference columns, in a type-safe manner, when
		/// building queries. When there is a concern that the underlying column name may change, use
		/// these variables, rather than hard coding the string value.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCMHOSTINTNUM = "rcmhostintnum";
			public const string SEQUENCE = "sequence";
			public const string TPSSCRIPTNUM = "tpsscriptnum";
		}
	}
}
