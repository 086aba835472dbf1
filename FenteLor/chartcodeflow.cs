/*
 * Maps one row of the chartcodeflow table onto a serializable DataObject with eleven fields: ten
 * long values and one DateTime. The static initTableDef builds the table schema once, during type
 * initialization, and stores it in _tableDef. The nested Columns class builds its typed column
 * objects against that same definition, and InitializeColumns binds each backing field to its
 * column by reference. Property setters pass each new value and its column name to the base
 * class's setFieldIfDifferent instead of assigning the field directly.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
	
	[Serializable]
	public sealed class chartcodeflow : DataObject
	{
		
		/// <summary>
		/// Each backing field name here is repeated as a Property string in initTableDef, so
		/// renaming a field means changing that string as well.
		/// </summary>
		private long _chtnum;
		
		private long _codingflownum;
		
		private long _codingqueuenum;
		
		private long _usernum;
		
		/// <summary>
		/// Starts at the shared default DateTime from FenteLor.Common.Default, so a new object
		/// holds that value until it is set or mapped.
		/// </summary>
		private System.DateTime _entrydate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		
		private long _iscompleted;
		
		private long _admittypenum;
		
		private long _facilitynum;
		
		private long _processpriority;
		
		private long _lcnum;
		
		private long _statenum;
		
		private static string _tableName;
		
		/// <summary>
		/// Returns the schema that initTableDef built once; every instance shares this single
		/// static definition.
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
				// The name passed must match the column spelling used in Columns, ColumnNames and
				// initTableDef, since it is the only link between this setter and its column.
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
		
		public long iscompleted
		{
			get
			{
				return this._iscompleted;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._iscompleted, value, "iscompleted");
			}
		}
		
		public long admittypenum
		{
			get
			{
				return this._admittypenum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._admittypenum, value, "admittypenum");
			}
		}
		
		public long facilitynum
		{
			get
			{
				return this._facilitynum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._facilitynum, value, "facilitynum");
			}
		}
		
		public long processpriority
		{
			get
			{
				return this._processpriority;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref this._processpriority, value, "processpriority");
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
		
		/// <summary>
		/// Filled in on first read from the type name, which gives "chartcodeflow", the same string
		/// initTableDef passes as the table name; renaming the class would make the two differ.
		/// </summary>
		public static string TableName
		{
			get
			{
				if ((_tableName == null))
				{
					_tableName = typeof(chartcodeflow).Name;
				}
				return _tableName;
			}
		}
		
		/// <summary>
		/// Registers a delegate instead of mapping straight away; the delegate captures this, so
		/// whenever the mapper runs it reads or writes this instance's fields through ref.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
			{
				// Fields are mapped in the same order that Columns.All lists them. A new column
				// needs a line here, a Columns entry, a ColumnNames constant and a
				// ColumnDefinition.
				objectMapper.MapColumn(ref this._chtnum, Columns.CHTNUM);
				objectMapper.MapColumn(ref this._codingflownum, Columns.CODINGFLOWNUM);
				objectMapper.MapColumn(ref this._codingqueuenum, Columns.CODINGQUEUENUM);
				objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref this._entrydate, Columns.ENTRYDATE);
				objectMapper.MapColumn(ref this._iscompleted, Columns.ISCOMPLETED);
				objectMapper.MapColumn(ref this._admittypenum, Columns.ADMITTYPENUM);
				objectMapper.MapColumn(ref this._facilitynum, Columns.FACILITYNUM);
				objectMapper.MapColumn(ref this._processpriority, Columns.PROCESSPRIORITY);
				objectMapper.MapColumn(ref this._lcnum, Columns.LCNUM);
				objectMapper.MapColumn(ref this._statenum, Columns.STATENUM);
			}
			);
		}
		
		/// <summary>
		/// No key value is assigned here, and every column in initTableDef also has MaxNumKey 0.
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
		
		public chartcodeflow()
		{
		}
		
		/// <summary>
		/// Because this initializer is static, initTableDef runs once, when the type is
		/// initialized. Static fields are not part of an instance's serialized data.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();
		
		/// <summary>
		/// Each column object is created from _tableDef, so touching any member of Columns first
		/// initializes chartcodeflow, which runs initTableDef.
		/// </summary>
		public static class Columns
		{
			
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
			
			public static readonly IntegerColumn CODINGFLOWNUM = DatabaseColumn.Create<IntegerColumn>("codingflownum", _tableDef);
			
			public static readonly IntegerColumn CODINGQUEUENUM = DatabaseColumn.Create<IntegerColumn>("codingqueuenum", _tableDef);
			
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			
			public static readonly DateTimeColumn ENTRYDATE = DatabaseColumn.Create<DateTimeColumn>("entrydate", _tableDef);
			
			public static readonly IntegerColumn ISCOMPLETED = DatabaseColumn.Create<IntegerColumn>("iscompleted", _tableDef);
			
			public static readonly IntegerColumn ADMITTYPENUM = DatabaseColumn.Create<IntegerColumn>("admittypenum", _tableDef);
			
			public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
			
			public static readonly IntegerColumn PROCESSPRIORITY = DatabaseColumn.Create<IntegerColumn>("processpriority", _tableDef);
			
			public static readonly IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
			
			public static readonly IntegerColumn STATENUM = DatabaseColumn.Create<IntegerColumn>("statenum", _tableDef);
			
			/// <summary>
			/// Gathers all eleven columns in declaration order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
					CHTNUM,
					CODINGFLOWNUM,
					CODINGQUEUENUM,
					USERNUM,
					ENTRYDATE,
					ISCOMPLETED,
					ADMITTYPENUM,
					FACILITYNUM,
					PROCESSPRIORITY,
					LCNUM,
					STATENUM});
		}
		
		/// <summary>
		/// Compile-time constants, usable in attributes and switch cases. Each one must spell its
		/// column exactly as initTableDef does.
		/// </summary>
		public static class ColumnNames
		{
			public const string CHTNUM = "chtnum";
			public const string CODINGFLOWNUM = "codingflownum";
			public const string CODINGQUEUENUM = "codingqueuenum";
			public const string USERNUM = "usernum";
			public const string ENTRYDATE = "entrydate";
			public const string ISCOMPLETED = "iscompleted";
			public const string ADMITTYPENUM = "admittypenum";
			public const string FACILITYNUM = "facilitynum";
			public const string PROCESSPRIORITY = "processpriority";
			public const string LCNUM = "lcnum";
			public const string STATENUM = "statenum";
		}
		
		/// <summary>
		/// No column here is marked primary or identity, so this table declares no key. The four
		/// indexes below are the only lookup structures defined for it.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] datatypes = new ColumnDefinition[] {
					new ColumnDefinition("chtnum", DataType.Integer) { Property = "_chtnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("codingflownum", DataType.Integer) { Property = "_codingflownum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("codingqueuenum", DataType.Integer) { Property = "_codingqueuenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("usernum", DataType.Integer) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("entrydate", DataType.DateTime) { Property = "_entrydate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("iscompleted", DataType.Integer) { Property = "_iscompleted", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("admittypenum", DataType.Integer) { Property = "_admittypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("facilitynum", DataType.Integer) { Property = "_facilitynum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("processpriority", DataType.Integer) { Property = "_processpriority", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("lcnum", DataType.Integer) { Property = "_lcnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
					new ColumnDefinition("statenum", DataType.Integer) { Property = "_statenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
			// Indexes pick columns by array position. Positions 1 and 2 are codingflownum and
			// codingqueuenum, 3 is usernum, 7 then 6 are facilitynum then admittypenum, and 0 and
			// 10 are chtnum and statenum. Reordering datatypes silently changes what each index
			// covers.
			IndexDefinition[] indexList = new IndexDefinition[] {
					new IndexDefinition("chartcodeflow2", new ColumnDefinition[] { datatypes[1], datatypes[2] }, DbSpace.Data),
					new IndexDefinition("chartcodeflow3", new ColumnDefinition[] { datatypes[3] }, DbSpace.Data),
					new IndexDefinition("chartcodeflow4", new ColumnDefinition[] { datatypes[7], datatypes[6] }, DbSpace.Data),
					new IndexDefinition("chartcodeflow5", new ColumnDefinition[] { datatypes[0], datatypes[10] }, DbSpace.Data)};
			// The table and its indexes are created in the Data space, under the "dranerel" owner given
			// here.
			return new TableDefinition("chartcodeflow", datatypes, indexList, DbSpace.Data, typeof(chartcodeflow), "dranerel");
		}
	}
}
