/*
 * Maps the phoenixmemberid table, with five integer and two string columns, to a serializable data
 * object whose property setters go through setFieldIfDifferent. A static TableDefinition is built
 * once by initTableDef and backs both GetTableDefinition and the column handles in Columns.
 * InitializeColumns ties each backing field to its column for the mapper. The definition declares
 * no primary key and no indexes, and SetMaxnumKey assigns nothing, so no key is generated for
 * these rows.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{

	[Serializable()]
	public sealed class phoenixmemberid : DataObject
	{
		// Fields
		protected long _dtsignature;
		protected long _dtlicense;
		protected long _dtpicture;
		protected long _ktmemberid;
		/// <summary>
		/// Both strings start at the shared default string; the five long fields start at 0.
		/// </summary>
		protected string _virtualdir = Default.ONBASE_DEFAULT_STRING;
		protected string _sigtempfilepath = Default.ONBASE_DEFAULT_STRING;
		protected long _cleanuphours;
		/// <summary>
		/// Stays null until TableName is first read.
		/// </summary>
		private static string _tableName;
    
		//Table definition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Returns the single definition built during static initialization, the same one the
		/// Columns handles were created against.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }

		/// <summary>
		/// Provides a short, static means of referencing all of the columns of the 'phoenixmemberid' table.  This could
		/// be construed as similar to a table alias, but note that this <b>only
		/// works for specifying columns!</b> - you cannot use an alias to reference a table
		/// as a whole.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each name must match a ColumnDefinition in initTableDef; reading
			/// phoenixmemberid._tableDef runs the outer static initializer first, so the definition
			/// exists.
			/// </summary>
			public static readonly IntegerColumn DTSIGNATURE = DatabaseColumn.Create<IntegerColumn>( "dtsignature", phoenixmemberid._tableDef );
			public static readonly IntegerColumn DTLICENSE = DatabaseColumn.Create<IntegerColumn>( "dtlicense", phoenixmemberid._tableDef );
			public static readonly IntegerColumn DTPICTURE = DatabaseColumn.Create<IntegerColumn>( "dtpicture", phoenixmemberid._tableDef );
			public static readonly IntegerColumn KTMEMBERID = DatabaseColumn.Create<IntegerColumn>( "ktmemberid", phoenixmemberid._tableDef );
			public static readonly CharColumn VIRTUALDIR = DatabaseColumn.Create<CharColumn>( "virtualdir", phoenixmemberid._tableDef );
			public static readonly CharColumn SIGTEMPFILEPATH = DatabaseColumn.Create<CharColumn>( "sigtempfilepath", phoenixmemberid._tableDef );
			public static readonly IntegerColumn CLEANUPHOURS = DatabaseColumn.Create<IntegerColumn>( "cleanuphours", phoenixmemberid._tableDef );
			
			/// <summary>
			/// A reference to all columns of this type
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
				DTSIGNATURE,
				DTLICENSE,
				DTPICTURE,
				KTMEMBERID,
				VIRTUALDIR,
				SIGTEMPFILEPATH,
				CLEANUPHOURS
			} );
		}

		/// <summary>
		/// Same strings as Columns and initTableDef, kept in step by hand.
		/// </summary>
		public static class ColumnNames
		{
			public const string DTSIGNATURE = "dtsignature";
			public const string DTLICENSE = "dtlicense";
			public const string DTPICTURE = "dtpicture";
			public const string KTMEMBERID = "ktmemberid";
			public const string VIRTUALDIR = "virtualdir";
			public const string SIGTEMPFILEPATH = "sigtempfilepath";
			public const string CLEANUPHOURS = "cleanuphours";
		}

		// Properties
		public long dtsignature
		{
			get { return _dtsignature; }
			// Setters hand the field by ref, the new value and the column name to
			// setFieldIfDifferent rather than writing the field.
			set { setFieldIfDifferent<long>( ref _dtsignature, value, "dtsignature" ); }
		}
		public long dtlicense
		{
			get { return _dtlicense; }
			set { setFieldIfDifferent<long>( ref _dtlicense, value, "dtlicense" ); }
		}
		public long dtpicture
		{
			get { return _dtpicture; }
			set { setFieldIfDifferent<long>( ref _dtpicture, value, "dtpicture" ); }
		}
		public long ktmemberid
		{
			get { return _ktmemberid; }
			set { setFieldIfDifferent<long>( ref _ktmemberid, value, "ktmemberid" ); }
		}
		public string virtualdir
		{
			get { return _virtualdir; }
			set { setFieldIfDifferent<string>( ref _virtualdir, value, "virtualdir" ); }
		}
		public string sigtempfilepath
		{
			get { return _sigtempfilepath; }
			set { setFieldIfDifferent<string>( ref _sigtempfilepath, value, "sigtempfilepath" ); }
		}
		public long cleanuphours
		{
			get { return _cleanuphours; }
			set { setFieldIfDifferent<long>( ref _cleanuphours, value, "cleanuphours" ); }
		}

		// Public Static Properties
		public static string TableName
		{
			get
			{
				// Yields the class name "phoenixmemberid", which matches the table name passed in
				// initTableDef.
				if(_tableName == null)
					_tableName = typeof(phoenixmemberid).Name;
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Fields are passed by ref, so the mapper works on the backing fields directly, not
			// through the setters.
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref _dtsignature, Columns.DTSIGNATURE );
    				objectMapper.MapColumn( ref _dtlicense, Columns.DTLICENSE );
    				objectMapper.MapColumn( ref _dtpicture, Columns.DTPICTURE );
    				objectMapper.MapColumn( ref _ktmemberid, Columns.KTMEMBERID );
    				objectMapper.MapColumn( ref _virtualdir, Columns.VIRTUALDIR );
    				objectMapper.MapColumn( ref _sigtempfilepath, Columns.SIGTEMPFILEPATH );
    				objectMapper.MapColumn( ref _cleanuphours, Columns.CLEANUPHOURS );
			});
		}

        // Max Num Key Support
        public override void SetMaxnumKey(string dataSourceName)
        {
               
        }

		/// <summary>
		/// Defines whether the data object will use old-school client-side sequence generation for its
		/// primary key column.
		/// </summary>
		/// <returns>                                 
		/// True to use maxnums or other pre-5.5 key generation mechanisms.
		/// False to use native sequences or other 5.5+ key generation mechanisms.
		/// </returns>
		public override bool UseNonStandardKeyGeneration
		{ 
			get
			{
				// Returns false, and SetMaxnumKey in this class assigns nothing, so neither path
				// produces a key.
				return false;
			}
		}



		internal static TableDefinition initTableDef()
		{
			// No column sets IsPrimary, so the table has no primary key; virtualdir allows 250
			// characters and sigtempfilepath 255.
			ColumnDefinition[] cols = new ColumnDefinition[] {
				new ColumnDefinition( "dtsignature", DataType.Integer) { Property = "_dtsignature" },
				new ColumnDefinition( "dtlicense", DataType.Integer) { Property = "_dtlicense" },
				new ColumnDefinition( "dtpicture", DataType.Integer) { Property = "_dtpicture" },
				new ColumnDefinition( "ktmemberid", DataType.Integer) { Property = "_ktmemberid" },
				new ColumnDefinition( "virtualdir", DataType.Char, 250 ) { Property = "_virtualdir" },
				new ColumnDefinition( "sigtempfilepath", DataType.Char, 255 ) { Property = "_sigtempfilepath" },
				new ColumnDefinition( "cleanuphours", DataType.Integer) { Property = "_cleanuphours" }
			};
			
			// An empty array, so the table is created without any index.
			IndexDefinition[] indexes = {} ;
			
			// Table placed in DbSpace.GlobalData rather than DbSpace.ApplicationData.
			return new TableDefinition( "phoenixmemberid", cols, indexes, DbSpace.GlobalData, typeof(phoenixmemberid), "dranerel" );
		}
	}
}
