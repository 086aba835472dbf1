/*
 * Maps one row of the chartcodehist table onto an object. Nine private fields hold the column
 * values. The public properties send every write through setFieldIfDifferent, and a map action
 * binds each field to its Columns entry. One static table definition, built by initTableDef, is
 * shared by all instances and returned by GetTableDefinition, and the Columns entries are created
 * against it. Each column name is written out as a string in the setters, Columns, ColumnNames and
 * initTableDef, so renaming a column means changing every copy.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
	
	/// <summary>
	/// History table for coding steps, with the start and finish dates of each step; it has no
	/// primary key, so duplicate rows are allowed.
	/// </summary>
	[Serializable]
	public sealed class chartcodehist : DataObject
	{
		
		private long _chtnum;
		
		private long _codingflownum;
		
		private long _codingqueuenum;
		
		private long _transituser;
		
		private long _usernum;
		
		/// <summary>
		/// A new object that has not been given an entry date holds the shared default here instead
		/// of the DateTime default that a field with no initializer would get.
		/// </summary>
		private System.DateTime _entrydate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		
		/// <summary>
		/// finishdate also starts at the shared default, so a step that has not finished holds that
		/// default rather than a null.
		/// </summary>
		private System.DateTime _finishdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		
		private long _lcnum;
		
		private long _statenum;
		
		/// <summary>
		/// Filled on the first read of TableName and reused after that.
		/// </summary>
		private static string _tableName;
		
		/// <summary>
		/// Every instance returns the same static definition, so nothing here depends on the
		/// object's own values.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		public long chtnum
		{
			get
			{
				return this._chtnum;
			}
			set
			{
				// The string passed here is the column name, the same text as ColumnNames.CHTNUM;
				// every setter below follows this pattern with its own column name.
				base.setFieldIfDifferent<long>(ref this._chtnum, value, "chtnum");
			}
		}
		
		public long codingflownum
		{
			get
			{
				return this._codingflownum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._codingflownum, value, "codingflownum");
			}
		}
		
		public long codingqueuenum
		{
			get
			{
				return this._codingqueuenum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._codingqueuenum, value, "codingqueuenum");
			}
		}
		
		public long transituser
		{
			get
			{
				return this._transituser;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._transituser, value, "transituser");
			}
		}
		
		public long usernum
		{
			get
			{
				return this._usernum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._usernum, value, "usernum");
			}
		}
		
		public System.DateTime entrydate
		{
			get
			{
				return this._entrydate;
			}
			set
			{
				base.setFieldIfDifferent<System.DateTime>(ref this._entrydate, value, "entrydate");
			}
		}
		
		public System.DateTime finishdate
		{
			get
			{
				return this._finishdate;
			}
			set
			{
				base.setFieldIfDifferent<System.DateTime>(ref this._finishdate, value, "finishdate");
			}
		}
		
		public long lcnum
		{
			get
			{
				return this._lcnum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._lcnum, value, "lcnum");
			}
		}
		
		public long statenum
		{
			get
			{
				return this._statenum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._statenum, value, "statenum");
			}
		}
		
		public static string TableName
		{
			get
			{
				// If two threads make the first call together, both compute and store the same
				// string.
				if ((_tableName == null))
				{
					// The class name and the name given to TableDefinition in initTableDef are the
					// same text today, but only the first would follow a class rename.
					_tableName = typeof(chartcodehist).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
		/// The delegate captures this, so the mapper reaches this instance's fields; they are
		/// passed by ref, so it works on them directly rather than through the property setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._chtnum, Columns.CHTNUM);
				objectMapper.MapColumn(ref this._codingflownum, Columns.CODINGFLOWNUM);
				objectMapper.MapColumn(ref this._codingqueuenum, Columns.CODINGQUEUENUM);
				objectMapper.MapColumn(ref this._transituser, Columns.TRANSITUSER);
				objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref this._entrydate, Columns.ENTRYDATE);
				objectMapper.MapColumn(ref this._finishdate, Columns.FINISHDATE);
				objectMapper.MapColumn(ref this._lcnum, Columns.LCNUM);
				objectMapper.MapColumn(ref this._statenum, Columns.STATENUM);
			}
			);
		}
		
		/// <summary>
		/// Left empty because no column is key-generated; every column has MaxNumKey 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		/// <summary>
		/// Together with the empty SetMaxnumKey, this leaves key values to be set by the caller,
		/// since no column here is generated.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Fields keep their initializers, so both dates start at the shared default and every
		/// number starts at zero.
		/// </summary>
		public chartcodehist()
		{
		}
		
		/// <summary>
		/// Declared before Columns so that _tableDef is already built when the Columns fields read
		/// it.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Each entry is created from a name string and _tableDef, and the names are the same
		/// strings used in initTableDef's datatypes.
		/// </summary>
		public static class Columns
		{
			
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
			
			public static readonly IntegerColumn CODINGFLOWNUM = DatabaseColumn.Create<IntegerColumn>("codingflownum", _tableDef);
			
			public static readonly IntegerColumn CODINGQUEUENUM = DatabaseColumn.Create<IntegerColumn>("codingqueuenum", _tableDef);
			
			/// <summary>
			/// TRANSITUSER sits between CODINGQUEUENUM and USERNUM so the order matches datatypes
			/// in initTableDef.
			/// </summary>
			public static readonly IntegerColumn TRANSITUSER = DatabaseColumn.Create<IntegerColumn>("transituser", _tableDef);
			
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			
			public static readonly DateTimeColumn ENTRYDATE = DatabaseColumn.Create<DateTimeColumn>("entrydate", _tableDef);
			
			public static readonly DateTimeColumn FINISHDATE = DatabaseColumn.Create<DateTimeColumn>("finishdate", _tableDef);
			
			public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
			
			public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
			
			/// <summary>
			/// All lists the nine columns in the same order as datatypes in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
					CHTNUM,
					CODINGFLOWNUM,
					CODINGQUEUENUM,
					TRANSITUSER,
					USERNUM,
					ENTRYDATE,
					FINISHDATE,
					LCNUM,
					STATENUM});
		}
		
		/// <summary>
		/// These are compile-time constants, so code in other assemblies that uses them keeps the
		/// values it was compiled with until it is rebuilt.
		/// </summary>
		public static class ColumnNames
		{
			public const string CHTNUM = "chtnum";
			public const string CODINGFLOWNUM = "codingflownum";
			public const string CODINGQUEUENUM = "codingqueuenum";
			public const string TRANSITUSER = "transituser";
			public const string USERNUM = "usernum";
			public const string ENTRYDATE = "entrydate";
			public const string FINISHDATE = "finishdate";
			public const string LCNUM = "lcnum";
			public const string STATENUM = "statenum";
		}
		
		/// <summary>
		/// Called once, from the _tableDef initializer. It builds nine column definitions, no
		/// primary key and three non-unique indexes. For example, chartcodehist2 covers
		/// codingflownum first and then codingqueuenum, taken from positions 1 and 2.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// Each Property string names the private field that holds that column, such as
			// "_chtnum" for chtnum, so renaming a field means changing its string here as well.
			ColumnDefinition[] datatypes = new ColumnDefinition[] {
					new ColumnDefinition("chtnum", DataType.Integer) { Property = "_chtnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("codingflownum", DataType.Integer) { Property = "_codingflownum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("codingqueuenum", DataType.Integer) { Property = "_codingqueuenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("transituser", DataType.Integer) { Property = "_transituser", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("entrydate", DataType.DateTime) { Property = "_entrydate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("finishdate", DataType.DateTime) { Property = "_finishdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("lcnum", DataType.Integer) { Property = "_lcnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("statenum", DataType.Integer) { Property = "_statenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
			// Positions in datatypes: 0 is chtnum, 1 and 2 are flow and queue, and 4 is usernum,
			// not transituser; adding a column ahead of these would point the indexes at the wrong
			// columns.
			IndexDefinition[] indexList = new IndexDefinition[] {
					new IndexDefinition("chartcodehist1", new ColumnDefinition[] { datatypes[0] }, DbSpace.Meta),
					new IndexDefinition("chartcodehist2", new ColumnDefinition[] { datatypes[1], datatypes[2] }, DbSpace.Meta),
					new IndexDefinition("chartcodehist3", new ColumnDefinition[] { datatypes[4] }, DbSpace.Meta)};
			// Unlike chartcodeflow, this table and its indexes go in the Meta space.
			return new TableDefinition("chartcodehist", datatypes, indexList, DbSpace.Meta, typeof(chartcodehist), "dranerel");
		}
	}
}
