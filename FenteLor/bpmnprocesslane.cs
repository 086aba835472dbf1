/*
 * Defines a row type for the bpmnprocesslane table: twelve integer columns and one 128-character
 * lane name. A static TableDefinition, built by initTableDef during type initialization, is
 * returned by GetTableDefinition and is used to create every typed column in Columns. Setters pass
 * changes through setFieldIfDifferent, while InitializeColumns gives the mapper direct references
 * to the same backing fields. No column is primary or identity, so the index flagged IsUnique over
 * processnum, versionnum and lanenum is the only multi-column constraint the definition declares.
 */
using System;
using Meldanix.Data;
namespace FenteLor {
	[Serializable]
	public sealed class bpmnprocesslane : Meldanix.Data.DataObject
	{
	
		// Create the tableDef
		[NonSerialized] 
		private static Meldanix.Data.TableDefinition _tableDef =
			initTableDef();
	
		// Constructor
		public bpmnprocesslane () { }

		/// <summary>
		/// Returns the one shared definition, so every instance reports the same schema object that
		/// the Columns entries were created from.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#region Property Fields

		/// <summary>
		/// The long fields start at 0 by language default, and lanename starts at the shared
		/// default string constant, so a fresh object already holds a value for every column.
		/// </summary>
		private long _processnum;
		private long _versionnum;
		private long _lanenum;
		private string _lanename = Common.Default.ONBASE_DEFAULT_STRING;
		private long _laneheight;
		private long _parentlanenum;
		private long _seqnum;
		/// <summary>
		/// filltype and the three fill colours are plain long values with no range check in this
		/// type; any long is stored as given.
		/// </summary>
		private long _filltype;
		private long _fillcolor1;
		private long _fillcolor2;
		private long _fillcolor3;
		private long _flags;
		private long _stylenum;
		#endregion

		#region Properties
		public long processnum
		{
			get { return _processnum; }
			// Every setter passes the field by reference with a name string that must match its
			// ColumnNames constant and column definition.
			set { setFieldIfDifferent< long >( ref _processnum, value, "processnum"); }
		}
	
		public long versionnum
		{
			get { return _versionnum; }
			set { setFieldIfDifferent< long >( ref _versionnum, value, "versionnum"); }
		}
	
		public long lanenum
		{
			get { return _lanenum; }
			// lanenum is the third column of the index flagged IsUnique, so two lanes with the
			// same processnum and versionnum are told apart by this value.
			set { setFieldIfDifferent< long >( ref _lanenum, value, "lanenum"); }
		}
	
		public string lanename
		{
			get { return _lanename; }
			// initTableDef defines this column as Char with length 128.
			set { setFieldIfDifferent< string >( ref _lanename, value, "lanename"); }
		}
	
		public long laneheight
		{
			get { return _laneheight; }
			set { setFieldIfDifferent< long >( ref _laneheight, value, "laneheight"); }
		}
	
