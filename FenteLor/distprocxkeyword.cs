using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
	/// <summary>
	/// Auto-generated class to manage CRUD operations for the distprocxkeyword database table.
	/// </summary>
	[Serializable()]
	public sealed class distprocxkeyword : DataObject
	{
		#region Class Members, Initialization, and Accessors

		/// <summary>
		/// Called by the DataObject infrastructure when initializing a new instance of this object or when loading an 
		/// instance of this object from a DatabaseDataReader.This should be used to define one or more mappings between
		/// private member variables in this instance to instances of DatabaseColumn in the associated TableDefinition.
		/// </summary>
		/// <param name="builder">A DatabaseColumnBuilder that can be used to define private member variable / database column mappings.</param>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			
			// Each field added to the class needs a mapping line here, a column in initTableDef
			// and entries in Columns and ColumnNames.
			builder.SetMapAction(new System.Action<IDataObjectMapper>((IDataObjectMapper objectMapper) => {
objectMapper.MapColumn(ref _distprocessnum, Columns.DISTPROCESSNUM);
			objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
			objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			objectMapper.MapColumn(ref _distkeywordsflags, Columns.DISTKEYWORDSFLAGS);
	}));
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private long _distprocessnum;
		/// <summary>
		/// Mnumkeys table on distprocessnum
		/// </summary>
		public long distprocessnum
		{
			get { return _distprocessnum; }
			set { this.setFieldIfDifferent(ref _distprocessnum, value, ColumnNames.DISTPROCESSNUM); }
		}		

		private long _keytypenum;
		/// <summary>
		/// Mnumkeys table on keytypenum
		/// </summary>
		public long keytypenum
		{
			get { return _keytypenum; }
			set { this.setFieldIfDifferent(ref _keytypenum, value, ColumnNames.KEYTYPENUM); }
		}		

		private long _seqnum;
		/// <summary>
		/// NOT USED LIST ORDER
		/// </summary>
		public long seqnum
		{
			get { return _seqnum; }
			set { this.setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
		}		

		private long _distkeywordsflags;
		/// <summary>
		/// Flags used to indicate information about this Distributed Keyword.
		/// </summary>
		public long distkeywordsflags
		{
			get { return _distkeywordsflags; }
			set { this.setFieldIfDifferent(ref _distkeywordsflags, value, ColumnNames.DISTKEYWORDSFLAGS); }
		}		

		
		#endregion class members

		/// <summary>
		/// Table definition for distprocxkeyword
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Unlike the other columns, these three have no summary text, and they have the same
			/// names as the ColumnNames constants.
			/// </summary>
			public static readonly IntegerColumn DISTPROCESSNUM = DatabaseColumn.Create<IntegerColumn>( "distprocessnum", _tableDef );
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>( "keytypenum", _tableDef );
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>( "seqnum", _tableDef );
			/// <summary>Flags used to indicate information about this Distributed Keyword.</summary>
			public static readonly IntegerColumn DISTKEYWORDSFLAGS = DatabaseColumn.Create<IntegerColumn>( "distkeywordsflags", _tableDef );
			/// <summary>Enumeration of all columns in distprocxkeyword</summary>
			public static readonly AllColumns All = DatabaseColumn.Create( DISTPROCESSNUM, KEYTYPENUM, SEQNUM, DISTKEYWORDSFLAGS );
		}
		/// <summary>
		/// ColumnNames for distprocxkeyword
		/// </summary>
		public static class ColumnNames
		{
			public const string DISTPROCESSNUM = "distprocessnum";
			public const string KEYTYPENUM = "keytypenum";
			public const string SEQNUM = "seqnum";
			/// <summary>Flags used to indicate information about this Distributed Keyword.</summary>
			public const string DISTKEYWORDSFLAGS = "distkeywordsflags";
		}

		#region DataObject overrides

		/// <summary>
		/// Holds the cached name of this database table.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Returns the name of the database table this DataObject represents.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The cached value always equals the class name, so a race only writes the same
				// string twice. The table name passed to TableDefinition is a separate literal.
				if ( _tableName == null )
					_tableName = typeof( distprocxkeyword ).Name;
				return _tableName;
			}
		}

		/// <summary>
		/// Returns the table definition for this database table.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Set maxkeys for primary and composite-key tables.
		/// </summary>
		public override void SetMaxnumKey( string dataSourceName )
		{
		}

		/// <summary>
		/// Indicates that the DataObject does or does not use non-standard key generation.Tables that use
		/// custom key generation logic should override this property to return true.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cd = new ColumnDefinition[ 4 ];
			cd[0] = new ColumnDefinition( "distprocessnum", DataType.INTEGER );
			cd[0].Property = "_distprocessnum";
			// The key is composite, made of distprocessnum and keytypenum. One keyword type can
			// appear once per process, and the same type may belong to several processes.
			cd[0].IsPrimary = true;
			cd[0].IsIdentity = false;
			// MaxNumKey is zero on every column, which matches the empty SetMaxnumKey. No column
			// here gets a generated key.
			cd[0].MaxNumKey = 0;
			cd[1] = new ColumnDefinition( "keytypenum", DataType.INTEGER );
			cd[1].Property = "_keytypenum";
			cd[1].IsPrimary = true;
			cd[1].IsIdentity = false;
			cd[1].MaxNumKey = 0;
			cd[2] = new ColumnDefinition( "seqnum", DataType.INTEGER );
			cd[2].Property = "_seqnum";
			cd[2].IsPrimary = false;
			cd[2].IsIdentity = false;
			cd[2].MaxNumKey = 0;
			cd[3] = new ColumnDefinition( "distkeywordsflags", DataType.INTEGER );
			cd[3].Property = "_distkeywordsflags";
			cd[3].IsPrimary = false;
			cd[3].IsIdentity = false;
			cd[3].MaxNumKey = 0;

			IndexDefinition[] id = new IndexDefinition[ 1 ];
			// This index covers distprocessnum and seqnum rather than the key pair, and it is not
			// marked unique, so rows of one process may share a seqnum.
			id[0] = new IndexDefinition( "distprocxkeyword1", new ColumnDefinition[] { cd[0],cd[2] }, DbSpace.DRANEREL );
		

			return new TableDefinition( "distprocxkeyword", cd, id, DbSpace.DRANEREL, typeof(distprocxkeyword), "dranerel" );
		}
		#endregion
	}
}
