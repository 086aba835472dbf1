/*
 * Maps one row of the autopubsite table to an object with a numeric key, a site code, a site
 * location and a flags value. A single static TableDefinition, built by initTableDef, describes
 * the four columns, their types and widths, and one index on sitecode. GetTableDefinition returns
 * that definition, and the nested Columns fields are created against it. InitializeColumns
 * registers a delegate that binds each backing field to its Columns entry. SetMaxnumKey fills the
 * key from KeyGenerator only while the key is still zero.
 */
using System;

using FenteLor.Common;

using Meldanix.Data;
namespace FenteLor {
	[Serializable]
	public sealed class autopubsite : DataObject {
#region Protected

		/// <summary>
		/// Built once when the type is first used. initTableDef must not read Columns, because the
		/// static fields of Columns read _tableDef and would see null while this initializer is
		/// still running.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();

	    protected internal override TableDefinition GetTableDefinition()
	    {
	        return _tableDef;
	    }

#endregion

#region Public

#region Columns

		private long _autopubsitenum;
		/// <summary>
		/// (key) Primary key, row number for dynamic rendering
		/// </summary>
		public long autopubsitenum {
			get { return _autopubsitenum; }
			// Setters pass the field by ref together with its column name, so a change made
			// through the property goes through setFieldIfDifferent rather than a plain
			// assignment.
			set { this.setFieldIfDifferent( ref _autopubsitenum, value, "autopubsitenum" ); }
		}

		private string _sitecode = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Site id designation to indicate where a certain set of pub is executed
		/// </summary>
		public string sitecode {
			get { return _sitecode; }
			set { this.setFieldIfDifferent( ref _sitecode, value, "sitecode" ); }
		}

		private string _sitelocation = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// physical location where the pub is performed, or other description
		/// </summary>
		public string sitelocation {
			get { return _sitelocation; }
			set { this.setFieldIfDifferent( ref _sitelocation, value, "sitelocation" ); }
		}

		private long _flags;
		/// <summary>
		/// Flags
		/// </summary>
		public long flags {
			get { return _flags; }
			set { this.setFieldIfDifferent( ref _flags, value, "flags" ); }
		}

#endregion

#region Table Names

		private static string _tableName;
		/// <summary>
		/// Returns the class name, "autopubsite", which matches the table name passed in
		/// initTableDef only while the class keeps that name.
		/// </summary>
		public static string TableName {
			get {
				if ( _tableName == null )
				{
					_tableName = typeof( autopubsite ).Name;
				}
				return _tableName;
			}
		}

#endregion

#endregion

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The delegate maps fields in the same order as the columns appear in initTableDef and
			// in Columns.All.
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref _autopubsitenum, Columns.AUTOPUBSITENUM );
				objectMapper.MapColumn( ref _sitecode, Columns.SITECODE );
				objectMapper.MapColumn( ref _sitelocation, Columns.SITELOCATION );
				objectMapper.MapColumn( ref _flags, Columns.FLAGS );
			} );
		}

		public override void SetMaxnumKey( string dataSourceName )
		{
			// Only a zero key is replaced. A new object with autopubsitenum 0 gets a generated
			// key, one already set to 5 keeps 5, and a second call changes nothing.
			if ( autopubsitenum == 0 )
			{
				autopubsitenum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.AutoPubSiteNum );
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = new ColumnDefinition[4];
			
			cols[0] = new ColumnDefinition( "autopubsitenum", DataType.Integer );
			cols[0].Property = "_autopubsitenum";
			cols[0].IsPrimary = true;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 272;
			
			// Fixed-length string columns: sitecode holds up to 10 characters and sitelocation up
			// to 50.
			cols[1] = new ColumnDefinition( "sitecode", DataType.StringFixedLength, 10 );
			cols[1].Property = "_sitecode";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			
			cols[2] = new ColumnDefinition( "sitelocation", DataType.StringFixedLength, 50 );
			cols[2].Property = "_sitelocation";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			
			cols[3] = new ColumnDefinition( "flags", DataType.Integer );
			cols[3].Property = "_flags";
			cols[3].IsPrimary = false;
			cols[3].IsIdentity = false;
			cols[3].MaxNumKey = 0;
		


			IndexDefinition[] indexes = new IndexDefinition[1];
			
			// An index on sitecode alone, with IsUnique left unset; the key column is not part of
			// it.
			indexes[0] = new IndexDefinition( "autopubsite1", new ColumnDefinition[] { cols[1] }, DbSpace.TemplateData );
			
			return new TableDefinition("autopubsite", cols, indexes, DbSpace.TemplateData, typeof ( autopubsite ), "dranerel");
			
		}

		public autopubsite() { }
		public static class Columns {
		    public static readonly IntegerColumn AUTOPUBSITENUM = DatabaseColumn.Create<IntegerColumn>("autopubsitenum", _tableDef);
		    public static readonly CharColumn SITECODE = DatabaseColumn.Create<CharColumn>("sitecode", _tableDef);
		    public static readonly CharColumn SITELOCATION = DatabaseColumn.Create<CharColumn>("sitelocation", _tableDef);
		    public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		    public static readonly AllColumns All = DatabaseColumn.Create(AUTOPUBSITENUM, SITECODE, SITELOCATION, FLAGS);
		}

		/// <summary>
		/// These constants are separate literals. Each one must equal the string used in
		/// initTableDef and Columns.
		/// </summary>
		public static class ColumnNames {
			public const string AUTOPUBSITENUM = "autopubsitenum";
			public const string SITECODE = "sitecode";
			public const string SITELOCATION = "sitelocation";
			public const string FLAGS = "flags";
		}

	}
}
