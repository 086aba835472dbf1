/*
 * Maps one row of the rmviewitemfilter table onto an object with nine columns: an integer primary
 * key, two 255-character string columns and six further integer columns. initTableDef runs once
 * during static initialization to build the shared table definition, and the nested Columns class
 * builds typed handles from it on its first use. InitializeColumns binds every private field by
 * reference to its handle, and each public setter hands the new value with its column name to
 * setFieldIfDifferent. The column names appear four times, in the definition array, in the
 * mapping, in Columns and in ColumnNames, and a change to one must be repeated in all of them.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// This is the DataObject that maps to table rmviewitemfilter.
	/// </summary>
	[Serializable]
	public sealed class rmviewitemfilter : DataObject
	{
		/// <summary>
		/// Returns the single static definition, shared by every instance of this type.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		// When updating the data model, please ensure that the static column variables below match the columns of the table
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#region Fields

		private long _viewitemfilterid;
		private long _addlistfilterid;
		private long _filterid;
		/// <summary>
		/// Both string fields, linkedaddress and sourceaddress, begin at the shared default
		/// constant rather than null; the seven long fields begin at 0.
		/// </summary>
		private string _linkedaddress = Common.Default.ONBASE_DEFAULT_STRING;
		private string _sourceaddress = Common.Default.ONBASE_DEFAULT_STRING;
		private long _viewitemid;
		private long _flags;
		private long _atlviewastype;
		private long _viewastype;
		private static string _tableName;

		public long viewitemfilterid
		{
			get { return _viewitemfilterid; }
			// The literal passed with each value names the column and has to match the name used
			// in initTableDef.
			set { setFieldIfDifferent(ref _viewitemfilterid, value, "viewitemfilterid"); }
		}

		public long addlistfilterid
		{
			get { return _addlistfilterid; }
			set { setFieldIfDifferent(ref _addlistfilterid, value, "addlistfilterid"); }
		}

		public long filterid
		{
			get { return _filterid; }
			set { setFieldIfDifferent(ref _filterid, value, "filterid"); }
		}

		public string linkedaddress
		{
			get { return _linkedaddress; }
			// The string setters take the value as given; nothing here checks it against the
			// 255-character length defined for the column.
			set { setFieldIfDifferent(ref _linkedaddress, value, "linkedaddress"); }
		}

		public string sourceaddress
		{
			get { return _sourceaddress; }
			set { setFieldIfDifferent(ref _sourceaddress, value, "sourceaddress"); }
		}

		public long viewitemid
		{
			get { return _viewitemid; }
			set { setFieldIfDifferent(ref _viewitemid, value, "viewitemid"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		public long atlviewastype
		{
			get { return _atlviewastype; }
			set { setFieldIfDifferent(ref _atlviewastype, value, "atlviewastype"); }
		}

		public long viewastype
		{
			get { return _viewastype; }
			set { setFieldIfDifferent(ref _viewastype, value, "viewastype"); }
		}

		public static string TableName
		{
			get
			{
				// The type name is cached on first read; two threads may both set it, but they
				// store the same string.
				if (_tableName == null)
				{
					_tableName = typeof(rmviewitemfilter).Name;
				}

				return _tableName;
			}
		}
		#endregion


		#region Mapping


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Nine MapColumn calls, one per field, in the same order as the definition array; each
			// ref lets the mapper read and write the field directly.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _viewitemfilterid, Columns.VIEWITEMFILTERID);
				objectMapper.MapColumn(ref _addlistfilterid, Columns.ADDLISTFILTERID);
				objectMapper.MapColumn(ref _filterid, Columns.FILTERID);
				objectMapper.MapColumn(ref _linkedaddress, Columns.LINKEDADDRESS);
				objectMapper.MapColumn(ref _sourceaddress, Columns.SOURCEADDRESS);
				objectMapper.MapColumn(ref _viewitemid, Columns.VIEWITEMID);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _atlviewastype, Columns.ATLVIEWASTYPE);
				objectMapper.MapColumn(ref _viewastype, Columns.VIEWASTYPE);
			});
		}

		/// <summary>
		/// Empty override, so nothing is done with the data source name for this table.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) { }

		/// <summary>
		/// Returns true unconditionally for every instance.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return true;  } }

		#endregion

		#region Initialization

		internal static TableDefinition initTableDef()
		{
			// Nine slots; index 0 is the only primary key and the only indexed column.
			ColumnDefinition[] columns = new ColumnDefinition[9];
			columns[0] = new ColumnDefinition("viewitemfilterid", DataType.Integer);
			columns[0].Property = "_viewitemfilterid";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("addlistfilterid", DataType.Integer);
			columns[1].Property = "_addlistfilterid";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("filterid", DataType.Integer);
			columns[2].Property = "_filterid";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			// Indices 3 and 4 are the two WChar columns, each with a length of 255; every other
			// column is Integer and backed by a long field.
			columns[3] = new ColumnDefinition("linkedaddress", DataType.WChar, 255);
			columns[3].Property = "_linkedaddress";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("sourceaddress", DataType.WChar, 255);
			columns[4].Property = "_sourceaddress";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("viewitemid", DataType.Integer);
			columns[5].Property = "_viewitemid";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new ColumnDefinition("flags", DataType.Integer);
			columns[6].Property = "_flags";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new ColumnDefinition("atlviewastype", DataType.Integer);
			columns[7].Property = "_atlviewastype";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new ColumnDefinition("viewastype", DataType.Integer);
			columns[8].Property = "_viewastype";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			
			// The table and its single index rmviewitemfilter1 both use DbSpace.Data, and the
			// index lists only columns[0].
			return new TableDefinition
				("rmviewitemfilter", columns, new IndexDefinition[]{
						new IndexDefinition("rmviewitemfilter1", new ColumnDefinition[]{columns[0]}, DbSpace.Data)},
				DbSpace.Data, 
				typeof(rmviewitemfilter), "dranerel");
		}
		#endregion

		#region Constructor

		public rmviewitemfilter()
		{	
		}
		#endregion
		
		public static class Columns
		{
			/// <summary>
			/// The explicit static constructor makes these initializers run when Columns is first
			/// used.
			/// </summary>
			static Columns() { }
			/// <summary>
			/// Each handle reads _tableDef, so the outer type's initializer has already run and the
			/// definition exists.
			/// </summary>
			public static readonly IntegerColumn VIEWITEMFILTERID = DatabaseColumn.Create<IntegerColumn>("viewitemfilterid", _tableDef);
			public static readonly IntegerColumn ADDLISTFILTERID = DatabaseColumn.Create<IntegerColumn>("addlistfilterid", _tableDef);
			public static readonly IntegerColumn FILTERID = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);
			public static readonly CharColumn LINKEDADDRESS = DatabaseColumn.Create<CharColumn>("linkedaddress", _tableDef);
			public static readonly CharColumn SOURCEADDRESS = DatabaseColumn.Create<CharColumn>("sourceaddress", _tableDef);
			public static readonly IntegerColumn VIEWITEMID = DatabaseColumn.Create<IntegerColumn>("viewitemid", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn ATLVIEWASTYPE = DatabaseColumn.Create<IntegerColumn>("atlviewastype", _tableDef);
			public static readonly IntegerColumn VIEWASTYPE = DatabaseColumn.Create<IntegerColumn>("viewastype", _tableDef);

			/// <summary>
			/// All lists the handles in definition order; it must stay below them, because field
			/// initializers run in textual order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { VIEWITEMFILTERID, ADDLISTFILTERID, FILTERID, LINKEDADDRESS, SOURCEADDRESS, VIEWITEMID, FLAGS, ATLVIEWASTYPE, VIEWASTYPE });
		}

		public static class ColumnNames
		{
			/// <summary>
			/// These constants repeat the literal names used above and are not derived from the
			/// definition.
			/// </summary>
			public const string VIEWITEMFILTERID = "viewitemfilterid";
			public const string ADDLISTFILTERID = "addlistfilterid";
			public const string FILTERID = "filterid";
			public const string LINKEDADDRESS = "linkedaddress";
			public const string SOURCEADDRESS = "sourceaddress";
			public const string VIEWITEMID = "viewitemid";
			public const string FLAGS = "flags";
			public const string ATLVIEWASTYPE = "atlviewastype";
			public const string VIEWASTYPE = "viewastype";
		}

	}

		
}
