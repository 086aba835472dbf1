/*
 * Maps one row of the licusage table onto a serializable DataObject with four columns: a Timestamp
 * and three Integer columns held as long. It uses the same arrangement as licensetable, with a
 * static definition, typed Columns and ColumnNames kept in step with the fields, and a map action
 * in InitializeColumns. Unlike licensetable, no column here is primary, and the definition
 * declares one index.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;


	[System.Serializable()]
	public sealed class licusage : DataObject
	{
		internal static TableDefinition initTableDef()
		{

			// Kept in a local array so that the index definition can reuse the same
			// ColumnDefinition objects by position.
			ColumnDefinition[] _columns = new ColumnDefinition[]{
				new ColumnDefinition("logdate", DataType.Timestamp) { Property = "_logdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("workstationnum", DataType.Integer) { Property = "_workstationnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("producttype", DataType.Integer) { Property = "_producttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("usagecount", DataType.Integer) { Property = "_usagecount", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// Index licusage1 covers _columns[0] and _columns[2], which are logdate and
			// producttype. Inserting or reordering entries in the array would silently change
			// which columns the index covers. Both the index and the table are placed in
			// DbSpace.Index.
			TableDefinition _tempTableDef = new TableDefinition("licusage", _columns, new IndexDefinition[]{new IndexDefinition("licusage1", new ColumnDefinition[]{_columns[0], _columns[2]}, DbSpace.Index)}, DbSpace.Index, typeof(FenteLor.licusage), "dranerel"); 
			return _tempTableDef;
		}

		#region Private Variables
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		/// <summary>
		/// Declared among the fields, but C# runs field initializers before the constructor body
		/// whatever their textual order.
		/// </summary>
		public licusage()
		{

		}

		/// <summary>
		/// logdate starts at the shared default DateTime, and the three long fields start at 0.
		/// </summary>
		private System.DateTime _logdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _workstationnum = 0;
		private long _producttype = 0;
		private long _usagecount = 0;

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return (_tableDef);
		}
		#endregion Private Variables
		#region Public Properties

		/// <summary>
		/// As in licensetable, each setter passes the field by reference, the value and the column
		/// name to setFieldIfDifferent.
		/// </summary>
		public System.DateTime logdate
		{
			get { return _logdate; }
			set { base.setFieldIfDifferent(ref _logdate, value, "logdate"); }
		}

		public long workstationnum
		{
			get { return _workstationnum; }
			set { base.setFieldIfDifferent(ref _workstationnum, value, "workstationnum"); }
		}

		public long producttype
		{
			get { return _producttype; }
			set { base.setFieldIfDifferent(ref _producttype, value, "producttype"); }
		}

		public long usagecount
		{
			get { return _usagecount; }
			set { base.setFieldIfDifferent(ref _usagecount, value, "usagecount"); }
		}

		#endregion Public Properties
		#region Database Columns
		/// <summary>
		/// All is declared last so that the four columns it lists already exist when its
		/// initializer runs.
		/// </summary>
		public static class Columns
		{
			public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>("logdate", _tableDef);

			public static readonly IntegerColumn WORKSTATIONNUM = DatabaseColumn.Create<IntegerColumn>("workstationnum", _tableDef);

			public static readonly IntegerColumn PRODUCTTYPE = DatabaseColumn.Create<IntegerColumn>("producttype", _tableDef);

			public static readonly IntegerColumn USAGECOUNT = DatabaseColumn.Create<IntegerColumn>("usagecount", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{LOGDATE, WORKSTATIONNUM, PRODUCTTYPE, USAGECOUNT});
		} // End Columns class
		public static class ColumnNames
		{
			public const string LOGDATE = "logdate";

			public const string WORKSTATIONNUM = "workstationnum";

			public const string PRODUCTTYPE = "producttype";

			public const string USAGECOUNT = "usagecount";

		} // End ColumnNames class

		#endregion Database Columns

		/// <summary>
		/// Captures this instance and pairs each of the four fields with its Columns entry in
		/// definition order.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref this._logdate, Columns.LOGDATE);
				objectMapper.MapColumn(ref this._workstationnum, Columns.WORKSTATIONNUM);
				objectMapper.MapColumn(ref this._producttype, Columns.PRODUCTTYPE);
				objectMapper.MapColumn(ref this._usagecount, Columns.USAGECOUNT);
			});
		}

		#region Static Methods
		/// <summary>
		/// Returns the cached class name, "licusage", which equals the table name passed to
		/// TableDefinition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(licusage).Name;
				}
				return _tableName;
			}
		}

		#endregion Static Methods
		#region Methods
		/// <summary>
		/// Empty, consistent with every column having MaxNumKey 0 and none being an identity.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override System.Boolean UseNonStandardKeyGeneration
		{
			get
			{
				return (false);
			}
		}

		#endregion Methods
	} // End of licusage class
}
