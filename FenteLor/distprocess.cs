using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Types;

namespace FenteLor
{
	/// <summary>
	/// Auto-generated class to manage CRUD operations for the distprocess database table.
	/// </summary>
	[Serializable()]
	public sealed class distprocess : DataObject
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
			
			// The mapping pairs each private field with its column object, so a field added to the
			// class needs a line here, a column in initTableDef and entries in Columns and
			// ColumnNames.
			builder.SetMapAction(new System.Action<IDataObjectMapper>((IDataObjectMapper objectMapper) => {
objectMapper.MapColumn(ref _distprocessnum, Columns.DISTPROCESSNUM);
			objectMapper.MapColumn(ref _distprocessname, Columns.DISTPROCESSNAME);
			objectMapper.MapColumn(ref _isdefault, Columns.ISDEFAULT);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
	}));
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private long _distprocessnum;
		/// <summary>
		/// Auto-generated comment describing the Primary or Composite Key, or standard identifier.
		/// </summary>
		public long distprocessnum
		{
			get { return _distprocessnum; }
			// Writes go through setFieldIfDifferent with the ColumnNames constant, so that name
			// has to stay equal to the column name declared in initTableDef.
			set { this.setFieldIfDifferent(ref _distprocessnum, value, ColumnNames.DISTPROCESSNUM); }
		}		

		/// <summary>
		/// Starts from the shared schema default string rather than null, so a new unsaved row
		/// already holds the value the schema treats as its default.
		/// </summary>
		private string _distprocessname = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The friendly name of the distributed storage process.
		/// </summary>
		public string distprocessname
		{
			get { return _distprocessname; }
			set { this.setFieldIfDifferent(ref _distprocessname, value, ColumnNames.DISTPROCESSNAME); }
		}		

		private long _isdefault;
		/// <summary>
		/// Indicates that this process should be selected as the default to prepopulate for new keyword types.
		/// </summary>
		public long isdefault
		{
			get { return _isdefault; }
			set { this.setFieldIfDifferent(ref _isdefault, value, ColumnNames.ISDEFAULT); }
		}		

		private long _flags;
		/// <summary>
		/// Flags available to mark this process when it is backlogged. If no flags are defined, is value is 0.
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set { this.setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
		}		

		
		#endregion class members

		/// <summary>
		/// Table definition for distprocess
		/// </summary>
		public static class Columns
		{
			/// <summary>The number assigned to the distributed storage process</summary>
			public static readonly IntegerColumn DISTPROCESSNUM = DatabaseColumn.Create<IntegerColumn>( "distprocessnum", _tableDef );
			/// <summary>The friendly name of the distributed storage process.</summary>
			public static readonly CharColumn DISTPROCESSNAME = DatabaseColumn.Create<CharColumn>( "distprocessname", _tableDef );
			/// <summary>Indicates that this process should be selected as the default to prepopulate for new keyword types.</summary>
			public static readonly IntegerColumn ISDEFAULT = DatabaseColumn.Create<IntegerColumn>( "isdefault", _tableDef );
			/// <summary>Flags available to mark this process when it is backlogged. If no flags are defined, is value is 0.</summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
			/// <summary>Enumeration of all columns in distprocess</summary>
			public static readonly AllColumns All = DatabaseColumn.Create( DISTPROCESSNUM, DISTPROCESSNAME, ISDEFAULT, FLAGS );
		}
		/// <summary>
		/// ColumnNames for distprocess
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>The number assigned to the distributed storage process</summary>
			public const string DISTPROCESSNUM = "distprocessnum";
			/// <summary>The friendly name of the distributed storage process.</summary>
			public const string DISTPROCESSNAME = "distprocessname";
			/// <summary>Indicates that this process should be selected as the default to prepopulate for new keyword types.</summary>
			public const string ISDEFAULT = "isdefault";
			/// <summary>Flags available to mark this process when it is backlogged. If no flags are defined, is value is 0.</summary>
			public const string FLAGS = "flags";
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
				// The cached value always equals the class name, so two threads that both see null
				// just write the same string. Renaming the class would change this value but not
				// the "distprocess" name given to TableDefinition.
				if ( _tableName == null )
					_tableName = typeof( distprocess ).Name;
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
			// Zero means no key has been assigned yet, so a key the caller set before saving is
			// kept and only a new row draws one from the legacy key generator.
			if ( this.distprocessnum == 0 )
			{
				// Each call takes a new key from the DistProcess sequence for this data source, so
				// call it once per new row.
				this.distprocessnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.DistProcess );
			}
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
			// The array size must match the number of columns defined below. Each Property string
			// must name the private field exactly as the class declares it.
			ColumnDefinition[] cd = new ColumnDefinition[ 4 ];
			cd[0] = new ColumnDefinition( "distprocessnum", DataType.INTEGER );
			cd[0].Property = "_distprocessnum";
			// distprocessnum is the only key column, and the only column with a nonzero MaxNumKey,
			// which ties it to the legacy key drawn in SetMaxnumKey.
			cd[0].IsPrimary = true;
			cd[0].IsIdentity = false;
			cd[0].MaxNumKey = 98;
			// The name column is declared as CHAR of length 50, so names longer than that do not
			// fit the column as defined.
			cd[1] = new ColumnDefinition( "distprocessname", DataType.CHAR, 50 );
			cd[1].Property = "_distprocessname";
			cd[1].IsPrimary = false;
			cd[1].IsIdentity = false;
			cd[1].MaxNumKey = 0;
			cd[2] = new ColumnDefinition( "isdefault", DataType.INTEGER );
			cd[2].Property = "_isdefault";
			cd[2].IsPrimary = false;
			cd[2].IsIdentity = false;
			cd[2].MaxNumKey = 0;
			cd[3] = new ColumnDefinition( "flags", DataType.INTEGER );
			cd[3].Property = "_flags";
			cd[3].IsPrimary = false;
			cd[3].IsIdentity = false;
			cd[3].MaxNumKey = 0;

			IndexDefinition[] id = new IndexDefinition[ 1 ];
			// This unique index on the key column keeps process numbers from repeating in the
			// table.
			id[0] = new IndexDefinition( "distprocess1", new ColumnDefinition[] { cd[0] }, DbSpace.DRANEREL );
			id[0].IsUnique = true;
		

			// The table and its index are placed in the DRANEREL space, which differs from the DOC
			// space used by distributionhist.
			return new TableDefinition( "distprocess", cd, id, DbSpace.DRANEREL, typeof(distprocess), "dranerel" );
		}
		#endregion
	}
}
