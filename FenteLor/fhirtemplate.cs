/*
 * Maps a four-column table with an integer key, fhirtemplatenum, that is generated when left at
 * zero, and a name column that is also unique. Unlike the other types here, it has no
 * DoNotCreateTable attribute, and its table and both indexes are placed in DbSpace.IndexDbSpace.
 * initTableDef builds the columns and two unique indexes once, and Columns wraps that same
 * definition. InitializeColumns binds the four fields by reference in definition order, and
 * SetMaxnumKey fills in the key when it is still zero.
 */
#pragma warning disable 108, 109

namespace FenteLor
{
	using System;
	using Meldanix.Data;
	using System.Diagnostics.CodeAnalysis;
	using FenteLor.Common;

	[Serializable]
	public sealed class fhirtemplate : DataObject
	{
		public static class Columns
		{
			public static readonly IntegerColumn FHIRTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>( "fhirtemplatenum", _tableDef );
			public static readonly CharColumn FHIRTEMPLATENAME = DatabaseColumn.Create<CharColumn>( "fhirtemplatename", _tableDef );
			public static readonly IntegerColumn FHIRRESTYPENUM = DatabaseColumn.Create<IntegerColumn>( "fhirrestypenum", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
			/// <summary>
			/// The order here, key, name, resource type number, flags, matches the map action and
			/// the ColumnDefinition array; keep all three aligned.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( FHIRTEMPLATENUM, FHIRTEMPLATENAME, FHIRRESTYPENUM, FLAGS );
		}

		public static class ColumnNames
		{
			public const string FHIRTEMPLATENUM = "fhirtemplatenum";
			public const string FHIRTEMPLATENAME = "fhirtemplatename";
			public const string FHIRRESTYPENUM = "fhirrestypenum";
			public const string FLAGS = "flags";
		}

		private long _fhirtemplatenum;
		private long _fhirrestypenum;
		private long _flags;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long fhirtemplatenum
		{
			get { return _fhirtemplatenum; }
			set { setFieldIfDifferent(ref _fhirtemplatenum, value, "fhirtemplatenum"); }
		}

		/// <summary>
		/// Declared among the properties, but initialized like dbspace's file name, from Default's
		/// shared string rather than the language default.
		/// </summary>
		string _fhirtemplatename = Default.ONBASE_DEFAULT_STRING;
		public string fhirtemplatename
		{
			get { return _fhirtemplatename; }
			set { setFieldIfDifferent(ref _fhirtemplatename, value, "fhirtemplatename"); }
		}

		public long fhirrestypenum
		{
			get { return _fhirrestypenum; }
			set { setFieldIfDifferent(ref _fhirrestypenum, value, "fhirrestypenum"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();
		static string _tableName = null;

		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof( fhirtemplate ).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			builder.SetMapAction( ( IDataObjectMapper objectMapper ) =>
			{
				objectMapper.MapColumn( ref _fhirtemplatenum, Columns.FHIRTEMPLATENUM );
				objectMapper.MapColumn( ref _fhirtemplatename, Columns.FHIRTEMPLATENAME );
				objectMapper.MapColumn( ref _fhirrestypenum, Columns.FHIRRESTYPENUM );
				// The fields are mapped in the same order as the columns are defined, so the
				// bindings line up one to one with Columns.All.
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
			} );
		}

		public override void SetMaxnumKey( string dataSourceName )
		{
			// Zero, the long default for a new object, marks the key as unassigned. With
			// fhirtemplatenum 0, a number is requested from KeyGenerator for dataSourceName under
			// LegacyKeys.FHIRTemplateNum. With a value already set, such as 12, the object keeps
			// it. Calling this method twice therefore assigns a key at most once.
			if ( fhirtemplatenum == 0 )
			{
				this.fhirtemplatenum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.FHIRTemplateNum );
			}
		}

		[SuppressMessage( "Usage", "CA2214", Justification = "There are other constructors in this class" )]
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// This is the only primary column and the only one with a nonzero MaxNumKey; the other
			// three columns carry 0.
			var fhirtemplatenum = new Meldanix.Data.ColumnDefinition( "fhirtemplatenum", Meldanix.Data.DataType.Int ); fhirtemplatenum.Property = "_fhirtemplatenum"; fhirtemplatenum.IsPrimary = true; fhirtemplatenum.IsIdentity = false; fhirtemplatenum.MaxNumKey = 1361;
			// The template name is a Char column limited to 50 characters, and the index
			// fhirtemplate2 below makes it unique.
			var fhirtemplatename = new Meldanix.Data.ColumnDefinition( "fhirtemplatename", Meldanix.Data.DataType.Char, 50 ); fhirtemplatename.Property = "_fhirtemplatename"; fhirtemplatename.IsPrimary = false; fhirtemplatename.IsIdentity = false; fhirtemplatename.MaxNumKey = 0;
			var fhirrestypenum = new Meldanix.Data.ColumnDefinition( "fhirrestypenum", Meldanix.Data.DataType.Int ); fhirrestypenum.Property = "_fhirrestypenum"; fhirrestypenum.IsPrimary = false; fhirrestypenum.IsIdentity = false; fhirrestypenum.MaxNumKey = 0;
			var flags = new Meldanix.Data.ColumnDefinition( "flags", Meldanix.Data.DataType.Int ); flags.Property = "_flags"; flags.IsPrimary = false; flags.IsIdentity = false; flags.MaxNumKey = 0;
			// The unique index on the key column sits in DbSpace.IndexDbSpace, the same space the
			// table itself uses.
			var fhirtemplate1 = new Meldanix.Data.IndexDefinition( "fhirtemplate1", new Meldanix.Data.ColumnDefinition[] { fhirtemplatenum }, DbSpace.IndexDbSpace ); fhirtemplate1.IsUnique = true;
			// A second unique index on fhirtemplatename means two templates cannot share a name,
			// in addition to the unique key index fhirtemplate1.
			var fhirtemplate2 = new Meldanix.Data.IndexDefinition( "fhirtemplate2", new Meldanix.Data.ColumnDefinition[] { fhirtemplatename }, DbSpace.IndexDbSpace ); fhirtemplate2.IsUnique = true;
			return new Meldanix.Data.TableDefinition( "fhirtemplate", new Meldanix.Data.ColumnDefinition[] { fhirtemplatenum, fhirtemplatename, fhirrestypenum, flags }, new Meldanix.Data.IndexDefinition[] { fhirtemplate1, fhirtemplate2 }, DbSpace.IndexDbSpace, typeof( fhirtemplate ), "dranerel" );
		}
	}
} // end of root namespace
