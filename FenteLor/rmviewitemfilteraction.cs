/*
 * Maps one row of the rmviewitemfilteraction table onto an object with four integer columns, the
 * first being the primary key. The table definition is built once by initTableDef during static
 * initialization and shared by every instance, and the nested Columns class creates typed handles
 * from it. InitializeColumns binds each long field to its handle by reference, and the setters
 * pass changes to setFieldIfDifferent with the column name.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// This is the DataObject that maps to table rmviewitemfilteraction.
	/// </summary>
	[Serializable]
	public sealed class rmviewitemfilteraction : DataObject
	{
		/// <summary>
		/// Returns the shared definition built once during static initialization.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		// When updating the data model, please ensure that the static column variables below match the columns of the table
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#region Fields

		/// <summary>
		/// With no string column, every field starts at 0 after construction.
		/// </summary>
		private long _viewitemfilteractionid;
		private long _actionid;
		private long _filterid;
		private long _viewitemid;
		private static string _tableName;

		public long viewitemfilteractionid
		{
			get { return _viewitemfilteractionid; }
			// The column name literal must match the one given in initTableDef.
			set { setFieldIfDifferent(ref _viewitemfilteractionid, value, "viewitemfilteractionid"); }
		}

		public long actionid
		{
			get { return _actionid; }
			set { setFieldIfDifferent(ref _actionid, value, "actionid"); }
		}

		public long filterid
		{
			get { return _filterid; }
			set { setFieldIfDifferent(ref _filterid, value, "filterid"); }
		}

		public long viewitemid
		{
			get { return _viewitemid; }
			set { setFieldIfDifferent(ref _viewitemid, value, "viewitemid"); }
		}

		public static string TableName
		{
			get
			{
				// Caches the type name, which equals the table name only because the class is
				// named after the table.
				if (_tableName == null)
				{
					_tableName = typeof(rmviewitemfilteraction).Name;
				}

				return _tableName;
			}
		}
		#endregion


		#region Mapping


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Four fields are mapped in definition order, each bound by reference to its Columns
			// handle.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _viewitemfilteractionid, Columns.VIEWITEMFILTERACTIONID);
				objectMapper.MapColumn(ref _actionid, Columns.ACTIONID);
				objectMapper.MapColumn(ref _filterid, Columns.FILTERID);
				objectMapper.MapColumn(ref _viewitemid, Columns.VIEWITEMID);
			});
		}

		public override void SetMaxnumKey(string dataSourceName) { }

		public override bool UseNonStandardKeyGeneration { get { return true;  } }

		#endregion

		#region Initialization

		internal static TableDefinition initTableDef()
		{
			// The array length must equal the four columns assigned below; only index 0 is primary
			// and indexed.
			ColumnDefinition[] columns = new ColumnDefinition[4];
			columns[0] = new ColumnDefinition("viewitemfilteractionid", DataType.Integer);
			columns[0].Property = "_viewitemfilteractionid";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("actionid", DataType.Integer);
			columns[1].Property = "_actionid";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("filterid", DataType.Integer);
			columns[2].Property = "_filterid";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("viewitemid", DataType.Integer);
			columns[3].Property = "_viewitemid";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			
			// A single index, rmviewitemfilteraction1, covers viewitemfilteractionid, with the
			// table and index in DbSpace.Data.
			return new TableDefinition
				("rmviewitemfilteraction", columns, new IndexDefinition[]{
						new IndexDefinition("rmviewitemfilteraction1", new ColumnDefinition[]{columns[0]}, DbSpace.Data)},
				DbSpace.Data, 
				typeof(rmviewitemfilteraction), "dranerel");
		}
		#endregion

		#region Constructor

		public rmviewitemfilteraction()
		{	
		}
		#endregion
		
		public static class Columns
		{
			static Columns() { }
			/// <summary>
			/// Reading _tableDef runs the outer type's initializer first, so the handles bind to a
			/// definition that exists.
			/// </summary>
			public static readonly IntegerColumn VIEWITEMFILTERACTIONID = DatabaseColumn.Create<IntegerColumn>("viewitemfilteractionid", _tableDef);
			public static readonly IntegerColumn ACTIONID = DatabaseColumn.Create<IntegerColumn>("actionid", _tableDef);
			public static readonly IntegerColumn FILTERID = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);
			public static readonly IntegerColumn VIEWITEMID = DatabaseColumn.Create<IntegerColumn>("viewitemid", _tableDef);

			/// <summary>
			/// Built last, after the four handles above have been set in textual order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { VIEWITEMFILTERACTIONID, ACTIONID, FILTERID, VIEWITEMID });
		}

		public static class ColumnNames
		{
			public const string VIEWITEMFILTERACTIONID = "viewitemfilteractionid";
			public const string ACTIONID = "actionid";
			public const string FILTERID = "filterid";
			public const string VIEWITEMID = "viewitemid";
		}

	}

		
}
