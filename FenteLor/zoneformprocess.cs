/*
 * Maps one row of the zoneformprocess table onto a serializable object with nine typed fields. It
 * follows the same pattern as zoneformident: a static definition built once, typed column handles
 * that depend on it, a by-reference map delegate, and setters that write through the base helper.
 * It has no primary-key column, so key generation does nothing. Its rows carry zoneocrformnum and
 * seqnum, the same column names that zoneformident indexes together.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Only the instance fields are serialized; the table definition and column handles are static
	/// and come from the type initializer.
	/// </summary>
	[Serializable()]
	public sealed class zoneformprocess : DataObject
	{
		/// <summary>
		/// Reading any handle here triggers the outer type initializer, so _tableDef is built
		/// before these handles; initTableDef must not reference Columns.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn ZONEOCRFORMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "zoneocrformnum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "seqnum", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn PROCESSTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "processtype", _tableDef );
			public static readonly Meldanix.Data.CharColumn SQPROCESSNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "sqprocessname", _tableDef );
			public static readonly Meldanix.Data.CharColumn PROCESSCONFIG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "processconfig", _tableDef );
			public static readonly Meldanix.Data.CharColumn PROCESSCONFIG2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "processconfig2", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "flags", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn EXTRAINFO1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "extrainfo1", _tableDef );
			public static readonly Meldanix.Data.IntegerColumn FILETYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "filetypenum", _tableDef );
			/// <summary>
			/// All lists the nine handles in the order of the cols array and the map action.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create( ZONEOCRFORMNUM, SEQNUM, PROCESSTYPE, SQPROCESSNAME, PROCESSCONFIG, PROCESSCONFIG2, FLAGS, EXTRAINFO1, FILETYPENUM );

		}

		/// <summary>
		/// Const copies of the column names; they must match the strings in Columns and
		/// initTableDef.
		/// </summary>
		public static class ColumnNames
		{
			public const string ZONEOCRFORMNUM = "zoneocrformnum";
			public const string SEQNUM = "seqnum";
			public const string PROCESSTYPE = "processtype";
			public const string SQPROCESSNAME = "sqprocessname";
			public const string PROCESSCONFIG = "processconfig";
			public const string PROCESSCONFIG2 = "processconfig2";
			public const string FLAGS = "flags";
			public const string EXTRAINFO1 = "extrainfo1";
			public const string FILETYPENUM = "filetypenum";
		}

		#region Private fields mapping to table columns
		/// <summary>
		/// No field here is a primary key, so a zero value means nothing special to this class.
		/// </summary>
		private long _zoneocrformnum;
		private long _seqnum;
		private long _processtype;
		/// <summary>
		/// The string fields start from the shared default constant rather than null.
		/// </summary>
		private string _sqprocessname = Default.ONBASE_DEFAULT_STRING;
		private string _processconfig = Default.ONBASE_DEFAULT_STRING;
		private string _processconfig2 = Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private long _extrainfo1;
		private long _filetypenum;

		#endregion
		
		#region Field properties
		/// <summary>
		/// Writes go through setFieldIfDifferent with the field by reference and the column name,
		/// so assign the property rather than the field.
		/// </summary>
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
		public long processtype
		{
			get {return _processtype;}
			set {setFieldIfDifferent(ref _processtype, value, "processtype");}
		}
		public string sqprocessname
		{
			get {return _sqprocessname;}
			set {setFieldIfDifferent(ref _sqprocessname, value, "sqprocessname");}
		}
		public string processconfig
		{
			get {return _processconfig;}
			set {setFieldIfDifferent(ref _processconfig, value, "processconfig");}
		}
		public string processconfig2
		{
			get {return _processconfig2;}
			set {setFieldIfDifferent(ref _processconfig2, value, "processconfig2");}
		}
		public long flags
		{
			get {return _flags;}
			set {setFieldIfDifferent(ref _flags, value, "flags");}
		}
		public long extrainfo1
		{
			get {return _extrainfo1;}
			set {setFieldIfDifferent(ref _extrainfo1, value, "extrainfo1");}
		}
		public long filetypenum
		{
			get {return _filetypenum;}
			set {setFieldIfDifferent(ref _filetypenum, value, "filetypenum");}
		}
		#endregion

		#region Table Definition
		/// <summary>
		/// Cached on the first read of TableName.
		/// </summary>
		private static string _tableName = null;
		
		/// <summary>
		/// One definition object is built at type initialization and shared by all instances.
		/// </summary>
		[NonSerialized()]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		/// <summary>
		/// Returns the class name, "zoneformprocess", which matches the table literal only while
		/// the two names stay the same.
		/// </summary>
		public static string TableName {
			get {
							if (_tableName == null) 
								_tableName = typeof( zoneformprocess ).Name;
							return _tableName;
					}
		}
		

		/// <summary>
		/// Binds each field by reference to its column; every column in initTableDef needs a line
		/// here.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{	
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _zoneocrformnum, zoneformprocess.Columns.ZONEOCRFORMNUM);
				objectMapper.MapColumn(ref _seqnum, zoneformprocess.Columns.SEQNUM);
				objectMapper.MapColumn(ref _processtype, zoneformprocess.Columns.PROCESSTYPE);
				objectMapper.MapColumn(ref _sqprocessname, zoneformprocess.Columns.SQPROCESSNAME);
				objectMapper.MapColumn(ref _processconfig, zoneformprocess.Columns.PROCESSCONFIG);
				objectMapper.MapColumn(ref _processconfig2, zoneformprocess.Columns.PROCESSCONFIG2);
				objectMapper.MapColumn(ref _flags, zoneformprocess.Columns.FLAGS);
				objectMapper.MapColumn(ref _extrainfo1, zoneformprocess.Columns.EXTRAINFO1);
				objectMapper.MapColumn(ref _filetypenum, zoneformprocess.Columns.FILETYPENUM);
			});
		}				
		#endregion

		#region KeyGeneration
        /// <summary>
        /// Empty because no column is marked primary and there is nothing to generate; calling it
        /// never changes the object.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

      public override bool UseNonStandardKeyGeneration
      {
        get { return false; }
      }
        #endregion
		

		#region Table Definition Initialization (Called as part of static initializer)
		/// <summary>
		/// Property strings must name the private fields exactly, and IsPrimary is false on all
		/// nine columns.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			var cols = new Meldanix.Data.ColumnDefinition[9];
			cols[0] = new Meldanix.Data.ColumnDefinition("zoneocrformnum", Meldanix.Data.DataType.Integer);
			cols[0].Property = "_zoneocrformnum";
			cols[0].IsPrimary = false;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			cols[1] = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer);
			cols[1].Property = "_seqnum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new Meldanix.Data.ColumnDefinition("processtype", Meldanix.Data.DataType.Integer);
			cols[2].Property = "_processtype";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			// Character widths are 75 here, 250 for processconfig and 255 for processconfig2.
			cols[3] = new Meldanix.Data.ColumnDefinition("sqprocessname", Meldanix.Data.DataType.Char, 75);
			cols[3].Property = "_sqprocessname";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
			cols[4] = new Meldanix.Data.ColumnDefinition("processconfig", Meldanix.Data.DataType.Char, 250);
			cols[4].Property = "_processconfig";
			cols[4].IsPrimary = false;
			cols[4].IsIdentity = false;
			cols[4].MaxNumKey = 0;
			cols[5] = new Meldanix.Data.ColumnDefinition("processconfig2", Meldanix.Data.DataType.Char, 255);
			cols[5].Property = "_processconfig2";
			cols[5].IsPrimary = false;
			cols[5].IsIdentity = false;
			cols[5].MaxNumKey = 0;
			cols[6] = new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer);
			cols[6].Property = "_flags";
			cols[6].IsPrimary = false;
			cols[6].IsIdentity = false;
			cols[6].MaxNumKey = 0;
			cols[7] = new Meldanix.Data.ColumnDefinition("extrainfo1", Meldanix.Data.DataType.Integer);
			cols[7].Property = "_extrainfo1";
			cols[7].IsPrimary = false;
			cols[7].IsIdentity = false;
			cols[7].MaxNumKey = 0;
			cols[8] = new Meldanix.Data.ColumnDefinition("filetypenum", Meldanix.Data.DataType.Integer);
			cols[8].Property = "_filetypenum";
			cols[8].IsPrimary = false;
			cols[8].IsIdentity = false;
			cols[8].MaxNumKey = 0;
			
			// A single index on zoneocrformnum, with IsUnique not set, so several rows can share
			// one form number.
			var indexes = new Meldanix.Data.IndexDefinition[1];
			indexes[0] = new Meldanix.Data.IndexDefinition("zoneformprocess1", new Meldanix.Data.ColumnDefinition[] { cols[0] }, Meldanix.Data.DbSpace.Index);
			
			// Storage space and owner match zoneformident: data space for the table, index space
			// for its index, and "dranerel" as owner.
			return new Meldanix.Data.TableDefinition("zoneformprocess", cols, indexes, Meldanix.Data.DbSpace.Data, typeof(zoneformprocess), "dranerel");
		}
		#endregion

	}
}