		public long parentlanenum
		{
			get { return _parentlanenum; }
			// Stored as a plain integer. Nothing in this type links it to any lanenum value or
			// checks that such a lane exists.
			set { setFieldIfDifferent< long >( ref _parentlanenum, value, "parentlanenum"); }
		}
	
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent< long >( ref _seqnum, value, "seqnum"); }
		}
	
		public long filltype
		{
			get { return _filltype; }
			set { setFieldIfDifferent< long >( ref _filltype, value, "filltype"); }
		}
	
		public long fillcolor1
		{
			get { return _fillcolor1; }
			set { setFieldIfDifferent< long >( ref _fillcolor1, value, "fillcolor1"); }
		}
	
		public long fillcolor2
		{
			get { return _fillcolor2; }
			set { setFieldIfDifferent< long >( ref _fillcolor2, value, "fillcolor2"); }
		}
	
		public long fillcolor3
		{
			get { return _fillcolor3; }
			set { setFieldIfDifferent< long >( ref _fillcolor3, value, "fillcolor3"); }
		}
	
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent< long >( ref _flags, value, "flags"); }
		}
	
		public long stylenum
		{
			get { return _stylenum; }
			set { setFieldIfDifferent< long >( ref _stylenum, value, "stylenum"); }
		}
	
		#endregion

		#region Static Properties and Methods
		private static string _tableName;
		public static string TableName
		{
			get {
				// Assigned on first read to the literal that initTableDef also passes to the
				// TableDefinition; keep the two equal.
				if( null == _tableName) {
					_tableName = "bpmnprocesslane";
				}
				return _tableName;
			}
		}

		#endregion

		#region Static Column Declarations

		/// <summary>
		/// Each field reads the outer _tableDef, which triggers the outer static initializer first,
		/// so the definition is built before any column is created.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn PROCESSNUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "processnum", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn VERSIONNUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "versionnum", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn LANENUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "lanenum", _tableDef );

			public static readonly Meldanix.Data.CharColumn LANENAME = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >( "lanename", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn LANEHEIGHT = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "laneheight", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn PARENTLANENUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "parentlanenum", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "seqnum", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn FILLTYPE = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "filltype", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn FILLCOLOR1 = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "fillcolor1", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn FILLCOLOR2 = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "fillcolor2", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn FILLCOLOR3 = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "fillcolor3", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "flags", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn STYLENUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "stylenum", _tableDef );

			/// <summary>
			/// Lists all thirteen columns in the order of columnDefs1 and of the mapper calls in
			/// InitializeColumns.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create( 
				PROCESSNUM, 
				VERSIONNUM, 
				LANENUM, 
				LANENAME, 
				LANEHEIGHT, 
				PARENTLANENUM, 
				SEQNUM, 
				FILLTYPE, 
				FILLCOLOR1, 
				FILLCOLOR2, 
				FILLCOLOR3, 
				FLAGS, 
				STYLENUM);
		}

		/// <summary>
		/// These constants repeat the strings given to Columns, to the setters and to the
		/// ColumnDefinition constructors, so a rename touches each of those places.
		/// </summary>
		public static class ColumnNames
		{
			public const string PROCESSNUM = "processnum";

			public const string VERSIONNUM = "versionnum";

			public const string LANENUM = "lanenum";

			public const string LANENAME = "lanename";

			public const string LANEHEIGHT = "laneheight";

			public const string PARENTLANENUM = "parentlanenum";

			public const string SEQNUM = "seqnum";

			public const string FILLTYPE = "filltype";

			public const string FILLCOLOR1 = "fillcolor1";

			public const string FILLCOLOR2 = "fillcolor2";

			public const string FILLCOLOR3 = "fillcolor3";

			public const string FLAGS = "flags";

			public const string STYLENUM = "stylenum";

		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper receives every field by reference and can fill or read it without calling
			// the property setters. The sequence matches Columns.All, one call per column.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn( ref this._processnum, Columns.PROCESSNUM );
				objectMapper.MapColumn( ref this._versionnum, Columns.VERSIONNUM );
				objectMapper.MapColumn( ref this._lanenum, Columns.LANENUM );
				objectMapper.MapColumn( ref this._lanename, Columns.LANENAME );
				objectMapper.MapColumn( ref this._laneheight, Columns.LANEHEIGHT );
				objectMapper.MapColumn( ref this._parentlanenum, Columns.PARENTLANENUM );
				objectMapper.MapColumn( ref this._seqnum, Columns.SEQNUM );
				objectMapper.MapColumn( ref this._filltype, Columns.FILLTYPE );
				objectMapper.MapColumn( ref this._fillcolor1, Columns.FILLCOLOR1 );
				objectMapper.MapColumn( ref this._fillcolor2, Columns.FILLCOLOR2 );
				objectMapper.MapColumn( ref this._fillcolor3, Columns.FILLCOLOR3 );
				objectMapper.MapColumn( ref this._flags, Columns.FLAGS );
				objectMapper.MapColumn( ref this._stylenum, Columns.STYLENUM );
			});
		}
		#endregion

		/// <summary>
		/// Empty, consistent with every column being defined with IsPrimary false, IsIdentity false
		/// and MaxNumKey 0.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName ) {}
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		#region TableDefinition Initialization
		/// <summary>
		/// Runs once, from the static field initializer. Each Property string names a private field
		/// such as _lanenum, not the public property, and must follow any field rename.
		/// </summary>
		internal  static Meldanix.Data.TableDefinition initTableDef()
		{
			// columns

		Meldanix.Data.ColumnDefinition[] columnDefs1 =	new Meldanix.Data.ColumnDefinition[] {
						new Meldanix.Data.ColumnDefinition("processnum", Meldanix.Data.DataType.Integer){Property = "_processnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("versionnum", Meldanix.Data.DataType.Integer){Property = "_versionnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("lanenum", Meldanix.Data.DataType.Integer){Property = "_lanenum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("lanename", Meldanix.Data.DataType.Char, 128){Property = "_lanename",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("laneheight", Meldanix.Data.DataType.Integer){Property = "_laneheight",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("parentlanenum", Meldanix.Data.DataType.Integer){Property = "_parentlanenum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer){Property = "_seqnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("filltype", Meldanix.Data.DataType.Integer){Property = "_filltype",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("fillcolor1", Meldanix.Data.DataType.Integer){Property = "_fillcolor1",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("fillcolor2", Meldanix.Data.DataType.Integer){Property = "_fillcolor2",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("fillcolor3", Meldanix.Data.DataType.Integer){Property = "_fillcolor3",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer){Property = "_flags",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("stylenum", Meldanix.Data.DataType.Integer){Property = "_stylenum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }
						};

		// The index picks columns by position: 0, 1 and 2 are processnum, versionnum and lanenum.
		// Inserting or reordering entries in columnDefs1 would silently change the indexed
		// columns. IsUnique is set to true here.
		Meldanix.Data.IndexDefinition[] indexDefs1 = new Meldanix.Data.IndexDefinition[] { 
				new Meldanix.Data.IndexDefinition("bpmnprocesslane1",
					new Meldanix.Data.ColumnDefinition[]{
										columnDefs1[0],columnDefs1[1],columnDefs1[2]
									} , DbSpace.Database) {IsUnique = true}

		};
			// tables
			return new Meldanix.Data.TableDefinition("bpmnprocesslane", 
				columnDefs1, 
				indexDefs1, DbSpace.Database, typeof(bpmnprocesslane), "dranerel");
		
		}

		#endregion
	}
}
