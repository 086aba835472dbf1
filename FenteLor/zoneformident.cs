/*
 * Maps one row of the zoneformident table onto a serializable object with seventeen typed fields.
 * The type initializer runs initTableDef once, and the result is shared by the Columns handles,
 * GetTableDefinition and every instance. InitializeColumns registers a delegate that binds each
 * private field by reference to its column, so the data layer moves values in and out without
 * reflection on the properties. Property setters send every write through the base-class helper.
 * SetMaxnumKey fills the primary key from a generator while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// The instance fields are the serialized state; the static table definition and column handles
	/// are never serialized and come from the type initializer in each process.
	/// </summary>
	[Serializable()]
	public sealed class zoneformident : DataObject
	{
		/// <summary>
		/// Typed column handles for building queries. Each one reads the outer class's static
		/// _tableDef, which forces the outer type initializer, and so initTableDef, to run first.
		/// initTableDef must never touch Columns, or these handles would be created while _tableDef
		/// is still null.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// The name string repeats the one given to the matching ColumnDefinition and the
			/// ColumnNames constant; a renamed column has to change all three together.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn ZONEFORMIDENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "zoneformidentnum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn ZONEOCRFORMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "zoneocrformnum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "seqnum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn ZONELEFT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "zoneleft", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn ZONETOP = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "zonetop", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn ZONERIGHT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "zoneright", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn ZONEBOTTOM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "zonebottom", _tableDef );
			public static readonly Meldanix.Data.CharColumn ZONEVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "zonevalue", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn MATCHLEFT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "matchleft", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn MATCHTOP = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "matchtop", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn MATCHFLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "matchflags", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn MATCHTOLERANCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "matchtolerance", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn CONNECTOPERATOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "connectoperator", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn VBSCRIPTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "vbscriptnum", _tableDef );
			public static readonly Meldanix.Data.CharColumn ZONEGROUPNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "zonegroupname", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn DERIVEDIDENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "derivedidentnum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn BARCODETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "barcodetype", _tableDef );
			/// <summary>
			/// All lists the seventeen handles in the same order as the cols array and the map
			/// action, so a new column needs an entry here as well.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create( ZONEFORMIDENTNUM, ZONEOCRFORMNUM, SEQNUM, ZONELEFT, ZONETOP, ZONERIGHT, ZONEBOTTOM, ZONEVALUE, MATCHLEFT, MATCHTOP, MATCHFLAGS, MATCHTOLERANCE, CONNECTOPERATOR, VBSCRIPTNUM, ZONEGROUPNAME, DERIVEDIDENTNUM, BARCODETYPE );

		}

		/// <summary>
		/// The same names as compile-time constants, for places that need a const value, such as
		/// attribute arguments or switch cases.
		/// </summary>
		public static class ColumnNames
		{
			public const string ZONEFORMIDENTNUM = "zoneformidentnum";
			public const string ZONEOCRFORMNUM = "zoneocrformnum";
			public const string SEQNUM = "seqnum";
			public const string ZONELEFT = "zoneleft";
			public const string ZONETOP = "zonetop";
			public const string ZONERIGHT = "zoneright";
			public const string ZONEBOTTOM = "zonebottom";
			public const string ZONEVALUE = "zonevalue";
			public const string MATCHLEFT = "matchleft";
			public const string MATCHTOP = "matchtop";
			public const string MATCHFLAGS = "matchflags";
			public const string MATCHTOLERANCE = "matchtolerance";
			public const string CONNECTOPERATOR = "connectoperator";
			public const string VBSCRIPTNUM = "vbscriptnum";
			public const string ZONEGROUPNAME = "zonegroupname";
			public const string DERIVEDIDENTNUM = "derivedidentnum";
			public const string BARCODETYPE = "barcodetype";
		}

		#region Private fields mapping to table columns
		/// <summary>
		/// Primary key value; the default of 0 marks an object whose key has not been assigned yet,
		/// which SetMaxnumKey tests.
		/// </summary>
		private long _zoneformidentnum;
		private long _zoneocrformnum;
		private long _seqnum;
		private long _zoneleft;
		private long _zonetop;
		private long _zoneright;
		private long _zonebottom;
		/// <summary>
		/// The string fields start from the shared default constant instead of null, so a new
		/// object whose strings are never set carries that constant into those columns.
		/// </summary>
		private string _zonevalue = Default.ONBASE_DEFAULT_STRING;
		private long _matchleft;
		private long _matchtop;
		private long _matchflags;
		private long _matchtolerance;
		private long _connectoperator;
		private long _vbscriptnum;
		private string _zonegroupname = Default.ONBASE_DEFAULT_STRING;
		private long _derivedidentnum;
		private long _barcodetype;

		#endregion
		
		#region Field properties
		/// <summary>
		/// Each property reads its field directly but writes through setFieldIfDifferent, passing
		/// the field by reference and the column name. Assigning the private field directly skips
		/// that helper, so code outside the mapping should always use the property.
		/// </summary>
		public long zoneformidentnum
		{
			get {return _zoneformidentnum;}
			set {setFieldIfDifferent(ref _zoneformidentnum, value, "zoneformidentnum");}
		}
		public long zoneocrformnum
		{
			get {return _zoneocrformnum;}
			set {setFieldIfDifferent(ref _zoneocrformnum, value, "zoneocrformnum");}
		}
		public long seqnum
		{
			get {return _seqnum;}
			set {setFieldIfDifferent(ref _seqnum, value, "seqnum");}
		}
		public long zoneleft
		{
			get {return _zoneleft;}
			set {setFieldIfDifferent(ref _zoneleft, value, "zoneleft");}
		}
		public long zonetop
		{
			get {return _zonetop;}
			set {setFieldIfDifferent(ref _zonetop, value, "zonetop");}
		}
		public long zoneright
		{
			get {return _zoneright;}
			set {setFieldIfDifferent(ref _zoneright, value, "zoneright");}
		}
		public long zonebottom
		{
			get {return _zonebottom;}
			set {setFieldIfDifferent(ref _zonebottom, value, "zonebottom");}
		}
		public string zonevalue
		{
			get {return _zonevalue;}
			set {setFieldIfDifferent(ref _zonevalue, value, "zonevalue");}
		}
		public long matchleft
		{
			get {return _matchleft;}
			set {setFieldIfDifferent(ref _matchleft, value, "matchleft");}
		}
		public long matchtop
		{
			get {return _matchtop;}
			set {setFieldIfDifferent(ref _matchtop, value, "matchtop");}
		}
		public long matchflags
		{
			get {return _matchflags;}
			set {setFieldIfDifferent(ref _matchflags, value, "matchflags");}
		}
		public long matchtolerance
		{
			get {return _matchtolerance;}
			set {setFieldIfDifferent(ref _matchtolerance, value, "matchtolerance");}
		}
		public long connectoperator
		{
			get {return _connectoperator;}
			set {setFieldIfDifferent(ref _connectoperator, value, "connectoperator");}
		}
		public long vbscriptnum
		{
			get {return _vbscriptnum;}
			set {setFieldIfDifferent(ref _vbscriptnum, value, "vbscriptnum");}
		}
		public string zonegroupname
		{
			get {return _zonegroupname;}
			set {setFieldIfDifferent(ref _zonegroupname, value, "zonegroupname");}
		}
		public long derivedidentnum
		{
			get {return _derivedidentnum;}
			set {setFieldIfDifferent(ref _derivedidentnum, value, "derivedidentnum");}
		}
		public long barcodetype
		{
			get {return _barcodetype;}
			set {setFieldIfDifferent(ref _barcodetype, value, "barcodetype");}
		}
		#endregion

		#region Table Definition
		/// <summary>
		/// Filled on the first read of TableName and kept for the life of the process.
		/// </summary>
		private static string _tableName = null;
		
		/// <summary>
		/// Built once by the static initializer and handed out by GetTableDefinition, so every
		/// instance shares one definition object.
		/// </summary>
		[NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		/// <summary>
		/// Derived from the class name, giving "zoneformident", which matches the literal passed to
		/// TableDefinition only while the class and table keep the same name. Two threads racing on
		/// the first read both store the same string.
		/// </summary>
		public static string TableName {
			get {
							if (_tableName == null) 
								_tableName = typeof( zoneformident ).Name;
							return _tableName;
					}
		}
		

		/// <summary>
		/// Registers one delegate that receives each private field by reference, so the same code
		/// serves both loading and saving. Each line pairs a field with its column handle; a column
		/// left out here is bound to no field.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{	
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _zoneformidentnum, zoneformident.Columns.ZONEFORMIDENTNUM);
				objectMapper.MapColumn(ref _zoneocrformnum, zoneformident.Columns.ZONEOCRFORMNUM);
				objectMapper.MapColumn(ref _seqnum, zoneformident.Columns.SEQNUM);
				objectMapper.MapColumn(ref _zoneleft, zoneformident.Columns.ZONELEFT);
				objectMapper.MapColumn(ref _zonetop, zoneformident.Columns.ZONETOP);
				objectMapper.MapColumn(ref _zoneright, zoneformident.Columns.ZONERIGHT);
				objectMapper.MapColumn(ref _zonebottom, zoneformident.Columns.ZONEBOTTOM);
				objectMapper.MapColumn(ref _zonevalue, zoneformident.Columns.ZONEVALUE);
				objectMapper.MapColumn(ref _matchleft, zoneformident.Columns.MATCHLEFT);
				objectMapper.MapColumn(ref _matchtop, zoneformident.Columns.MATCHTOP);
				objectMapper.MapColumn(ref _matchflags, zoneformident.Columns.MATCHFLAGS);
				objectMapper.MapColumn(ref _matchtolerance, zoneformident.Columns.MATCHTOLERANCE);
				objectMapper.MapColumn(ref _connectoperator, zoneformident.Columns.CONNECTOPERATOR);
				objectMapper.MapColumn(ref _vbscriptnum, zoneformident.Columns.VBSCRIPTNUM);
				objectMapper.MapColumn(ref _zonegroupname, zoneformident.Columns.ZONEGROUPNAME);
				objectMapper.MapColumn(ref _derivedidentnum, zoneformident.Columns.DERIVEDIDENTNUM);
				objectMapper.MapColumn(ref _barcodetype, zoneformident.Columns.BARCODETYPE);
			});
		}				
		#endregion

		#region KeyGeneration
        /// <summary>
        /// Generates a key only when zoneformidentnum is 0. A new object with key 0 gets a value
        /// from the generator for the given data source, while an object already holding 57 keeps
        /// 57, so a second call never changes the key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
	        if (zoneformidentnum == 0)
	        {
		        // The key comes from a counter kept per data source and picked by the LegacyKeys
		        // member, not from an identity column.
		        this.zoneformidentnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ZoneFormIndentNum);
	        }
        }

      public override bool UseNonStandardKeyGeneration
      {
        get { return false; }
      }
        #endregion
		

		#region Table Definition Initialization (Called as part of static initializer)
		/// <summary>
		/// Runs from the static field initializer before any Columns handle exists. Each Property
		/// string must spell the private field name exactly, and the array order is the order that
		/// Columns.All and the map action follow.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			var cols = new Meldanix.Data.ColumnDefinition[17];
			cols[0] = new Meldanix.Data.ColumnDefinition("zoneformidentnum", Meldanix.Data.DataType.Integer);
			cols[0].Property = "_zoneformidentnum";
			// The only primary-key column. It is not an identity column, so its value comes from
			// SetMaxnumKey, and it is also the only column with a nonzero MaxNumKey.
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 394;
			cols[1] = new Meldanix.Data.ColumnDefinition("zoneocrformnum", Meldanix.Data.DataType.Integer);
			cols[1].Property = "_zoneocrformnum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer);
			cols[2].Property = "_seqnum";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			cols[3] = new Meldanix.Data.ColumnDefinition("zoneleft", Meldanix.Data.DataType.Integer);
			cols[3].Property = "_zoneleft";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new Meldanix.Data.ColumnDefinition("zonetop", Meldanix.Data.DataType.Integer);
			cols[4].Property = "_zonetop";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5] = new Meldanix.Data.ColumnDefinition("zoneright", Meldanix.Data.DataType.Integer);
			cols[5].Property = "_zoneright";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			cols[6] = new Meldanix.Data.ColumnDefinition("zonebottom", Meldanix.Data.DataType.Integer);
			cols[6].Property = "_zonebottom";
			cols[6].IsPrimary = false;
			cols[6].IsIdentity = false;
			cols[6].MaxNumKey = 0;
			// A fixed-width character column of 255; zonegroupname below is 100.
			cols[7] = new Meldanix.Data.ColumnDefinition("zonevalue", Meldanix.Data.DataType.Char, 255);
			cols[7].Property = "_zonevalue";
			cols[7].IsPrimary = false;
			cols[7].IsIdentity = false;
			cols[7].MaxNumKey = 0;
			cols[8] = new Meldanix.Data.ColumnDefinition("matchleft", Meldanix.Data.DataType.Integer);
			cols[8].Property = "_matchleft";
			cols[8].IsPrimary = false;
			cols[8].IsIdentity = false;
			cols[8].MaxNumKey = 0;
			cols[9] = new Meldanix.Data.ColumnDefinition("matchtop", Meldanix.Data.DataType.Integer);
			cols[9].Property = "_matchtop";
			cols[9].IsPrimary = false;
			cols[9].IsIdentity = false;
			cols[9].MaxNumKey = 0;
			cols[10] = new Meldanix.Data.ColumnDefinition("matchflags", Meldanix.Data.DataType.Integer);
			cols[10].Property = "_matchflags";
			cols[10].IsPrimary = false;
			cols[10].IsIdentity = false;
			cols[10].MaxNumKey = 0;
			cols[11] = new Meldanix.Data.ColumnDefinition("matchtolerance", Meldanix.Data.DataType.Integer);
			cols[11].Property = "_matchtolerance";
			cols[11].IsPrimary = false;
			cols[11].IsIdentity = false;
			cols[11].MaxNumKey = 0;
			cols[12] = new Meldanix.Data.ColumnDefinition("connectoperator", Meldanix.Data.DataType.Integer);
			cols[12].Property = "_connectoperator";
			cols[12].IsPrimary = false;
			cols[12].IsIdentity = false;
			cols[12].MaxNumKey = 0;
			cols[13] = new Meldanix.Data.ColumnDefinition("vbscriptnum", Meldanix.Data.DataType.Integer);
			cols[13].Property = "_vbscriptnum";
			cols[13].IsPrimary = false;
			cols[13].IsIdentity = false;
			cols[13].MaxNumKey = 0;
			cols[14] = new Meldanix.Data.ColumnDefinition("zonegroupname", Meldanix.Data.DataType.Char, 100);
			cols[14].Property = "_zonegroupname";
			cols[14].IsPrimary = false;
			cols[14].IsIdentity = false;
			cols[14].MaxNumKey = 0;
			cols[15] = new Meldanix.Data.ColumnDefinition("derivedidentnum", Meldanix.Data.DataType.Integer);
			cols[15].Property = "_derivedidentnum";
			cols[15].IsPrimary = false;
			cols[15].IsIdentity = false;
			cols[15].MaxNumKey = 0;
			cols[16] = new Meldanix.Data.ColumnDefinition("barcodetype", Meldanix.Data.DataType.Integer);
			cols[16].Property = "_barcodetype";
			cols[16].IsPrimary = false;
			cols[16].IsIdentity = false;
			cols[16].MaxNumKey = 0;
			
			// The first index is unique on the key alone. The second covers zoneocrformnum and
			// then seqnum in that order, so lookups by form number alone can use its leading
			// column, and IsUnique is not set on it.
			var indexes = new Meldanix.Data.IndexDefinition[2];
			indexes[0] = new Meldanix.Data.IndexDefinition("zoneformident1", new Meldanix.Data.ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.Index);
			indexes[0].IsUnique = true;
			indexes[1] = new Meldanix.Data.IndexDefinition("zoneformident2", new Meldanix.Data.ColumnDefinition[] { cols[1], cols[2] }, Meldanix.Data.DbSpace.Index);
			
			// The table goes in the data space and its indexes in the index space, under the owner
			// "dranerel".
			return new Meldanix.Data.TableDefinition("zoneformident", cols, indexes, Meldanix.Data.DbSpace.Data, typeof(zoneformident), "dranerel");
		}
		#endregion

	}
}
