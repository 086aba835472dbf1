/*
 * Defines a row type for the bpmnprocesselevarmap table: five integer columns and two
 * 255-character text paths. A single TableDefinition is built by initTableDef when the type is
 * initialized. GetTableDefinition, the typed Columns and the mapper set up in InitializeColumns
 * all share that one definition. Property setters route changes through setFieldIfDifferent, while
 * the mapper binds the same backing fields by reference. No column is primary or identity, and the
 * only index covers processnum and versionnum.
 */
using System;
using Meldanix.Data;
namespace FenteLor {
	[Serializable]
	public sealed class bpmnprocesselevarmap : Meldanix.Data.DataObject
	{
	
		// Create the tableDef
		[NonSerialized] 
		private static Meldanix.Data.TableDefinition _tableDef =
			initTableDef();
	
		// Constructor
		public bpmnprocesselevarmap () { }

		/// <summary>
		/// Returns the static definition from initTableDef, the same object the Columns entries are
		/// created against, so every instance and every column reference uses one schema.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#region Property Fields

		private long _processnum;
		private long _versionnum;
		private long _elementnum;
		/// <summary>
		/// The text fields start at the shared default string constant rather than null, so an
		/// object whose paths were never assigned still holds that constant.
		/// </summary>
		private string _mappingpath = Common.Default.ONBASE_DEFAULT_STRING;
		private long _variablenum;
		private string _variablepath = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		#endregion

		#region Properties
		public long processnum
		{
			get { return _processnum; }
			// Each setter passes the backing field by reference with a name string equal to the
			// matching ColumnNames constant, so renaming a column means changing this string too.
			set { setFieldIfDifferent< long >( ref _processnum, value, "processnum"); }
		}
	
		public long versionnum
		{
			get { return _versionnum; }
			set { setFieldIfDifferent< long >( ref _versionnum, value, "versionnum"); }
		}
	
		public long elementnum
		{
			get { return _elementnum; }
			set { setFieldIfDifferent< long >( ref _elementnum, value, "elementnum"); }
		}
	
		public string mappingpath
		{
			get { return _mappingpath; }
			set { setFieldIfDifferent< string >( ref _mappingpath, value, "mappingpath"); }
		}
	
		public long variablenum
		{
			get { return _variablenum; }
			set { setFieldIfDifferent< long >( ref _variablenum, value, "variablenum"); }
		}
	
		public string variablepath
		{
			get { return _variablepath; }
			set { setFieldIfDifferent< string >( ref _variablepath, value, "variablepath"); }
		}
	
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent< long >( ref _flags, value, "flags"); }
		}
	
		#endregion

		#region Static Properties and Methods
		private static string _tableName;
		public static string TableName
		{
			get {
				// Assigned on first read to the same literal that initTableDef passes to the
				// TableDefinition; change both together to keep them equal.
				if( null == _tableName) {
					_tableName = "bpmnprocesselevarmap";
				}
				return _tableName;
			}
		}

		#endregion

		#region Static Column Declarations

		/// <summary>
		/// Reading _tableDef here runs the outer type's static initializer first, so the definition
		/// already exists when these column objects are created.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn PROCESSNUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "processnum", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn VERSIONNUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "versionnum", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn ELEMENTNUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "elementnum", _tableDef );

			public static readonly Meldanix.Data.CharColumn MAPPINGPATH = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >( "mappingpath", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn VARIABLENUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "variablenum", _tableDef );

			public static readonly Meldanix.Data.CharColumn VARIABLEPATH = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >( "variablepath", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "flags", _tableDef );

			/// <summary>
			/// Groups all seven columns in the same order as the definitions in initTableDef and
			/// the mapper calls below.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create( 
				PROCESSNUM, 
				VERSIONNUM, 
				ELEMENTNUM, 
				MAPPINGPATH, 
				VARIABLENUM, 
				VARIABLEPATH, 
				FLAGS);
		}

		public static class ColumnNames
		{
			public const string PROCESSNUM = "processnum";

			public const string VERSIONNUM = "versionnum";

			public const string ELEMENTNUM = "elementnum";

			public const string MAPPINGPATH = "mappingpath";

			public const string VARIABLENUM = "variablenum";

			public const string VARIABLEPATH = "variablepath";

			public const string FLAGS = "flags";

		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate hands each field to the mapper by reference, so the mapper can read or
			// assign it directly without going through setFieldIfDifferent. The order of calls
			// follows Columns.All.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn( ref this._processnum, Columns.PROCESSNUM );
				objectMapper.MapColumn( ref this._versionnum, Columns.VERSIONNUM );
				objectMapper.MapColumn( ref this._elementnum, Columns.ELEMENTNUM );
				objectMapper.MapColumn( ref this._mappingpath, Columns.MAPPINGPATH );
				objectMapper.MapColumn( ref this._variablenum, Columns.VARIABLENUM );
				objectMapper.MapColumn( ref this._variablepath, Columns.VARIABLEPATH );
				objectMapper.MapColumn( ref this._flags, Columns.FLAGS );
			});
		}
		#endregion

		/// <summary>
		/// Does nothing, in line with the column definitions, none of which is primary or identity
		/// or has a MaxNumKey other than 0.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName ) {}
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		#region TableDefinition Initialization
		/// <summary>
		/// Property names the private backing field, not the public property, so renaming a field
		/// also requires changing its string here.
		/// </summary>
		internal  static Meldanix.Data.TableDefinition initTableDef()
		{
			// columns

		Meldanix.Data.ColumnDefinition[] columnDefs1 =	new Meldanix.Data.ColumnDefinition[] {
						new Meldanix.Data.ColumnDefinition("processnum", Meldanix.Data.DataType.Integer){Property = "_processnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("versionnum", Meldanix.Data.DataType.Integer){Property = "_versionnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("elementnum", Meldanix.Data.DataType.Integer){Property = "_elementnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("mappingpath", Meldanix.Data.DataType.Char, 255){Property = "_mappingpath",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("variablenum", Meldanix.Data.DataType.Integer){Property = "_variablenum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("variablepath", Meldanix.Data.DataType.Char, 255){Property = "_variablepath",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer){Property = "_flags",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }
						};

		// The index takes columns by array position: entries 0 and 1 are processnum and
		// versionnum, so reordering columnDefs1 would change what is indexed. IsUnique is left at
		// its default here, whereas the lane and partner link indexes set it to true.
		Meldanix.Data.IndexDefinition[] indexDefs1 = new Meldanix.Data.IndexDefinition[] {
				new Meldanix.Data.IndexDefinition("bpmnprocesselevarmap1",
					new Meldanix.Data.ColumnDefinition[]{
										columnDefs1[0],columnDefs1[1]
									} , DbSpace.Database
			)
		};
			// tables
			return new Meldanix.Data.TableDefinition("bpmnprocesselevarmap", 
				columnDefs1, 
				indexDefs1, DbSpace.Database, typeof(bpmnprocesselevarmap), "dranerel");
		
		}

		#endregion
	}
}
