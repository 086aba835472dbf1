/*
 * Maps rows of the classifyreports table onto a DataObject with five long fields and one DateTime
 * field. When the type initializes, initTableDef builds one shared table definition. The nested
 * Columns class reads its typed column handles from that definition, and InitializeColumns binds
 * each private field by reference to one of those handles. Property setters pass the field, the
 * new value and the column name to the base setFieldIfDifferent. SetMaxnumKey fills
 * classifyreportnum from KeyGenerator only while it is still zero.
 */
using System;
using System.ComponentModel;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor;
using SchemaCommon = FenteLor.Common;

#region Using statements

using System;
using Meldanix.Data;

#endregion

namespace FenteLor
{
/// <summary>
/// Class mapping that corresponds to the classifyreports table
/// </summary>
[Serializable]
public sealed class classifyreports : DataObject
	{
	#region Member Variables
	
	/// <summary>
	/// Row key. Zero means no key has been assigned yet, which is the case SetMaxnumKey acts on.
	/// </summary>
	private		long	_classifyreportnum;
	private		long	_clsystemnum;
	private		long	_itemnum;
	private		long	_haserror;
	private		long	_isread;
	
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();
	internal static TableDefinition initTableDef()
		{
        // Order matters here, because the index list below picks columns by array position. Each
        // Property string spells the name of the private field that holds that column's value, so
        // renaming a field means changing its string here too.
        ColumnDefinition[] columns = new ColumnDefinition[]
		    {
 		  		      new ColumnDefinition("classifyreportnum",DataType.INTEGER)
		  	    {
		  	        // This is the only column flagged primary, and the only one with a nonzero
		  	        // MaxNumKey.
		  	        Property = "_classifyreportnum",
									IsPrimary = true,
									IsIdentity = false,
									MaxNumKey = 1228
		    },
		    new ColumnDefinition("clsystemnum",DataType.INTEGER)
		  	    {
		  	        Property = "_clsystemnum",
									IsPrimary = false,
									IsIdentity = false,
									MaxNumKey = 0
		    },
		    new ColumnDefinition("itemnum",DataType.INTEGER)
		  	    {
		  	        Property = "_itemnum",
									IsPrimary = false,
									IsIdentity = false,
									MaxNumKey = 0
		    },
		    new ColumnDefinition("haserror",DataType.INTEGER)
		  	    {
		  	        Property = "_haserror",
									IsPrimary = false,
									IsIdentity = false,
									MaxNumKey = 0
		    },
		    new ColumnDefinition("isread",DataType.INTEGER)
		  	    {
		  	        Property = "_isread",
									IsPrimary = false,
									IsIdentity = false,
									MaxNumKey = 0
		    },
		    new ColumnDefinition("dateread",DataType.DATETIME)
		  	    {
		  	        Property = "_dateread",
									IsPrimary = false,
									IsIdentity = false,
									MaxNumKey = 0
		    },
		    };
		
		// columns[0] is classifyreportnum, indexed as unique, and columns[1] is clsystemnum.
		// Inserting a column ahead of them would quietly move both indexes onto other columns.
		IndexDefinition[] indices = new IndexDefinition[]
		    {
		        new IndexDefinition("classifyreports1", new ColumnDefinition[] {columns[0]}, DbSpace.TABLE) { IsUnique = true },
		        new IndexDefinition("classifyreports2", new ColumnDefinition[] {columns[1]}, DbSpace.TABLE),
		       };
		
		    return new TableDefinition( "classifyreports", columns, indices, DbSpace.TABLE, typeof(classifyreports), "dranerel");
		}
	/// <summary>
	/// Each handle is looked up by name in _tableDef, so every name must match a ColumnDefinition
	/// name above. All lists the six handles in definition order.
	/// </summary>
	public static class Columns
	    {
		    public static readonly IntegerColumn CLASSIFYREPORTNUM = DatabaseColumn.Create<IntegerColumn>("classifyreportnum", _tableDef);
		    public static readonly IntegerColumn CLSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("clsystemnum", _tableDef);
		    public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
		    public static readonly IntegerColumn HASERROR = DatabaseColumn.Create<IntegerColumn>("haserror", _tableDef);
		    public static readonly IntegerColumn ISREAD = DatabaseColumn.Create<IntegerColumn>("isread", _tableDef);
		    public static readonly DateTimeColumn DATEREAD = DatabaseColumn.Create<DateTimeColumn>("dateread", _tableDef);
		    public static readonly AllColumns All = DatabaseColumn.Create(CLASSIFYREPORTNUM, CLSYSTEMNUM, ITEMNUM, HASERROR, ISREAD, DATEREAD);
		}
	
