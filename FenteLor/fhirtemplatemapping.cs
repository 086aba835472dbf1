/*
 * Maps one row of the fhirtemplatemapping table to an object whose private fields the data layer
 * reads and writes through the map action registered in InitializeColumns. The static table
 * definition is built once by initTableDef when the type initializes. The Columns descriptors and
 * GetTableDefinition both read that definition, so the column names in Columns, ColumnNames, the
 * mapper and initTableDef must all agree. Property setters route changes through
 * setFieldIfDifferent with the column name. Before an insert, SetMaxnumKey fills the primary key
 * from a legacy counter while it is still zero.
 */
#pragma warning disable 108, 109

namespace FenteLor
{
	using System;
	using Meldanix.Data;
	using System.Diagnostics.CodeAnalysis;
	using FenteLor.Common;

	/// <summary>
	/// Table definition for fhirtemplatemapping; each row is one named mapping that belongs to a
	/// template through fhirtemplatenum.
	/// </summary>
	[Serializable]
	public sealed class fhirtemplatemapping : DataObject
	{
		/// <summary>
		/// Each descriptor is created against _tableDef by column name. Reading any of them first
		/// runs fhirtemplatemapping's static initialization, so _tableDef is already built. All
		/// lists the seven columns in the same order as initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn FHIRMAPPINGNUM = DatabaseColumn.Create<IntegerColumn>( "fhirmappingnum", _tableDef );
			public static readonly IntegerColumn FHIRTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>( "fhirtemplatenum", _tableDef );
			public static readonly CharColumn FHIRMAPPINGNAME = DatabaseColumn.Create<CharColumn>( "fhirmappingname", _tableDef );
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>( "keytypenum", _tableDef );
			public static readonly IntegerColumn TRANSLATIONTABLENUM = DatabaseColumn.Create<IntegerColumn>( "translationtablenum", _tableDef );
			public static readonly IntegerColumn FHIRPATHNUM = DatabaseColumn.Create<IntegerColumn>( "fhirpathnum", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( FHIRMAPPINGNUM, FHIRTEMPLATENUM, FHIRMAPPINGNAME, KEYTYPENUM, TRANSLATIONTABLENUM, FHIRPATHNUM, FLAGS );
		}

		/// <summary>
		/// These constants repeat the literal column names as plain strings. Renaming a column
		/// means changing it here, in Columns, in the mapper and in initTableDef together.
		/// </summary>
		public static class ColumnNames
		{
			public const string FHIRMAPPINGNUM = "fhirmappingnum";
			public const string FHIRTEMPLATENUM = "fhirtemplatenum";
			public const string FHIRMAPPINGNAME = "fhirmappingname";
			public const string KEYTYPENUM = "keytypenum";
			public const string TRANSLATIONTABLENUM = "translationtablenum";
			public const string FHIRPATHNUM = "fhirpathnum";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// None of these fields has an initializer, so every numeric column of a new object starts
		/// at 0. A fhirmappingnum of 0 is what SetMaxnumKey reads as "no key assigned yet".
		/// </summary>
		private long _fhirmappingnum;
		private long _fhirtemplatenum;
		private long _keytypenum;
		private long _translationtablenum;
		private long _fhirpathnum;
		private long _flags;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long fhirmappingnum
		{
			get { return _fhirmappingnum; }
			set { setFieldIfDifferent(ref _fhirmappingnum, value, "fhirmappingnum"); }
		}

		/// <summary>
		/// The link to the owning template is only this number. The table definition declares no
		/// constraint tying it to a fhirtemplate row, only the unique index it shares with the
		/// mapping name.
		/// </summary>
		public long fhirtemplatenum
		{
			get { return _fhirtemplatenum; }
			set { setFieldIfDifferent(ref _fhirtemplatenum, value, "fhirtemplatenum"); }
		}

		/// <summary>
		/// Starts at the shared default string rather than null.
		/// </summary>
		string _fhirmappingname = Default.ONBASE_DEFAULT_STRING;
		public string fhirmappingname
		{
			get { return _fhirmappingname; }
			set { setFieldIfDifferent(ref _fhirmappingname, value, "fhirmappingname"); }
		}

		public long keytypenum
		{
			get { return _keytypenum; }
			set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
		}

		public long translationtablenum
		{
			get { return _translationtablenum; }
			set { setFieldIfDifferent(ref _translationtablenum, value, "translationtablenum"); }
		}

		public long fhirpathnum
		{
			get { return _fhirpathnum; }
			set { setFieldIfDifferent(ref _fhirpathnum, value, "fhirpathnum"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		/// <summary>
		/// Built once per type and shared by every instance; GetTableDefinition hands back this
		/// same object rather than a copy it makes.
		/// </summary>
		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();
		static string _tableName = null;

		/// <summary>
		/// Yields "fhirtemplatemapping", the class name, which matches the name given to
		/// TableDefinition. It is computed on first read, and concurrent first reads would both
		/// store the same string.
		/// </summary>
		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof( fhirtemplatemapping ).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Fields are passed by reference so the mapper can fill this instance when loading a
			// row and read it when saving. The order follows the column order of the table
			// definition.
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				objectMapper.MapColumn( ref _fhirmappingnum, Columns.FHIRMAPPINGNUM );
				objectMapper.MapColumn( ref _fhirtemplatenum, Columns.FHIRTEMPLATENUM );
				objectMapper.MapColumn( ref _fhirmappingname, Columns.FHIRMAPPINGNAME );
				objectMapper.MapColumn( ref _keytypenum, Columns.KEYTYPENUM );
				objectMapper.MapColumn( ref _translationtablenum, Columns.TRANSLATIONTABLENUM );
				objectMapper.MapColumn( ref _fhirpathnum, Columns.FHIRPATHNUM );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
			} );
		}

