/*
 * Maps one row of the gihl7obtermconfig table onto a serializable DataObject. Each row holds an
 * integer key obtermnum, two fixed-length text columns, a data type id, flags and a gi proc type
 * number. initTableDef builds the static table definition once, the nested Columns class builds
 * typed column objects from it, and InitializeColumns binds each private field to its column.
 * Property setters go through setFieldIfDifferent with the column name. Before saving,
 * SetMaxnumKey generates obtermnum if it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#region gihl7obtermconfig
	[Serializable()]
	public sealed class gihl7obtermconfig : DataObject
	{
		private long _obtermnum;
		/// <summary>
		/// Both text fields start at the shared default from Common.Default, not at the language
		/// default.
		/// </summary>
		private string _obtermcode = Common.Default.ONBASE_DEFAULT_STRING;
		private string _obtermdescription = Common.Default.ONBASE_DEFAULT_STRING;
		private long _gidatatypeid;
		private long _flags;
		private long _giproctypenum;
					
		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		public long obtermnum
		{
			get { return _obtermnum; }
            set { setFieldIfDifferent(ref _obtermnum, value, "obtermnum"); }
		}
		
		public string obtermcode
		{
			get { return _obtermcode; }
            set { setFieldIfDifferent(ref _obtermcode, value, "obtermcode"); }
		}
		
		public string obtermdescription
		{
			get { return _obtermdescription; }
            set { setFieldIfDifferent(ref _obtermdescription, value, "obtermdescription"); }
		}
		
		public long gidatatypeid
		{
			get { return _gidatatypeid; }
            set { setFieldIfDifferent(ref _gidatatypeid, value, "gidatatypeid"); }
		}
		
		public long flags
		{
			get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		
		public long giproctypenum
		{
			get { return _giproctypenum; }
            set { setFieldIfDifferent(ref _giproctypenum, value, "giproctypenum"); }
		}
		
		public static string TableName
		{
			get
			{
				if (_tableName == null)
					_tableName = typeof(gihl7obtermconfig).Name;
				return _tableName;
			}
		}

	     protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
                        
            // Each field must be paired with the column of the same name. The two string fields
            // map to CharColumn objects.
            builder.SetMapAction(objectMapper =>
                                     {
					 objectMapper.MapColumn(ref _obtermnum, Columns.OBTERMNUM);
					 objectMapper.MapColumn(ref _obtermcode, Columns.OBTERMCODE);
					 objectMapper.MapColumn(ref _obtermdescription, Columns.OBTERMDESCRIPTION);
					 objectMapper.MapColumn(ref _gidatatypeid, Columns.GIDATATYPEID);
					 objectMapper.MapColumn(ref _flags, Columns.FLAGS);
					 objectMapper.MapColumn(ref _giproctypenum, Columns.GIPROCTYPENUM);
				     });          
	    }
		
		    /// <summary>
		    /// Zero means no key has been assigned yet. A new record with obtermnum 0 receives a
		    /// generated key for the given data source through the property setter, while one
		    /// already holding a value such as 17 is left alone.
		    /// </summary>
		    public override void SetMaxnumKey(string dataSourceName) {
			      	if(obtermnum == 0) {
						obtermnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OBTermNum);
				}
	    	    }

	    public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef()
		        		{
				// obtermnum is the only primary column and the only one with a nonzero MaxNumKey.
				// obtermcode is fixed-length 24 and obtermdescription is fixed-length 50.
				ColumnDefinition[] colDefs = new ColumnDefinition[]{
					new ColumnDefinition("obtermnum",	DataType.Integer)
					{
						Property = "_obtermnum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 752
					},
					new ColumnDefinition("obtermcode",	DataType.StringFixedLength, 24)
					{
						Property = "_obtermcode",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
					new ColumnDefinition("obtermdescription",	DataType.StringFixedLength, 50)
					{
						Property = "_obtermdescription",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
					new ColumnDefinition("gidatatypeid",	DataType.Integer)
					{
						Property = "_gidatatypeid",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
					new ColumnDefinition("flags",	DataType.Integer)
					{
						Property = "_flags",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
					new ColumnDefinition("giproctypenum",	DataType.Integer)
					{
						Property = "_giproctypenum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}					};
				// gihl7obtermconfig1 is a unique index on colDefs[0], the key. gihl7obtermconfig2
				// is a non-unique index on colDefs[5], giproctypenum. Reordering colDefs would
				// retarget both.
				IndexDefinition[] idxDefs = new IndexDefinition[]{
				 new IndexDefinition("gihl7obtermconfig1", new ColumnDefinition[] {
						colDefs[0]
				}, DbSpace.DbSpace8) {IsUnique = true},
				new IndexDefinition("gihl7obtermconfig2", new ColumnDefinition[] {
						colDefs[5]
				}, DbSpace.DbSpace8) {
				}				};
				// The table name literal must match the type name that TableName returns.
				return new TableDefinition("gihl7obtermconfig",	colDefs, idxDefs, DbSpace.DbSpace8, typeof(FenteLor.gihl7obtermconfig), "dranerel");
		}

		/// <summary>
		/// Columns reads this field, which runs this class's static initializer first, so the
		/// column objects are built from a completed definition.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
        {
			public static readonly IntegerColumn OBTERMNUM = DatabaseColumn.Create<IntegerColumn>("obtermnum", _tableDef);
			/// <summary>
			/// CharColumn matches DataType.StringFixedLength in the definition. Changing one
			/// without the other would make the column type and the definition disagree.
			/// </summary>
			public static readonly CharColumn OBTERMCODE = DatabaseColumn.Create<CharColumn>("obtermcode", _tableDef);
			public static readonly CharColumn OBTERMDESCRIPTION = DatabaseColumn.Create<CharColumn>("obtermdescription", _tableDef);
			public static readonly IntegerColumn GIDATATYPEID = DatabaseColumn.Create<IntegerColumn>("gidatatypeid", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>("giproctypenum", _tableDef);
		    /// <summary>
		    /// All lists all six columns in definition order. It must stay after them, because
		    /// static fields initialize top to bottom.
		    /// </summary>
		    public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { Columns.OBTERMNUM, Columns.OBTERMCODE, Columns.OBTERMDESCRIPTION, Columns.GIDATATYPEID, Columns.FLAGS, Columns.GIPROCTYPENUM });
		}
		
		/// <summary>
		/// These constants repeat the column names and must stay identical to those in initTableDef
		/// and Columns.
		/// </summary>
		public static class ColumnNames
        {
			public const string OBTERMNUM = "obtermnum";
			public const string OBTERMCODE = "obtermcode";
			public const string OBTERMDESCRIPTION = "obtermdescription";
			public const string GIDATATYPEID = "gidatatypeid";
			public const string FLAGS = "flags";
			public const string GIPROCTYPENUM = "giproctypenum";
		}
	}
	#endregion
}
