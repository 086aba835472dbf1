using System;
using Meldanix.Data;
using Meldanix.Data.Query;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>Columns/reports that are used for rollup combining, or subtotals based upon defined columns.</summary>
	[Serializable()]
	public sealed class rptschedulerxcols : Meldanix.Data.DataObject
	{
		#region Table Definition

		/// <summary>
		/// The Columns fields below read _tableDef, so this initializer must keep building the
		/// definition before any column object is created.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Column variables
		/// </summary>
		public static class Columns
				{
			/// <summary>
			/// Each column is bound to this table's definition; the name string must match the one
			/// given in initTableDef or the lookup will not resolve.
			/// </summary>
			public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);
			public static readonly IntegerColumn RPTPROVIDERNUM = DatabaseColumn.Create<IntegerColumn>("rptprovidernum", _tableDef);
			public static readonly CharColumn RPTCOLUMNID = DatabaseColumn.Create<CharColumn>("rptcolumnid", _tableDef);
			public static readonly CharColumn COLUMNALIAS = DatabaseColumn.Create<CharColumn>("columnalias", _tableDef);
			public static readonly IntegerColumn COLUMNMODE = DatabaseColumn.Create<IntegerColumn>("columnmode", _tableDef);
			public static readonly IntegerColumn SEQUENCE = DatabaseColumn.Create<IntegerColumn>("sequence", _tableDef);
			public static readonly IntegerColumn WIDTH = DatabaseColumn.Create<IntegerColumn>("width", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			
			/// <summary>
			/// The order here follows the column definitions, so a new column must be added in both
			/// places to be included in All.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {SCHEDTASKNUM, RPTPROVIDERNUM, RPTCOLUMNID, COLUMNALIAS, COLUMNMODE, SEQUENCE, WIDTH, FLAGS});
		}

		/// <summary>
		/// Column names as strings. Prefer the use of the Columns class to prevent errors and reduce usage of magic strings in code.
		/// </summary>
		public static class ColumnNames {
			public const string SCHEDTASKNUM = "schedtasknum";
			public const string RPTPROVIDERNUM = "rptprovidernum";
			public const string RPTCOLUMNID = "rptcolumnid";
			public const string COLUMNALIAS = "columnalias";
			public const string COLUMNMODE = "columnmode";
			public const string SEQUENCE = "sequence";
			public const string WIDTH = "width";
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
			ColumnDefinition[] columns = new ColumnDefinition[8];
			columns[0] = new ColumnDefinition("schedtasknum", DataType.Integer); 
			// Property holds the backing field's name as a string, so renaming _schedtasknum
			// without updating this breaks the mapping.
			columns[0].Property = "_schedtasknum"; 
			// schedtasknum is the only primary column, although the index below also covers
			// rptprovidernum.
			columns[0].IsPrimary = true; 
			columns[0].IsIdentity = false; 
			columns[0].MaxNumKey = 0; 
			columns[1] = new ColumnDefinition("rptprovidernum", DataType.Integer); 
			columns[1].Property = "_rptprovidernum"; 
			columns[1].IsPrimary = false; 
			columns[1].IsIdentity = false; 
			columns[1].MaxNumKey = 0; 
			// Char columns are limited to 255, and the backing strings are not trimmed here, so
			// longer values depend on the data layer or database to reject or truncate them.
			columns[2] = new ColumnDefinition("rptcolumnid", DataType.Char, 255);
			columns[2].Property = "_rptcolumnid"; 
			columns[2].IsPrimary = false; 
			columns[2].IsIdentity = false; 
			columns[2].MaxNumKey = 0; 
			columns[3] = new ColumnDefinition("columnalias", DataType.Char, 255);
			columns[3].Property = "_columnalias"; 
			columns[3].IsPrimary = false; 
			columns[3].IsIdentity = false; 
			columns[3].MaxNumKey = 0; 
			columns[4] = new ColumnDefinition("columnmode", DataType.Integer); 
			columns[4].Property = "_columnmode"; 
			columns[4].IsPrimary = false; 
			columns[4].IsIdentity = false; 
			columns[4].MaxNumKey = 0; 
			columns[5] = new ColumnDefinition("sequence", DataType.Integer); 
			columns[5].Property = "_sequence"; 
			columns[5].IsPrimary = false; 
			columns[5].IsIdentity = false; 
			columns[5].MaxNumKey = 0; 
			columns[6] = new ColumnDefinition("width", DataType.Integer); 
			columns[6].Property = "_width"; 
			columns[6].IsPrimary = false; 
			columns[6].IsIdentity = false; 
			columns[6].MaxNumKey = 0; 
			columns[7] = new ColumnDefinition("flags", DataType.Integer); 
			columns[7].Property = "_flags"; 
			columns[7].IsPrimary = false; 
			columns[7].IsIdentity = false; 
			columns[7].MaxNumKey = 0; 
;
			IndexDefinition[] indices = new IndexDefinition[1];
			// A composite, non-unique index over task and provider, so one task can hold several
			// rows for the same provider.
			indices[0] = new IndexDefinition("rptschedulerxcols1"
				, new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Primary
				);

			return new TableDefinition("rptschedulerxcols", columns, indices, DbSpace.Primary, typeof(rptschedulerxcols), "dranerel");
		}
		#endregion Table Definition

		#region Member Variables
		private static string _tableName;
		/// <summary>
		/// Char fields start at the shared default string rather than null, so a new object never
		/// maps a null into these columns.
		/// </summary>
		private string _rptcolumnid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _columnalias = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		#endregion

		#region Constructor
		/// <summary>
		/// Default constructor
		/// </summary>
		public rptschedulerxcols() : base()
		{
		}
		#endregion Constructor

		#region Method Definition

		#region Default Values

                #endregion Default Value
		/// <summary>
		/// Every field mapped here by ref must also have a matching ColumnDefinition; a field left
		/// out is neither loaded nor saved.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
				objectMapper.MapColumn(ref _rptprovidernum, Columns.RPTPROVIDERNUM);
				objectMapper.MapColumn(ref _rptcolumnid, Columns.RPTCOLUMNID);
				objectMapper.MapColumn(ref _columnalias, Columns.COLUMNALIAS);
				objectMapper.MapColumn(ref _columnmode, Columns.COLUMNMODE);
				objectMapper.MapColumn(ref _sequence, Columns.SEQUENCE);
				objectMapper.MapColumn(ref _width, Columns.WIDTH);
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

		/// <summary>
		/// Integer columns map to long fields, so values wider than 32 bits pass through the object
		/// without narrowing.
		/// </summary>
		private long _schedtasknum;
		/// <summary>
		/// [Required] [Primary] 'rptschedulerxcols.schedtasknum' field value
		/// </summary>
		public long schedtasknum
		{
			get { return _schedtasknum; }
			// The field is only marked changed when the new value differs, so assigning the same
			// key again leaves the object clean.
			set { base.setFieldIfDifferent( ref _schedtasknum, value, "schedtasknum"); }
		}

		private long _rptprovidernum;
		/// <summary>
		/// [Required] 'rptschedulerxcols.rptprovidernum' field value
		/// </summary>
		public long rptprovidernum
		{
			get { return _rptprovidernum; }
			set { base.setFieldIfDifferent( ref _rptprovidernum, value, "rptprovidernum"); }
		}

		/// <summary>
		/// [Required] 'rptschedulerxcols.rptcolumnid' field value
		/// </summary>
		public string rptcolumnid
		{
			get  { return _rptcolumnid; }
			set { base.setFieldIfDifferent( ref _rptcolumnid, value, "rptcolumnid"); }
		}

		/// <summary>
		/// [Required] 'rptschedulerxcols.columnalias' field value
		/// </summary>
		public string columnalias
		{
			get  { return _columnalias; }
			set { base.setFieldIfDifferent( ref _columnalias, value, "columnalias"); }
		}

		private long _columnmode;
		/// <summary>
		/// [Required] 'rptschedulerxcols.columnmode' field value
		/// </summary>
		public long columnmode
		{
			get { return _columnmode; }
			set { base.setFieldIfDifferent( ref _columnmode, value, "columnmode"); }
		}

		private long _sequence;
		/// <summary>
		/// [Required] 'rptschedulerxcols.sequence' field value
		/// </summary>
		public long sequence
		{
			get { return _sequence; }
			set { base.setFieldIfDifferent( ref _sequence, value, "sequence"); }
		}

		private long _width;
		/// <summary>
		/// [Required] 'rptschedulerxcols.width' field value
		/// </summary>
		public long width
		{
			get { return _width; }
			set { base.setFieldIfDifferent( ref _width, value, "width"); }
		}

		private long _flags;
		/// <summary>
		/// [Required] 'rptschedulerxcols.flags' field value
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
				// A lazy cache that is not locked; concurrent first calls may both assign, but
				// always the same value.
				if (_tableName == null)
				{
					// The type name is used, so renaming the class changes TableName while the
					// definition keeps "rptschedulerxcols".
					_tableName = typeof(rptschedulerxcols).Name;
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
				// Always false: keys come from the caller, and SetMaxnumKey generates none.
				return false;
			}
		}

		#endregion Properties
		#endregion Method Definition
	}
}
