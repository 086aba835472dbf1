using System;
using Meldanix.Data;
using Meldanix.Data.Query;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>Schedule Report tasks are simple mappings of reports which should be run when the schedule service runs.</summary>
	[Serializable()]
	public sealed class rptschedreporttask : Meldanix.Data.DataObject
	{
		#region Table Definition

		/// <summary>
		/// The Columns fields below read this definition, so it must be built first.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Column variables
		/// </summary>
		public static class Columns
				{
			/// <summary>
			/// The name strings must match initTableDef exactly.
			/// </summary>
			public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly CharColumn FULLFILEPATH = DatabaseColumn.Create<CharColumn>("fullfilepath", _tableDef);
			public static readonly CharColumn NETWORKLOCATION = DatabaseColumn.Create<CharColumn>("networklocation", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {SCHEDTASKNUM, ITEMTYPENUM, FULLFILEPATH, NETWORKLOCATION, FLAGS});
		}

		/// <summary>
		/// Column names as strings. Prefer the use of the Columns class to prevent errors and reduce usage of magic strings in code.
		/// </summary>
		public static class ColumnNames {
			public const string SCHEDTASKNUM = "schedtasknum";
			public const string ITEMTYPENUM = "itemtypenum";
			public const string FULLFILEPATH = "fullfilepath";
			public const string NETWORKLOCATION = "networklocation";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// Returns the TableDefinition
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		/// <summary>
		/// Create the table definition
		/// </summary>
		internal static TableDefinition initTableDef() {
			// The array size must equal the number of columns defined below.
			ColumnDefinition[] columns = new ColumnDefinition[5];
			columns[0] = new ColumnDefinition("schedtasknum", DataType.Integer); 
			columns[0].Property = "_schedtasknum"; 
			// No column in this table is marked primary; uniqueness of schedtasknum comes only
			// from the unique index below.
			columns[0].IsPrimary = false; 
			columns[0].IsIdentity = false; 
			columns[0].MaxNumKey = 0; 
			columns[1] = new ColumnDefinition("itemtypenum", DataType.Integer); 
			columns[1].Property = "_itemtypenum"; 
			columns[1].IsPrimary = false; 
			columns[1].IsIdentity = false; 
			columns[1].MaxNumKey = 0; 
			// The 255 limit applies to both path columns and is not checked by the setters.
			columns[2] = new ColumnDefinition("fullfilepath", DataType.Char, 255);
			columns[2].Property = "_fullfilepath"; 
			columns[2].IsPrimary = false; 
			columns[2].IsIdentity = false; 
			columns[2].MaxNumKey = 0; 
			columns[3] = new ColumnDefinition("networklocation", DataType.Char, 255);
			columns[3].Property = "_networklocation"; 
			columns[3].IsPrimary = false; 
			columns[3].IsIdentity = false; 
			columns[3].MaxNumKey = 0; 
			columns[4] = new ColumnDefinition("flags", DataType.Integer); 
			columns[4].Property = "_flags"; 
			columns[4].IsPrimary = false; 
			columns[4].IsIdentity = false; 
			columns[4].MaxNumKey = 0; 
;
			IndexDefinition[] indices = new IndexDefinition[1];
			// This index and the table use DbSpace.DRANEREL, unlike the other scheduler tables, which
			// use Primary.
			indices[0] = new IndexDefinition("rptschedreporttask1"
				, new ColumnDefinition[] { columns[0] }, DbSpace.DRANEREL
				);
				// With this flag, a second row for the same schedtasknum is rejected, so each task
				// maps one report.
				indices[0].IsUnique = true;

			return new TableDefinition("rptschedreporttask", columns, indices, DbSpace.DRANEREL, typeof(rptschedreporttask), "dranerel");
		}
		#endregion Table Definition

		#region Member Variables
		private static string _tableName;
		/// <summary>
		/// Path fields start at the shared default string, not null.
		/// </summary>
		private string _fullfilepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _networklocation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		#endregion

		#region Constructor
		/// <summary>
		/// Default constructor
		/// </summary>
		public rptschedreporttask() : base()
		{
		}
		#endregion Constructor

		#region Method Definition

		#region Default Values

                #endregion Default Value
		/// <summary>
		/// Mapped fields need matching definitions; one left out here is neither loaded nor saved.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _fullfilepath, Columns.FULLFILEPATH);
				objectMapper.MapColumn(ref _networklocation, Columns.NETWORKLOCATION);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                    
			});
		}

	    /// <summary>
	    /// Set the Max Key, unused because the DataObject doesn't contain an identity column.
	    /// </summary>
	    /// <param name="dataSourceName">Name of the data source or null for all datasources</param>
	    public override void SetMaxnumKey(string dataSourceName)
		{
		}

		#region Properties

		private long _schedtasknum;
		/// <summary>
		/// [Required] 'rptschedreporttask.schedtasknum' field value
		/// </summary>
		public long schedtasknum
		{
			get { return _schedtasknum; }
			// The field is only marked changed when the value differs.
			set { base.setFieldIfDifferent( ref _schedtasknum, value, "schedtasknum"); }
		}

		private long _itemtypenum;
		/// <summary>
		/// [Required] 'rptschedreporttask.itemtypenum' field value
		/// </summary>
		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { base.setFieldIfDifferent( ref _itemtypenum, value, "itemtypenum"); }
		}

		/// <summary>
		/// [Required] 'rptschedreporttask.fullfilepath' field value
		/// </summary>
		public string fullfilepath
		{
			get  { return _fullfilepath; }
			set { base.setFieldIfDifferent( ref _fullfilepath, value, "fullfilepath"); }
		}

		/// <summary>
		/// [Required] 'rptschedreporttask.networklocation' field value
		/// </summary>
		public string networklocation
		{
			get  { return _networklocation; }
			set { base.setFieldIfDifferent( ref _networklocation, value, "networklocation"); }
		}

		private long _flags;
		/// <summary>
		/// [Required] 'rptschedreporttask.flags' field value
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set { base.setFieldIfDifferent( ref _flags, value, "flags"); }
		}

		/// <summary>
		/// Gets the table name associated with the current class.
		/// </summary>
		public static string TableName
		{
			get 
			{ 
				// An unlocked lazy cache; a race only repeats the same assignment.
				if (_tableName == null)
				{
					// Renaming the class changes this value but not the definition's
					// "rptschedreporttask".
					_tableName = typeof(rptschedreporttask).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Gets whether standard key generation should be used. Classes with primary keys can
		/// consider using this property to determine whether the object should be saved as a new
		/// object when that key has already been set (i.e, when this is false, you should consider
		/// saving new objects that have their primary keys already set).
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Always false; schedtasknum is always supplied by the caller.
				return false;
			}
		}

		#endregion Properties
		#endregion Method Definition
	}
}
