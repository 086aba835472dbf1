/*
 * Defines a row type for the bpmnprocesspartnerlink table: five integer columns and four
 * 128-character text columns. A static TableDefinition from initTableDef is built once per type
 * initialization and shared by GetTableDefinition, the typed Columns and the mapper that
 * InitializeColumns registers. Setters send changes through setFieldIfDifferent, while the mapper
 * works on the backing fields by reference. The one index, flagged IsUnique, spans processnum,
 * versionnum and partnerlinknum; no column is primary or identity.
 */
using System;
using Meldanix.Data;
namespace FenteLor {
	[Serializable]
	public sealed class bpmnprocesspartnerlink : Meldanix.Data.DataObject
	{
	
		// Create the tableDef
		[NonSerialized] 
		private static Meldanix.Data.TableDefinition _tableDef =
			initTableDef();
	
		// Constructor
		public bpmnprocesspartnerlink () { }

		/// <summary>
		/// Returns the shared static definition, the same one every Columns entry was created
		/// against.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#region Property Fields

		private long _processnum;
		private long _versionnum;
		private long _partnerlinknum;
		/// <summary>
		/// webservicenum is an integer column outside the index, so several rows may carry the same
		/// value.
		/// </summary>
		private long _webservicenum;
		/// <summary>
		/// The four text fields start at the shared default string constant rather than null, and
		/// each column is defined as Char of length 128.
		/// </summary>
		private string _partnerlinkname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _partnerlinktype = Common.Default.ONBASE_DEFAULT_STRING;
		private string _myrole = Common.Default.ONBASE_DEFAULT_STRING;
		private string _partnerrole = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		#endregion

		#region Properties
		public long processnum
		{
			get { return _processnum; }
			// Setters pass the field by reference with a name equal to its ColumnNames constant; a
			// rename must update both.
			set { setFieldIfDifferent< long >( ref _processnum, value, "processnum"); }
		}
	
		public long versionnum
		{
			get { return _versionnum; }
			set { setFieldIfDifferent< long >( ref _versionnum, value, "versionnum"); }
		}
	
		public long partnerlinknum
		{
			get { return _partnerlinknum; }
			// partnerlinknum is the third column of the index flagged IsUnique, and it is the
			// value that separates rows sharing a processnum and versionnum.
			set { setFieldIfDifferent< long >( ref _partnerlinknum, value, "partnerlinknum"); }
		}
	
		public long webservicenum
		{
			get { return _webservicenum; }
			set { setFieldIfDifferent< long >( ref _webservicenum, value, "webservicenum"); }
		}
	
		public string partnerlinkname
		{
			get { return _partnerlinkname; }
			set { setFieldIfDifferent< string >( ref _partnerlinkname, value, "partnerlinkname"); }
		}
	
		public string partnerlinktype
		{
			get { return _partnerlinktype; }
			set { setFieldIfDifferent< string >( ref _partnerlinktype, value, "partnerlinktype"); }
		}
	
		public string myrole
		{
			get { return _myrole; }
			set { setFieldIfDifferent< string >( ref _myrole, value, "myrole"); }
		}
	
		public string partnerrole
		{
			get { return _partnerrole; }
			set { setFieldIfDifferent< string >( ref _partnerrole, value, "partnerrole"); }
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
				// Assigned on first read to the same literal that initTableDef gives the
				// TableDefinition; change both together.
				if( null == _tableName) {
					_tableName = "bpmnprocesspartnerlink";
				}
				return _tableName;
			}
		}

		#endregion

		#region Static Column Declarations

		/// <summary>
		/// Accessing any column first runs the outer type's static initializer, so _tableDef is
		/// built before these fields read it.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn PROCESSNUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "processnum", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn VERSIONNUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "versionnum", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn PARTNERLINKNUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "partnerlinknum", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn WEBSERVICENUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "webservicenum", _tableDef );

			public static readonly Meldanix.Data.CharColumn PARTNERLINKNAME = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >( "partnerlinkname", _tableDef );

			public static readonly Meldanix.Data.CharColumn PARTNERLINKTYPE = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >( "partnerlinktype", _tableDef );

			public static readonly Meldanix.Data.CharColumn MYROLE = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >( "myrole", _tableDef );

			public static readonly Meldanix.Data.CharColumn PARTNERROLE = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >( "partnerrole", _tableDef );

			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >( "flags", _tableDef );

