namespace FenteLor
{
using Meldanix.Data;
using System;


/// <summary>
/// Class that defines the columns and behavior for dranerel.entityrepository
/// </summary>
[System.Serializable]
public sealed class entityrepository : Meldanix.Data.DataObject
{
	#region schema
	#region members

	/// <summary>
	/// Returns the database TableDefinition for the entityrepository object.
	/// </summary>
	protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{ return _tableDef; }
	/// <summary>
	///The column name for the field. This is backed by the _etrepositorynum variable.
	/// </summary>
	public long etrepositorynum
	{
		get
		{
			return _etrepositorynum;
		}
		set 
		{ 
			// setFieldIfDifferent receives the column name as a string, so it must match the name
			// in initTableDef; a mismatch would record the change under a column that does not
			// exist.
			base.setFieldIfDifferent(ref _etrepositorynum,  value, "etrepositorynum");
		}
	}
	private long _etrepositorynum;
	/// <summary>
	///The column name for the field. This is backed by the _seqnum variable.
	/// </summary>
	public long seqnum
	{
		get
		{
			return _seqnum;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _seqnum,  value, "seqnum");
		}
	}
	private long _seqnum;
	/// <summary>
	///The column name for the field. This is backed by the _etsourcetype variable.
	/// </summary>
	public long etsourcetype
	{
		get
		{
			return _etsourcetype;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _etsourcetype,  value, "etsourcetype");
		}
	}
	private long _etsourcetype;
	/// <summary>
	///The column name for the field. This is backed by the _clrassemblyname variable.
	/// </summary>
	public string clrassemblyname
	{
		get
		{
			return _clrassemblyname;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _clrassemblyname,  value, "clrassemblyname");
		}
	}
	/// <summary>
	/// Strings start at the shared default rather than null, so a new record that never sets this
	/// field still holds that default when written.
	/// </summary>
	private string _clrassemblyname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	///The column name for the field. This is backed by the _etresourcename variable.
	/// </summary>
	public string etresourcename
	{
		get
		{
			return _etresourcename;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _etresourcename,  value, "etresourcename");
		}
	}
	private string _etresourcename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	///The column name for the field. This is backed by the _eteddcontent variable.
	/// </summary>
	public string eteddcontent
	{
		get
		{
			return _eteddcontent;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _eteddcontent,  value, "eteddcontent");
		}
	}
	private string _eteddcontent = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	///The column name for the field. This is backed by the _producttype variable.
	/// </summary>
	public long producttype
	{
		get
		{
			return _producttype;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _producttype,  value, "producttype");
		}
	}
	private long _producttype;
	/// <summary>
	///The column name for the field. This is backed by the _versionnum variable.
	/// </summary>
	public long versionnum
	{
		get
		{
			return _versionnum;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _versionnum,  value, "versionnum");
		}
	}
	private long _versionnum;
	/// <summary>
	///The column name for the field. This is backed by the _flags variable.
	/// </summary>
	public long flags
	{
		get
		{
			return _flags;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _flags,  value, "flags");
		}
	}
	private long _flags;
	#endregion

	#region static

	private static string _tableName;
	// table name property
	public static string TableName
	{
		get
		{
			if (_tableName == null)
			{
				// The table name comes from the class name, so renaming this class changes
				// TableName unless initTableDef's literal "entityrepository" is changed along with
				// it.
				_tableName = typeof(entityrepository).Name;
			}
			return _tableName;
		}
	}

	/// <summary>
	/// Object used to inject column mapping, based on the table definitions, into the object's implementation.
	/// </summary>
	protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
	{
        builder.SetMapAction((objectMapper) =>
        {
			// Each field is bound by ref to its column object, so the field names here must stay
			// in step with the Property values in initTableDef.
			objectMapper.MapColumn( ref _etrepositorynum, Columns.ETREPOSITORYNUM );
			objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
			objectMapper.MapColumn( ref _etsourcetype, Columns.ETSOURCETYPE );
			objectMapper.MapColumn( ref _clrassemblyname, Columns.CLRASSEMBLYNAME );
			objectMapper.MapColumn( ref _etresourcename, Columns.ETRESOURCENAME );
			objectMapper.MapColumn( ref _eteddcontent, Columns.ETEDDCONTENT );
			objectMapper.MapColumn( ref _producttype, Columns.PRODUCTTYPE );
			objectMapper.MapColumn( ref _versionnum, Columns.VERSIONNUM );
			objectMapper.MapColumn( ref _flags, Columns.FLAGS );
        });
	}

	/// <summary>
	/// Sets this object's maxnum key if needed.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
		// Zero means no key has been assigned yet; a nonzero key is kept, so calling this twice,
		// or on a record already read from the database, never replaces the key.
		if( etrepositorynum == 0  )
		{
			// The key comes from the legacy sequence named EtRepositoryNum for this data source,
			// not from a database identity column, which is why IsIdentity is false on the primary
			// key.
			etrepositorynum = KeyGenerator.GenerateLegacyKey( dataSourceName, FenteLor.LegacyKeys.EtRepositoryNum );
		}
	}
	/// <summary>
	/// True if this object needs custom key generation instead of static maxnum.
	/// </summary>
	public override bool UseNonStandardKeyGeneration
	{
		get { return false; }
	}

	internal static Meldanix.Data.TableDefinition initTableDef()
	{
		// Column order matters: the index below picks its column by position (cols[0]), so
		// inserting a column ahead of the key would move the unique index onto the wrong column.
		ColumnDefinition[] cols = new ColumnDefinition[]{
			new ColumnDefinition ( 
				"etrepositorynum" , 
				Meldanix.Data.DataType.Integer )
			{
				// MaxNumKey is nonzero only on the primary key column, tying that column to its
				// legacy sequence; the other columns use 0.
				Property = "_etrepositorynum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 559
			},
			new ColumnDefinition ( 
				"seqnum" , 
				Meldanix.Data.DataType.Integer )
			{
				Property = "_seqnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition ( 
				"etsourcetype" , 
				Meldanix.Data.DataType.Integer )
			{
				Property = "_etsourcetype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition ( 
				"clrassemblyname" , 
				Meldanix.Data.DataType.StringFixedLength , 
				255 )
			{
				Property = "_clrassemblyname",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition ( 
				"etresourcename" , 
				Meldanix.Data.DataType.StringFixedLength , 
				255 )
			{
				Property = "_etresourcename",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition ( 
				"eteddcontent" , 
				Meldanix.Data.DataType.String , 
				64000 )
			{
				Property = "_eteddcontent",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition ( 
				"producttype" , 
				Meldanix.Data.DataType.Integer )
			{
				Property = "_producttype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition ( 
				"versionnum" , 
				Meldanix.Data.DataType.Integer )
			{
				Property = "_versionnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition ( 
				"flags" , 
				Meldanix.Data.DataType.Integer )
			{
				Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
		};
		// A unique index on the key column alone, kept in the same storage area as the table.
		IndexDefinition[] indices = new IndexDefinition[]{
			new IndexDefinition ( "entityrepository1" , new ColumnDefinition[]{ cols[0] } , Meldanix.Data.DbSpace.SearchData ) { IsUnique = true }
		};
		return new Meldanix.Data.TableDefinition( "entityrepository" , cols , indices , Meldanix.Data.DbSpace.SearchData , typeof(entityrepository), "dranerel"  );
	}

	/// <summary>
	/// This static initializer must come before the Columns class reads _tableDef; Columns is a
	/// separate nested class and is initialized on its own first use, by which point _tableDef is
	/// already set.
	/// </summary>
	[NonSerialized] private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
	#endregion

	#region columns

	/// <summary>
	/// Class for static references to the columns on the entityrepository table.
	/// </summary>
	public static class Columns
	{
		public static readonly Meldanix.Data.IntegerColumn ETREPOSITORYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "etrepositorynum" ,  _tableDef );
		public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "seqnum" ,  _tableDef );
		public static readonly Meldanix.Data.IntegerColumn ETSOURCETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "etsourcetype" ,  _tableDef );
		public static readonly Meldanix.Data.CharColumn CLRASSEMBLYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "clrassemblyname" ,  _tableDef );
		public static readonly Meldanix.Data.CharColumn ETRESOURCENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "etresourcename" ,  _tableDef );
		/// <summary>
		/// The long content column uses VarcharColumn while the 255-wide name columns use
		/// CharColumn, so the two kinds are filtered through different column types.
		/// </summary>
		public static readonly Meldanix.Data.VarcharColumn ETEDDCONTENT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>( "eteddcontent" ,  _tableDef );
		public static readonly Meldanix.Data.IntegerColumn PRODUCTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "producttype" ,  _tableDef );
		public static readonly Meldanix.Data.IntegerColumn VERSIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "versionnum" ,  _tableDef );
		public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "flags" ,  _tableDef );
		/// <summary>
		/// All lists the columns in the same order as initTableDef, so callers that select every
		/// column get them in table order.
		/// </summary>
		public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create( new System.Collections.Generic.List<Meldanix.Data.DatabaseColumn>{ ETREPOSITORYNUM, SEQNUM, ETSOURCETYPE, CLRASSEMBLYNAME, ETRESOURCENAME, ETEDDCONTENT, PRODUCTTYPE, VERSIONNUM, FLAGS } );
	}

	/// <summary>
	/// Class for static references to the columns on the entityrepository table.
	/// </summary>
	public static class ColumnNames
	{
		public const string ETREPOSITORYNUM = "etrepositorynum";
		public const string SEQNUM = "seqnum";
		public const string ETSOURCETYPE = "etsourcetype";
		public const string CLRASSEMBLYNAME = "clrassemblyname";
		public const string ETRESOURCENAME = "etresourcename";
		public const string ETEDDCONTENT = "eteddcontent";
		public const string PRODUCTTYPE = "producttype";
		public const string VERSIONNUM = "versionnum";
		public const string FLAGS = "flags";
	}

	#endregion
	#endregion // schema

	#region custom
	public entityrepository()
	{
	}

	#endregion // custom

} // entityrepository
} // FenteLor
