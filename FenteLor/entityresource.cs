namespace FenteLor
{
using Meldanix.Data;
using System;


/// <summary>
/// Class that defines the columns and behavior for dranerel.entityresource
/// </summary>
[System.Serializable]
public sealed class entityresource : Meldanix.Data.DataObject
{
	#region schema
	#region members

	/// <summary>
	/// Returns the database TableDefinition for the entityresource object.
	/// </summary>
	protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{ return _tableDef; }
	/// <summary>
	///The column name for the field. This is backed by the _etresourcenum variable.
	/// </summary>
	public long etresourcenum
	{
		get
		{
			return _etresourcenum;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _etresourcenum,  value, "etresourcenum");
		}
	}
	private long _etresourcenum;
	/// <summary>
	///The column name for the field. This is backed by the _etdisplayname variable.
	/// </summary>
	public string etdisplayname
	{
		get
		{
			return _etdisplayname;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _etdisplayname,  value, "etdisplayname");
		}
	}
	private string _etdisplayname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	///The column name for the field. This is backed by the _etdescription variable.
	/// </summary>
	public string etdescription
	{
		get
		{
			return _etdescription;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _etdescription,  value, "etdescription");
		}
	}
	private string _etdescription = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	///The column name for the field. This is backed by the _etownertype variable.
	/// </summary>
	public long etownertype
	{
		get
		{
			return _etownertype;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _etownertype,  value, "etownertype");
		}
	}
	private long _etownertype;
	/// <summary>
	///The column name for the field. This is backed by the _contenttype variable.
	/// </summary>
	public string contenttype
	{
		get
		{
			return _contenttype;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _contenttype,  value, "contenttype");
		}
	}
	private string _contenttype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	///The column name for the field. This is backed by the _entitytext variable.
	/// </summary>
	public string entitytext
	{
		get
		{
			return _entitytext;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _entitytext,  value, "entitytext");
		}
	}
	private string _entitytext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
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
	/// <summary>
	///The column name for the field. This is backed by the _etownerid variable.
	/// </summary>
	public long etownerid
	{
		get
		{
			return _etownerid;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _etownerid,  value, "etownerid");
		}
	}
	private long _etownerid;
	/// <summary>
	///The column name for the field. This is backed by the _etminschemaver variable.
	/// </summary>
	public long etminschemaver
	{
		get
		{
			return _etminschemaver;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _etminschemaver,  value, "etminschemaver");
		}
	}
	private long _etminschemaver;
	/// <summary>
	///The column name for the field. This is backed by the _etmaxschemaver variable.
	/// </summary>
	public long etmaxschemaver
	{
		get
		{
			return _etmaxschemaver;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _etmaxschemaver,  value, "etmaxschemaver");
		}
	}
	private long _etmaxschemaver;
	/// <summary>
	///The column name for the field. This is backed by the _etpatchverdelta variable.
	/// </summary>
	public long etpatchverdelta
	{
		get
		{
			return _etpatchverdelta;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _etpatchverdelta,  value, "etpatchverdelta");
		}
	}
	private long _etpatchverdelta;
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
				_tableName = typeof(entityresource).Name;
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
			objectMapper.MapColumn( ref _etresourcenum, Columns.ETRESOURCENUM );
			objectMapper.MapColumn( ref _etdisplayname, Columns.ETDISPLAYNAME );
			objectMapper.MapColumn( ref _etdescription, Columns.ETDESCRIPTION );
			objectMapper.MapColumn( ref _etownertype, Columns.ETOWNERTYPE );
			objectMapper.MapColumn( ref _contenttype, Columns.CONTENTTYPE );
			objectMapper.MapColumn( ref _entitytext, Columns.ENTITYTEXT );
			objectMapper.MapColumn( ref _flags, Columns.FLAGS );
			// The ref bindings must cover every field declared above, or that field is never
			// filled from the database or written back to it.
			objectMapper.MapColumn( ref _etownerid, Columns.ETOWNERID );
			objectMapper.MapColumn( ref _etminschemaver, Columns.ETMINSCHEMAVER );
			objectMapper.MapColumn( ref _etmaxschemaver, Columns.ETMAXSCHEMAVER );
			objectMapper.MapColumn( ref _etpatchverdelta, Columns.ETPATCHVERDELTA );
        });
	}

	/// <summary>
	/// Sets this object's maxnum key if needed.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
		if( etresourcenum == 0  )
		{
			// A record that still has key 0 when it is saved takes the next value from the
			// EtResourceNum legacy sequence for the given data source; a key that is already
			// nonzero is left as it is.
			etresourcenum = KeyGenerator.GenerateLegacyKey( dataSourceName, FenteLor.LegacyKeys.EtResourceNum );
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
		ColumnDefinition[] cols = new ColumnDefinition[]{
			new ColumnDefinition ( 
				"etresourcenum" , 
				Meldanix.Data.DataType.Integer )
			{
				// This is the only column with a nonzero MaxNumKey; it marks the key column as
				// filled from a legacy sequence instead of by the database.
				Property = "_etresourcenum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 584
			},
			new ColumnDefinition ( 
				"etdisplayname" , 
				Meldanix.Data.DataType.StringFixedLength , 
				100 )
			{
				Property = "_etdisplayname",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition ( 
				"etdescription" , 
				Meldanix.Data.DataType.StringFixedLength , 
				255 )
			{
				Property = "_etdescription",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition ( 
				"etownertype" , 
				Meldanix.Data.DataType.Integer )
			{
				Property = "_etownertype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition ( 
				"contenttype" , 
				Meldanix.Data.DataType.StringFixedLength , 
				80 )
			{
				Property = "_contenttype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition ( 
				"entitytext" , 
				Meldanix.Data.DataType.String , 
				64000 )
			{
				Property = "_entitytext",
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
			},
			new ColumnDefinition ( 
				"etownerid" , 
				Meldanix.Data.DataType.Integer )
			{
				Property = "_etownerid",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition ( 
				"etminschemaver" , 
				Meldanix.Data.DataType.Integer )
			{
				Property = "_etminschemaver",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition ( 
				"etmaxschemaver" , 
				Meldanix.Data.DataType.Integer )
			{
				Property = "_etmaxschemaver",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			},
			new ColumnDefinition ( 
				"etpatchverdelta" , 
				Meldanix.Data.DataType.Integer )
			{
				Property = "_etpatchverdelta",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
		};
		// Indexes refer to columns by position: cols[0] is etresourcenum and cols[3] is
		// etownertype, so reordering the column array changes which columns are indexed.
		IndexDefinition[] indices = new IndexDefinition[]{
			new IndexDefinition ( "entityresource1" , new ColumnDefinition[]{ cols[0] } , Meldanix.Data.DbSpace.SearchData ) { IsUnique = true },
			new IndexDefinition ( "entityresource2" , new ColumnDefinition[]{ cols[3] } , Meldanix.Data.DbSpace.SearchData )
		};
		return new Meldanix.Data.TableDefinition( "entityresource" , cols , indices , Meldanix.Data.DbSpace.SearchData , typeof(entityresource), "dranerel"  );
	}

	/// <summary>
	/// Table definitions are static and built once per type; they are marked NonSerialized so they
	/// are not carried along when a record is serialized.
	/// </summary>
	[NonSerialized] private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
	#endregion

	#region columns

	/// <summary>
	/// Class for static references to the columns on the entityresource table.
	/// </summary>
	public static class Columns
	{
		public static readonly Meldanix.Data.IntegerColumn ETRESOURCENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "etresourcenum" ,  _tableDef );
		public static readonly Meldanix.Data.CharColumn ETDISPLAYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "etdisplayname" ,  _tableDef );
		public static readonly Meldanix.Data.CharColumn ETDESCRIPTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "etdescription" ,  _tableDef );
		public static readonly Meldanix.Data.IntegerColumn ETOWNERTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "etownertype" ,  _tableDef );
		public static readonly Meldanix.Data.CharColumn CONTENTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>( "contenttype" ,  _tableDef );
		public static readonly Meldanix.Data.VarcharColumn ENTITYTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>( "entitytext" ,  _tableDef );
		public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "flags" ,  _tableDef );
		public static readonly Meldanix.Data.IntegerColumn ETOWNERID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "etownerid" ,  _tableDef );
		public static readonly Meldanix.Data.IntegerColumn ETMINSCHEMAVER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "etminschemaver" ,  _tableDef );
		public static readonly Meldanix.Data.IntegerColumn ETMAXSCHEMAVER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "etmaxschemaver" ,  _tableDef );
		public static readonly Meldanix.Data.IntegerColumn ETPATCHVERDELTA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "etpatchverdelta" ,  _tableDef );
		/// <summary>
		/// This list must contain every column once, in table order, and must be updated whenever a
		/// column is added to initTableDef.
		/// </summary>
		public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create( new System.Collections.Generic.List<Meldanix.Data.DatabaseColumn>{ ETRESOURCENUM, ETDISPLAYNAME, ETDESCRIPTION, ETOWNERTYPE, CONTENTTYPE, ENTITYTEXT, FLAGS, ETOWNERID, ETMINSCHEMAVER, ETMAXSCHEMAVER, ETPATCHVERDELTA } );
	}

	/// <summary>
	/// Class for static references to the columns on the entityresource table.
	/// </summary>
	public static class ColumnNames
	{
		public const string ETRESOURCENUM = "etresourcenum";
		public const string ETDISPLAYNAME = "etdisplayname";
		public const string ETDESCRIPTION = "etdescription";
		public const string ETOWNERTYPE = "etownertype";
		public const string CONTENTTYPE = "contenttype";
		public const string ENTITYTEXT = "entitytext";
		public const string FLAGS = "flags";
		public const string ETOWNERID = "etownerid";
		public const string ETMINSCHEMAVER = "etminschemaver";
		public const string ETMAXSCHEMAVER = "etmaxschemaver";
		public const string ETPATCHVERDELTA = "etpatchverdelta";
	}

	#endregion
	#endregion // schema

	#region custom
	public entityresource()
	{
	}

	#endregion // custom

} // entityresource
} // FenteLor
