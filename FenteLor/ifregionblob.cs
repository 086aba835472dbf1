/*
 * Maps rows of the ifregionblob table to objects; each row holds a long number, a long sequence
 * number and a large text value. One static definition, built per type, drives the typed Columns
 * objects and the field map in InitializeColumns. Every property stores into the private field
 * that definition names. No column is primary, so nothing is generated on insert.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>Object relational model for table ifregionblob</summary>
	[Serializable()]
	public sealed class ifregionblob : DataObject
	{
		#region Constructor
		
		#region Default Constructor
		
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ifregionblob() : base() {}
		
		#endregion
		
		#endregion
		
		#region Abstract Method Implementations
		
		protected internal override TableDefinition GetTableDefinition() { return ifregionblob._tableDef; }
		
		#endregion
		
		/// <summary>
		/// Columns reads this field, which forces the static initializer to run first.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] cols = new ColumnDefinition[3];
			cols[0] = new ColumnDefinition("obblobnum", DataType.Long);
			cols[0].Property = "_obblobnum";
			cols[0].IsPrimary = false;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			cols[1] = new ColumnDefinition("seqnum", DataType.Long);
			cols[1].Property = "_seqnum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			// Declared as LongText with length 64000. Columns exposes it as a VarcharColumn, so a
			// type change here needs a matching change there.
			cols[2] = new ColumnDefinition("obblobdata", DataType.LongText, 64000);
			cols[2].Property = "_obblobdata";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			// One index, on obblobnum only, without IsUnique set; seqnum is not part of it.
			IndexDefinition[] inds = new IndexDefinition[1];
			inds[0] = new IndexDefinition("ifregionblob1", new ColumnDefinition[]{cols[0]}, DbSpace.Dranerel2Index);
			return new TableDefinition("ifregionblob", cols, inds, DbSpace.Dranerel2Data, typeof(FenteLor.ifregionblob), "dranerel");
		}
		
		#region Columns
		
		private long _obblobnum;
		public long obblobnum { 
			get { return _obblobnum; }
			set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
		}
		
		private long _seqnum;
		public long seqnum { 
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}
		
		/// <summary>
		/// A fresh object reads the shared default string here rather than null.
		/// </summary>
		private string _obblobdata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		public string obblobdata { 
			get { return _obblobdata; }
			set { setFieldIfDifferent(ref _obblobdata, value, "obblobdata"); }
		}
		
		#endregion
		
		#region DatabaseColumn
		
		public static class Columns
		{
			public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", ifregionblob._tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", ifregionblob._tableDef);
			public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", ifregionblob._tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { OBBLOBNUM, SEQNUM, OBBLOBDATA });
		}
		
		public static class ColumnNames
		{
			public const string OBBLOBNUM = "obblobnum";
			public const string SEQNUM = "seqnum";
			public const string OBBLOBDATA = "obblobdata";
		}
		
		#endregion
		
		#region TableName
		
		private static string _tableName;
		public static string TableName
		{ 
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(ifregionblob).Name;
				}
				return _tableName;
			}
		}
		
		#endregion
		
		#region Abstract and Virtual Method Implementations
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds the three backing fields to their column objects in definition order.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
			});
		}
		
		/// <summary>
		/// Empty since no column is primary or has a nonzero MaxNumKey; callers set obblobnum and
		/// seqnum themselves.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		
		#endregion
	}
}