		public override void SetMaxnumKey( string dataSourceName )
		{
			// A key is generated only while fhirmappingnum is still 0, so an explicitly assigned
			// key is kept and repeated calls do not replace it.
			if ( fhirmappingnum == 0 )
			{
				// Keys come from the counter named by LegacyKeys.FHIRMappingNum for this data
				// source, separate from the template counter.
				this.fhirmappingnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.FHIRMappingNum );
			}
		}

		/// <summary>
		/// Returns false, so this type does not request non-standard key generation; its key comes
		/// from SetMaxnumKey instead.
		/// </summary>
		[SuppressMessage( "Usage", "CA2214", Justification = "There are other constructors in this class" )]
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Builds the column definitions first because both index definitions reference those same
		/// ColumnDefinition objects. Each Property string names the private field the column maps
		/// to, for example "_fhirmappingnum".
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Primary key fed by the legacy counter through MaxNumKey; the column is not an
			// identity column, so SetMaxnumKey must run before insert.
			var fhirmappingnum = new Meldanix.Data.ColumnDefinition( "fhirmappingnum", Meldanix.Data.DataType.Int ); fhirmappingnum.Property = "_fhirmappingnum"; fhirmappingnum.IsPrimary = true; fhirmappingnum.IsIdentity = false; fhirmappingnum.MaxNumKey = 1362;
			var fhirtemplatenum = new Meldanix.Data.ColumnDefinition( "fhirtemplatenum", Meldanix.Data.DataType.Int ); fhirtemplatenum.Property = "_fhirtemplatenum"; fhirtemplatenum.IsPrimary = false; fhirtemplatenum.IsIdentity = false; fhirtemplatenum.MaxNumKey = 0;
			// Char column of length 50, so mapping names longer than 50 characters do not fit.
			var fhirmappingname = new Meldanix.Data.ColumnDefinition( "fhirmappingname", Meldanix.Data.DataType.Char, 50 ); fhirmappingname.Property = "_fhirmappingname"; fhirmappingname.IsPrimary = false; fhirmappingname.IsIdentity = false; fhirmappingname.MaxNumKey = 0;
			// keytypenum, translationtablenum and fhirpathnum are plain integers, neither primary
			// nor indexed, and take no generated key.
			var keytypenum = new Meldanix.Data.ColumnDefinition( "keytypenum", Meldanix.Data.DataType.Int ); keytypenum.Property = "_keytypenum"; keytypenum.IsPrimary = false; keytypenum.IsIdentity = false; keytypenum.MaxNumKey = 0;
			var translationtablenum = new Meldanix.Data.ColumnDefinition( "translationtablenum", Meldanix.Data.DataType.Int ); translationtablenum.Property = "_translationtablenum"; translationtablenum.IsPrimary = false; translationtablenum.IsIdentity = false; translationtablenum.MaxNumKey = 0;
			var fhirpathnum = new Meldanix.Data.ColumnDefinition( "fhirpathnum", Meldanix.Data.DataType.Int ); fhirpathnum.Property = "_fhirpathnum"; fhirpathnum.IsPrimary = false; fhirpathnum.IsIdentity = false; fhirpathnum.MaxNumKey = 0;
			var flags = new Meldanix.Data.ColumnDefinition( "flags", Meldanix.Data.DataType.Int ); flags.Property = "_flags"; flags.IsPrimary = false; flags.IsIdentity = false; flags.MaxNumKey = 0;
			// Unique index on the primary key alone, placed in IndexDbSpace like the table itself.
			var fhirtemplatemapping1 = new Meldanix.Data.IndexDefinition( "fhirtemplatemapping1", new Meldanix.Data.ColumnDefinition[] { fhirmappingnum }, DbSpace.IndexDbSpace ); fhirtemplatemapping1.IsUnique = true;
			// Mapping names only need to be unique within one template: the same name may appear
			// under two different fhirtemplatenum values, but not twice under one.
			var fhirtemplatemapping3 = new Meldanix.Data.IndexDefinition( "fhirtemplatemapping3", new Meldanix.Data.ColumnDefinition[] { fhirtemplatenum, fhirmappingname }, DbSpace.IndexDbSpace ); fhirtemplatemapping3.IsUnique = true;
			// No index is declared on the template number alone, so lookups by template lean on
			// fhirtemplatemapping3, whose leading column it is.
			return new Meldanix.Data.TableDefinition( "fhirtemplatemapping", new Meldanix.Data.ColumnDefinition[] { fhirmappingnum, fhirtemplatenum, fhirmappingname, keytypenum, translationtablenum, fhirpathnum, flags }, new Meldanix.Data.IndexDefinition[] { fhirtemplatemapping1, fhirtemplatemapping3 }, DbSpace.IndexDbSpace, typeof( fhirtemplatemapping ), "dranerel" );
		}
	}
} // end of root namespace
