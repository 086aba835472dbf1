namespace FenteLor
{
using Meldanix.Data;
using System;


/// <summary>
/// Class that defines the columns and behavior for dranerel.entitytexthistory
/// </summary>
[System.Serializable]
public sealed class entitytexthistory : Meldanix.Data.DataObject
{
	#region schema
	#region members

	/// <summary>
	/// Returns the database TableDefinition for the entitytexthistory object.
	/// </summary>
	protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{ return _tableDef; }
	/// <summary>
	///The column name for the field. This is backed by the _ettextnum variable.
	/// </summary>
	public long ettextnum
	{
		get
		{
			return _ettextnum;
		}
		set 
		{ 
			base.setFieldIfDifferent(ref _ettextnum,  value, "ettextnum");
		}
	}
	private long _ettextnum;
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
				_tableName = typeof(entitytexthistory).Name;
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
			objectMapper.MapColumn( ref _ettextnum, Columns.ETTEXTNUM );
			objectMapper.MapColumn( ref _entitytext, Columns.ENTITYTEXT );
        });
	}

	/// <summary>
	/// Sets this object's maxnum key if needed.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
		if( ettextnum == 0  )
		{
			// Archived text rows take their key from the EtTextNum legacy sequence; a row whose
			// ettextnum is already nonzero keeps it.
			ettextnum = KeyGenerator.GenerateLegacyKey( dataSourceName, FenteLor.LegacyKeys.EtTextNum );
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
				"ettextnum" , 
				Meldanix.Data.DataType.Integer )
			{
				Property = "_ettextnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 558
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
			}
		};
		// Both the table and its unique key index are placed in the ApplicationHistory storage
		// area, apart from the SearchData area used by the live entity tables.
		IndexDefinition[] indices = new IndexDefinition[]{
			new IndexDefinition ( "entitytexthistory1" , new ColumnDefinition[]{ cols[0] } , Meldanix.Data.DbSpace.ApplicationHistory ) { IsUnique = true }
		};
		// The schema name "dranerel" and the table name are fixed literals here, while TableName is
		// derived from the class name; the two agree only while the class keeps the name
		// entitytexthistory.
		return new Meldanix.Data.TableDefinition( "entitytexthistory" , cols , indices , Meldanix.Data.DbSpace.ApplicationHistory , typeof(entitytexthistory), "dranerel"  );
	}

	[NonSerialized] private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
	#endregion

	#region columns

	/// <summary>
	/// Class for static references to the columns on the entitytexthistory table.
	/// </summary>
	public static class Columns
	{
		public static readonly Meldanix.Data.IntegerColumn ETTEXTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( "ettextnum" ,  _tableDef );
		/// <summary>
		/// The archived text is a LongVarchar of up to 64000 characters, the same size as
		/// entitytext on entityresource, so text copied from a resource into history fits.
		/// </summary>
		public static readonly Meldanix.Data.VarcharColumn ENTITYTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>( "entitytext" ,  _tableDef );
		public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create( new System.Collections.Generic.List<Meldanix.Data.DatabaseColumn>{ ETTEXTNUM, ENTITYTEXT } );
	}

	/// <summary>
	/// Class for static references to the columns on the entitytexthistory table.
	/// </summary>
	public static class ColumnNames
	{
		public const string ETTEXTNUM = "ettextnum";
		public const string ENTITYTEXT = "entitytext";
	}

	#endregion
	#endregion // schema

	#region custom
	public entitytexthistory()
	{
	}

	#endregion // custom

} // entitytexthistory
} // FenteLor
