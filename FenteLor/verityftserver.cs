/*
 * Maps the verityftserver table, five columns with vftsrvrnum as primary key, onto a serializable
 * DataObject. initTableDef builds one static TableDefinition that the Columns descriptors and
 * GetTableDefinition share, and InitializeColumns binds each private field by reference to its
 * column. Before an insert, SetMaxnumKey fills vftsrvrnum from KeyGenerator while it is still
 * zero. The definition declares no indexes.
 */
using System;
using Meldanix.Data;
using System.ComponentModel;
using FenteLor;

namespace FenteLor
{
	[Serializable]
	public sealed class verityftserver : DataObject
	{
		/// <summary>
		/// Defines utility properties to describe the data model.
		/// </summary>

		private long _vftsrvrnum;
		/// <summary>
		/// Both string fields start from Common.Default.ONBASE_DEFAULT_STRING rather than null, so
		/// a new object carries that value for alias and host name until they are set.
		/// </summary>
		private string _vftsrvralias = Common.Default.ONBASE_DEFAULT_STRING;
		private string _vftsrvrhostname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _vftsrvrport;
		private long _vftsrvrflags;
		/// <summary>
		/// Shared by every instance; Columns reads it during its own static initialization, so
		/// initTableDef must not use Columns.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Class to represent the columns in this table
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn VFTSRVRNUM = DatabaseColumn.Create<IntegerColumn>( "vftsrvrnum", _tableDef );
			/// <summary>
			/// The two CharColumn descriptors pair with Char(60) definitions; the 60-character
			/// limit is stated only in initTableDef.
			/// </summary>
			public static readonly CharColumn VFTSRVRALIAS = DatabaseColumn.Create<CharColumn>( "vftsrvralias", _tableDef );
			public static readonly CharColumn VFTSRVRHOSTNAME = DatabaseColumn.Create<CharColumn>( "vftsrvrhostname", _tableDef );
			public static readonly IntegerColumn VFTSRVRPORT = DatabaseColumn.Create<IntegerColumn>( "vftsrvrport", _tableDef );
			public static readonly IntegerColumn VFTSRVRFLAGS = DatabaseColumn.Create<IntegerColumn>( "vftsrvrflags", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create( VFTSRVRNUM, VFTSRVRALIAS, VFTSRVRHOSTNAME, VFTSRVRPORT, VFTSRVRFLAGS );
		}

		/// <summary>
		/// Class to represent column names
		/// </summary>
		public static class ColumnNames
		{
			public const string VFTSRVRNUM = "vftsrvrnum";
			public const string VFTSRVRALIAS = "vftsrvralias";
			public const string VFTSRVRHOSTNAME = "vftsrvrhostname";
			public const string VFTSRVRPORT = "vftsrvrport";
			public const string VFTSRVRFLAGS = "vftsrvrflags";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region - Properties for Columns -

		public long vftsrvrnum
		{
			get { return _vftsrvrnum; }
			set { setFieldIfDifferent( ref _vftsrvrnum, value, "vftsrvrnum" ); }
		}

		public string vftsrvralias
		{
			get { return _vftsrvralias; }
			set { setFieldIfDifferent( ref _vftsrvralias, value, "vftsrvralias" ); }
		}

		public string vftsrvrhostname
		{
			get { return _vftsrvrhostname; }
			set { setFieldIfDifferent( ref _vftsrvrhostname, value, "vftsrvrhostname" ); }
		}

		public long vftsrvrport
		{
			get { return _vftsrvrport; }
			set { setFieldIfDifferent( ref _vftsrvrport, value, "vftsrvrport" ); }
		}

		public long vftsrvrflags
		{
			get { return _vftsrvrflags; }
			set { setFieldIfDifferent( ref _vftsrvrflags, value, "vftsrvrflags" ); }
		}
		#endregion Properties

		#region - TableName -
		
		/// <summary>
		/// First read caches typeof(verityftserver).Name, "verityftserver", the same string passed
		/// to the TableDefinition constructor.
		/// </summary>
		public static string TableName => _tableName ?? (_tableName = typeof(verityftserver).Name);
		

		private static string _tableName;

		#endregion

		#region - Static Methods -

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The lambda hands the mapper the backing fields by ref in ColumnDefinition order, so
			// mapped values bypass setFieldIfDifferent.
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn( ref _vftsrvrnum, Columns.VFTSRVRNUM );
				objectMapper.MapColumn( ref _vftsrvralias, Columns.VFTSRVRALIAS );
				objectMapper.MapColumn( ref _vftsrvrhostname, Columns.VFTSRVRHOSTNAME );
				objectMapper.MapColumn( ref _vftsrvrport, Columns.VFTSRVRPORT );
				objectMapper.MapColumn( ref _vftsrvrflags, Columns.VFTSRVRFLAGS );
			} );
		}

        /// <summary>
        /// Generates the column MaxNum Key value if required at time of data insert
        /// </summary>
        /// <param name="dataSourceName">The Datasource Name</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means no key yet: a new object with vftsrvrnum 0 gets a key from
            // GenerateLegacyKey for the given data source, while one already set to 5, or any
            // other non-zero value including negatives, keeps it.
            if (this.vftsrvrnum == 0)
            {
                // Assigns through the property, so the generated key passes through
                // setFieldIfDifferent under the name "vftsrvrnum".
                this.vftsrvrnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VFTServer);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion

        #region - Data Definition -

        internal static TableDefinition initTableDef()
		{
		// vftsrvrnum is the only column marked IsPrimary and the only one with MaxNumKey, matching
		// the column SetMaxnumKey fills; the other four definitions leave those settings
		// unassigned.
		ColumnDefinition[] columnDefs = new ColumnDefinition[] {
		new ColumnDefinition("vftsrvrnum",DataType.Integer) { Property="_vftsrvrnum",IsPrimary=true,IsIdentity=false,MaxNumKey=111},
		new ColumnDefinition("vftsrvralias",DataType.Char, 60) { Property="_vftsrvralias"},
		new ColumnDefinition("vftsrvrhostname",DataType.Char, 60) { Property="_vftsrvrhostname"},
		new ColumnDefinition("vftsrvrport",DataType.Integer) { Property="_vftsrvrport"},
		new ColumnDefinition("vftsrvrflags",DataType.Integer) { Property="_vftsrvrflags"}};
		// Passes an empty index array, so this table definition lists no indexes at all.
		return new TableDefinition("verityftserver",columnDefs, new IndexDefinition[] {},DbSpace.Data128,typeof(verityftserver),"dranerel");
		}
		#endregion

	}
}