	/// <summary>
	/// These are the same six names as compile-time constants. They are not read from _tableDef, so
	/// a column rename has to be repeated here and in the setter strings.
	/// </summary>
	public static class ColumnNames
		{
		    public const string CLASSIFYREPORTNUM = "classifyreportnum";
		    public const string CLSYSTEMNUM = "clsystemnum";
		    public const string ITEMNUM = "itemnum";
		    public const string HASERROR = "haserror";
		    public const string ISREAD = "isread";
		    public const string DATEREAD = "dateread";
		}
	
	/// <summary>
	/// Unlike the long fields, which start at zero, dateread starts from the shared default in
	/// SchemaCommon.Default rather than the runtime default for DateTime.
	/// </summary>
	private DateTime _dateread = SchemaCommon.Default.ONBASE_DEFAULT_DATETIME;

	#endregion

	#region Properties
		
	public long classifyreportnum
		{
		      // Each setter passes the column name as a string, and that string must match the
		      // ColumnNames entry for the same column.
		      set {setFieldIfDifferent(ref _classifyreportnum, value, "classifyreportnum"); }
			  get{return _classifyreportnum;}
		}
	public long clsystemnum
		{
		      set {setFieldIfDifferent(ref _clsystemnum, value, "clsystemnum"); }
			  get{return _clsystemnum;}
		}
	public long itemnum
		{
		      set {setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
			  get{return _itemnum;}
		}
	public long haserror
		{
		      set {setFieldIfDifferent(ref _haserror, value, "haserror"); }
			  get{return _haserror;}
		}
	public long isread
		{
		      set {setFieldIfDifferent(ref _isread, value, "isread"); }
			  get{return _isread;}
		}
	public DateTime dateread
		{
		      set {setFieldIfDifferent(ref _dateread, value, "dateread"); }
			  get{return _dateread;}
		}
	/// <summary>
	/// Returns the name of the table this object represents
	/// </summary>
	public static string TableName
		{
		    // The first read caches typeof(classifyreports).Name, which is "classifyreports". This
		    // equals the table name in initTableDef only because the class is named after the
		    // table.
		    get { return _tableName ?? (_tableName = typeof(classifyreports).Name); }
		}
	private static string _tableName;

	#endregion
	
	  /// <summary>
	  /// Returns the single shared definition rather than building one per instance.
	  /// </summary>
	  protected internal override TableDefinition GetTableDefinition()
	      {
	          return _tableDef;
	      }

    #region Constructors & Initialization
	/// <summary>
	/// Default constructor.   To fill in the object, call the Fetch or FetchByArray method
	/// </summary>
	public classifyreports()
		{}
	
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	    {
	        // The lambda is only registered here, not run. Each MapColumn gets a ref to an
	        // instance field, so the mapper works on this object's own storage. A new column needs
	        // a field, a definition entry, a Columns handle and a line here.
	        builder.SetMapAction( objectMapper =>
	            {
	             objectMapper.MapColumn(ref _classifyreportnum, Columns.CLASSIFYREPORTNUM);
	objectMapper.MapColumn(ref _clsystemnum, Columns.CLSYSTEMNUM);
	objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
	objectMapper.MapColumn(ref _haserror, Columns.HASERROR);
	objectMapper.MapColumn(ref _isread, Columns.ISREAD);
	objectMapper.MapColumn(ref _dateread, Columns.DATEREAD);
	
	            } );
	}
	
	public override void SetMaxnumKey(string dataSourceName)
		{
			// A caller that already set a key, say 57, keeps it. A repeat call after a nonzero key
			// was stored does nothing.
			if (classifyreportnum == 0)
				{
		//determine by legacy background process.
				
				  classifyreportnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ClassifyReportsNum);
				}
		}
	public override bool UseNonStandardKeyGeneration
		{
		    get { return false; }
		}

	#endregion
      }
}