			/// <summary>
			/// Collects all nine columns in the order used by columnDefs1 and by the mapper calls
			/// below.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create( 
				PROCESSNUM, 
				VERSIONNUM, 
				PARTNERLINKNUM, 
				WEBSERVICENUM, 
				PARTNERLINKNAME, 
				PARTNERLINKTYPE, 
				MYROLE, 
				PARTNERROLE, 
				FLAGS);
		}

		public static class ColumnNames
		{
			public const string PROCESSNUM = "processnum";

			public const string VERSIONNUM = "versionnum";

			public const string PARTNERLINKNUM = "partnerlinknum";

			public const string WEBSERVICENUM = "webservicenum";

			public const string PARTNERLINKNAME = "partnerlinkname";

			public const string PARTNERLINKTYPE = "partnerlinktype";

			public const string MYROLE = "myrole";

			public const string PARTNERROLE = "partnerrole";

			public const string FLAGS = "flags";

		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is handed over by reference, so the mapper can assign loaded values
			// directly, bypassing setFieldIfDifferent. There is one call per column, in
			// Columns.All order.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn( ref this._processnum, Columns.PROCESSNUM );
				objectMapper.MapColumn( ref this._versionnum, Columns.VERSIONNUM );
				objectMapper.MapColumn( ref this._partnerlinknum, Columns.PARTNERLINKNUM );
				objectMapper.MapColumn( ref this._webservicenum, Columns.WEBSERVICENUM );
				objectMapper.MapColumn( ref this._partnerlinkname, Columns.PARTNERLINKNAME );
				objectMapper.MapColumn( ref this._partnerlinktype, Columns.PARTNERLINKTYPE );
				objectMapper.MapColumn( ref this._myrole, Columns.MYROLE );
				objectMapper.MapColumn( ref this._partnerrole, Columns.PARTNERROLE );
				objectMapper.MapColumn( ref this._flags, Columns.FLAGS );
			});
		}
		#endregion

		/// <summary>
		/// Does nothing, matching column definitions in which none is primary or identity and every
		/// MaxNumKey is 0.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName ) {}
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		#region TableDefinition Initialization
		/// <summary>
		/// Each Property string names the private backing field, such as _partnerrole, so renaming
		/// a field requires updating its string here as well.
		/// </summary>
		internal  static Meldanix.Data.TableDefinition initTableDef()
		{
			// columns

		Meldanix.Data.ColumnDefinition[] columnDefs1 =	new Meldanix.Data.ColumnDefinition[] {
						new Meldanix.Data.ColumnDefinition("processnum", Meldanix.Data.DataType.Integer){Property = "_processnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("versionnum", Meldanix.Data.DataType.Integer){Property = "_versionnum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("partnerlinknum", Meldanix.Data.DataType.Integer){Property = "_partnerlinknum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("webservicenum", Meldanix.Data.DataType.Integer){Property = "_webservicenum",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("partnerlinkname", Meldanix.Data.DataType.Char, 128){Property = "_partnerlinkname",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("partnerlinktype", Meldanix.Data.DataType.Char, 128){Property = "_partnerlinktype",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("myrole", Meldanix.Data.DataType.Char, 128){Property = "_myrole",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("partnerrole", Meldanix.Data.DataType.Char, 128){Property = "_partnerrole",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }

						,new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer){Property = "_flags",IsPrimary = false,IsIdentity = false,MaxNumKey = 0 }
						};

		// The columns are taken by array index: 0, 1 and 2 are processnum, versionnum and
		// partnerlinknum. Reordering columnDefs1 would change which columns the index flagged
		// IsUnique covers.
		Meldanix.Data.IndexDefinition[] indexDefs1 = new Meldanix.Data.IndexDefinition[] { 
				new Meldanix.Data.IndexDefinition("bpmnprocesspartnerlink1",
					new Meldanix.Data.ColumnDefinition[]{
										columnDefs1[0],columnDefs1[1],columnDefs1[2]
									} , DbSpace.Database) {IsUnique = true}

		};
			// tables
			return new Meldanix.Data.TableDefinition("bpmnprocesspartnerlink", 
				columnDefs1, 
				indexDefs1, DbSpace.Database, typeof(bpmnprocesspartnerlink), "dranerel");
		
		}

		#endregion
	}
}
