using System;
using Meldanix.Data;
using Meldanix.Data.Query;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>Item data retrieval column choices as well as item headers.</summary>
	[Serializable()]
	public sealed class rptschedulerxitemdata : Meldanix.Data.DataObject
	{
		#region Table Definition

		/// <summary>
		/// The Columns fields below depend on this definition already being built.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Column variables
		/// </summary>
		public static class Columns
				{
			/// <summary>
			/// The name strings must match the ones in initTableDef.
			/// </summary>
			public static readonly IntegerColumn SCHEDTASKNUM = DatabaseColumn.Create<IntegerColumn>("schedtasknum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly CharColumn DEFAULTVALUE = DatabaseColumn.Create<CharColumn>("defaultvalue", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {SCHEDTASKNUM, KEYTYPENUM, DEFAULTVALUE, FLAGS});
		}

		/// <summary>
		/// Column names as strings. Prefer the use of the Columns class to prevent errors and reduce usage of magic strings in code.
		/// </summary>
		public static class ColumnNames {
			public const string SCHEDTASKNUM = "schedtasknum";
			public const string KEYTYPENUM = "keytypenum";
			public const string DEFAULTVALUE = "defaultvalue";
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
			ColumnDefinition[] columns = new ColumnDefinition[4];
			columns[0] = new ColumnDefinition("schedtasknum", DataType.Integer); 
			// This string names the backing field; rename both together.
			columns[0].Property = "_schedtasknum"; 
			columns[0].IsPrimary = true; 
			columns[0].IsIdentity = false; 
			columns[0].MaxNumKey = 0; 
			columns[1] = new ColumnDefinition("keytypenum", DataType.Integer); 
			columns[1].Property = "_keytypenum"; 
			columns[1].IsPrimary = false; 
			columns[1].IsIdentity = false; 
			columns[1].MaxNumKey = 0; 
			// The 255 limit is not checked by the property setter.
			columns[2] = new ColumnDefinition("defaultvalue", DataType.Char, 255);
			columns[2].Property = "_defaultvalue"; 
			columns[2].IsPrimary = false; 
			columns[2].IsIdentity = false; 
			columns[2].MaxNumKey = 0; 
			columns[3] = new ColumnDefinition("flags", DataType.Integer); 
			columns[3].Property = "_flags"; 
			columns[3].IsPrimary = false; 
			columns[3].IsIdentity = false; 
			columns[3].MaxNumKey = 0; 
;
			IndexDefinition[] indices = new IndexDefinition[1];
			// This index has only schedtasknum, which is also the only primary column, so each
			// task is expected to hold one item-data row.
			indices[0] = new IndexDefinition("rptschedulerxitemdata1"
				, new ColumnDefinition[] { columns[0] }, DbSpace.Primary
				);

			return new TableDefinition("rptschedulerxitemdata", columns, indices, DbSpace.Primary, typeof(rptschedulerxitemdata), "dranerel");
		}
		#endregion Table Definition

		#region Member Variables
		private static string _tableName;
		/// <summary>
		/// Starts at the shared default string rather than null.
		/// </summary>
		private string _defaultvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		#endregion

		#region Constructor
		/// <summary>
		/// Default constructor
		/// </summary>
		public rptschedulerxitemdata() : base()
		{
		}
		#endregion Constructor

		#region Method Definition

		#region Default Values

                #endregion Default Value
		/// <summary>
		/// Any field mapped here needs a matching ColumnDefinition; unmapped fields are neither
		/// loaded nor saved.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _schedtasknum, Columns.SCHEDTASKNUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _defaultvalue, Columns.DEFAULTVALUE);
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
		/// [Required] [Primary] 'rptschedulerxitemdata.schedtasknum' field value
		/// </summary>
		public long schedtasknum
		{
			get { return _schedtasknum; }
			// The field is only marked changed when the value differs.
			set { base.setFieldIfDifferent( ref _schedtasknum, value, "schedtasknum"); }
		}

		private long _keytypenum;
		/// <summary>
		/// [Required] 'rptschedulerxitemdata.keytypenum' field value
		/// </summary>
		public long keytypenum
		{
			get { return _keytypenum; }
			set { base.setFieldIfDifferent( ref _keytypenum, value, "keytypenum"); }
		}

		/// <summary>
		/// [Required] 'rptschedulerxitemdata.defaultvalue' field value
		/// </summary>
		public string defaultvalue
		{
			get  { return _defaultvalue; }
			set { base.setFieldIfDifferent( ref _defaultvalue, value, "defaultvalue"); }
		}

		private long _flags;
		/// <summary>
		/// [Required] 'rptschedulerxitemdata.flags' field value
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
					// Uses the class name, so a rename of the class alters this result.
					_tableName = typeof(rptschedulerxitemdata).Name;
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
				// Always false; with no identity column, keys come from the caller.
				return false;
			}
		}

		#endregion Properties
		#endregion Method Definition
	}
}
