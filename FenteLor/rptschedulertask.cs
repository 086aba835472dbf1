using System;
using Meldanix.Data;
using Meldanix.Data.Query;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>Schedule report tasks contain what reports should be run and output for documents.</summary>
	[Serializable()]
	public sealed class rptschedulertask : Meldanix.Data.DataObject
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
			public static readonly IntegerColumn DOCUMENTTYPE = DatabaseColumn.Create<IntegerColumn>("documenttype", _tableDef);
			public static readonly CharColumn FULLFILEPATH = DatabaseColumn.Create<CharColumn>("fullfilepath", _tableDef);
			public static readonly CharColumn NETWORKLOCATION = DatabaseColumn.Create<CharColumn>("networklocation", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {SCHEDTASKNUM, DOCUMENTTYPE, FULLFILEPATH, NETWORKLOCATION, FLAGS});
		}

		/// <summary>
		/// Column names as strings. Prefer the use of the Columns class to prevent errors and reduce usage of magic strings in code.
		/// </summary>
		public static class ColumnNames {
			public const string SCHEDTASKNUM = "schedtasknum";
			public const string DOCUMENTTYPE = "documenttype";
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
			// schedtasknum is both primary and covered by a unique index, so there is one row per
			// task.
			columns[0].IsPrimary = true; 
			columns[0].IsIdentity = false; 
			columns[0].MaxNumKey = 0; 
			columns[1] = new ColumnDefinition("documenttype", DataType.Integer); 
			columns[1].Property = "_documenttype"; 
			columns[1].IsPrimary = false; 
			columns[1].IsIdentity = false; 
			columns[1].MaxNumKey = 0; 
			// Output path columns are limited to 255; the setters do not check length.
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
			// The unique single-column index enforces at most one output location per task.
			indices[0] = new IndexDefinition("rptschedulertask1"
				, new ColumnDefinition[] { columns[0] }, DbSpace.Primary
				);
				indices[0].IsUnique = true;

			return new TableDefinition("rptschedulertask", columns, indices, DbSpace.Primary, typeof(rptschedulertask), "dranerel");
		}
		#endregion Table Definition

		#region Member Variables
		private static string _tableName;
		/// <summary>
		/// Starts at the shared default string rather than null.
		/// </summary>
		private string _fullfilepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _networklocation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		#endregion

		#region Constructor
		/// <summary>
		/// Default constructor
		/// </summary>
		public rptschedulertask() : base()
		{
		}
		#endregion Constructor

		#region Method Definition

		#region Default Values

                #endregion Default Value
		/// <summary>
		/// Each field mapped here must have a ColumnDefinition whose Property string names it.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
				objectMapper.MapColumn(ref _documenttype, Columns.DOCUMENTTYPE);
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
		/// [Required] [Primary] 'rptschedulertask.schedtasknum' field value
		/// </summary>
		public long schedtasknum
		{
			get { return _schedtasknum; }
			// The field is only marked changed when the value differs.
			set { base.setFieldIfDifferent( ref _schedtasknum, value, "schedtasknum"); }
		}

		private long _documenttype;
		/// <summary>
		/// [Required] 'rptschedulertask.documenttype' field value
		/// </summary>
		public long documenttype
		{
			get { return _documenttype; }
			set { base.setFieldIfDifferent( ref _documenttype, value, "documenttype"); }
		}

		/// <summary>
		/// [Required] 'rptschedulertask.fullfilepath' field value
		/// </summary>
		public string fullfilepath
		{
			get  { return _fullfilepath; }
			set { base.setFieldIfDifferent( ref _fullfilepath, value, "fullfilepath"); }
		}

		/// <summary>
		/// [Required] 'rptschedulertask.networklocation' field value
		/// </summary>
		public string networklocation
		{
			get  { return _networklocation; }
			set { base.setFieldIfDifferent( ref _networklocation, value, "networklocation"); }
		}

		private long _flags;
		/// <summary>
		/// [Required] 'rptschedulertask.flags' field value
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
				// An unlocked lazy cache; concurrent first calls assign the same value.
				if (_tableName == null)
				{
					// Tied to the class name, not to the definition's table name string.
					_tableName = typeof(rptschedulertask).Name;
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
				// Always false; callers set schedtasknum before saving.
				return false;
			}
		}

		#endregion Properties
		#endregion Method Definition
	}
}
