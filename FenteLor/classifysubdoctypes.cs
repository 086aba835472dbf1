/*
 * Maps rows of the classifysubdoctypes table onto a DataObject with three long columns (the key
 * clssubdoctypenum, then clsdoctypenum and clsystemnum), a 60-character name and a long text
 * equation. initTableDef builds the definition once per type, and Columns derives typed handles
 * from it. InitializeColumns binds each field by reference to its handle. Three indexes cover the
 * key and the other two long columns by array position. SetMaxnumKey fills the key from
 * KeyGenerator only while it is zero.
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
/// Class mapping that corresponds to the classifysubdoctypes table
/// </summary>
[Serializable]
public sealed class classifysubdoctypes : DataObject
	{
	#region Member Variables
	
	/// <summary>
	/// Zero marks an unassigned key, which SetMaxnumKey tests.
	/// </summary>
	private		long	_clssubdoctypenum;
	private		long	_clsdoctypenum;
	private		long	_clsystemnum;
	
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();
	internal static TableDefinition initTableDef()
		{
        // The columns sit at positions 0 to 4, and the index list refers to positions 0, 1 and 4.
        // Inserting or reordering entries moves those indexes onto other columns.
        ColumnDefinition[] columns = new ColumnDefinition[]
		    {
 		  	      new ColumnDefinition("clssubdoctypenum",DataType.INTEGER)
		  	    {
		  	        // This is the only primary column, and the only one with a nonzero MaxNumKey.
		  	        Property = "_clssubdoctypenum",
									IsPrimary = true,
									IsIdentity = false,
									MaxNumKey = 1187
		    },
		    new ColumnDefinition("clsdoctypenum",DataType.INTEGER)
		  	    {
		  	        Property = "_clsdoctypenum",
									IsPrimary = false,
									IsIdentity = false,
									MaxNumKey = 0
		    },
		    new ColumnDefinition("clssubdoctypename",DataType.CHAR,60)
		  	    {
		  	        Property = "_clssubdoctypename",
									IsPrimary = false,
									IsIdentity = false,
									MaxNumKey = 0
		    },
		    new ColumnDefinition("clssubdoctypeequation",DataType.LONGVARCHAR,64000)
		  	    {
		  	        Property = "_clssubdoctypeequation",
									IsPrimary = false,
									IsIdentity = false,
									MaxNumKey = 0
		    },
		    new ColumnDefinition("clsystemnum",DataType.INTEGER)
		  	    {
		  	        Property = "_clsystemnum",
									IsPrimary = false,
									IsIdentity = false,
									MaxNumKey = 0
		    },
		    };
		
		// Only classifysubdoctypes1, on the key, sets IsUnique. The indexes on clsdoctypenum and
		// clsystemnum allow many rows to share a value.
		IndexDefinition[] indices = new IndexDefinition[]
		    {
		        new IndexDefinition("classifysubdoctypes1", new ColumnDefinition[] {columns[0]}, DbSpace.TABLE) { IsUnique = true },
		        new IndexDefinition("classifysubdoctypes2", new ColumnDefinition[] {columns[1]}, DbSpace.TABLE),
		        new IndexDefinition("classifysubdoctypes3", new ColumnDefinition[] {columns[4]}, DbSpace.TABLE),
		       };
		
		    return new TableDefinition( "classifysubdoctypes", columns, indices, DbSpace.TABLE, typeof(classifysubdoctypes), "dranerel");
		}
	public static class Columns
	    {
		    public static readonly IntegerColumn CLSSUBDOCTYPENUM = DatabaseColumn.Create<IntegerColumn>("clssubdoctypenum", _tableDef);
		    public static readonly IntegerColumn CLSDOCTYPENUM = DatabaseColumn.Create<IntegerColumn>("clsdoctypenum", _tableDef);
		    public static readonly CharColumn CLSSUBDOCTYPENAME = DatabaseColumn.Create<CharColumn>("clssubdoctypename", _tableDef);
		    /// <summary>
		    /// The LONGVARCHAR column, declared with length 64000, is reached through a
		    /// VarcharColumn handle. The string field behind it has no length check in this class.
		    /// </summary>
		    public static readonly VarcharColumn CLSSUBDOCTYPEEQUATION = DatabaseColumn.Create<VarcharColumn>("clssubdoctypeequation", _tableDef);
		    public static readonly IntegerColumn CLSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("clsystemnum", _tableDef);
		    /// <summary>
		    /// All lists the five handles in the same order as the column array.
		    /// </summary>
		    public static readonly AllColumns All = DatabaseColumn.Create(CLSSUBDOCTYPENUM, CLSDOCTYPENUM, CLSSUBDOCTYPENAME, CLSSUBDOCTYPEEQUATION, CLSYSTEMNUM);
		}
	
	/// <summary>
	/// These are constant copies of the definition's column names. A rename must be made here, in
	/// Columns and in the setter strings.
	/// </summary>
	public static class ColumnNames
		{
		    public const string CLSSUBDOCTYPENUM = "clssubdoctypenum";
		    public const string CLSDOCTYPENUM = "clsdoctypenum";
		    public const string CLSSUBDOCTYPENAME = "clssubdoctypename";
		    public const string CLSSUBDOCTYPEEQUATION = "clssubdoctypeequation";
		    public const string CLSYSTEMNUM = "clsystemnum";
		}
	
	/// <summary>
	/// Both strings start at the SchemaCommon.Default string rather than null.
	/// </summary>
	private string _clssubdoctypename = SchemaCommon.Default.ONBASE_DEFAULT_STRING;
	private string _clssubdoctypeequation = SchemaCommon.Default.ONBASE_DEFAULT_STRING;

	#endregion

	#region Properties
		
	public long clssubdoctypenum
		{
		      set {setFieldIfDifferent(ref _clssubdoctypenum, value, "clssubdoctypenum"); }
			  get{return _clssubdoctypenum;}
		}
	public long clsdoctypenum
		{
		      set {setFieldIfDifferent(ref _clsdoctypenum, value, "clsdoctypenum"); }
			  get{return _clsdoctypenum;}
		}
	public string clssubdoctypename
		{
		      // The name is passed on as given. Neither trimming nor the 60-character limit is
		      // applied here.
		      set {setFieldIfDifferent(ref _clssubdoctypename, value, "clssubdoctypename"); }
			  get{return _clssubdoctypename;}
		}
	public string clssubdoctypeequation
		{
		      set {setFieldIfDifferent(ref _clssubdoctypeequation, value, "clssubdoctypeequation"); }
			  get{return _clssubdoctypeequation;}
		}
	public long clsystemnum
		{
		      set {setFieldIfDifferent(ref _clsystemnum, value, "clsystemnum"); }
			  get{return _clsystemnum;}
		}
	/// <summary>
	/// Returns the name of the table this object represents
	/// </summary>
	public static string TableName
		{
		    // The first read caches the class name "classifysubdoctypes", which matches the table
		    // name only because the class is named after it.
		    get { return _tableName ?? (_tableName = typeof(classifysubdoctypes).Name); }
		}
	private static string _tableName;

	#endregion
	
	  protected internal override TableDefinition GetTableDefinition()
	      {
	          return _tableDef;
	      }

    #region Constructors & Initialization
	/// <summary>
	/// Default constructor.   To fill in the object, call the Fetch or FetchByArray method
	/// </summary>
	public classifysubdoctypes()
		{}
	
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	    {
	        // There is one MapColumn line per field, both strings included. A field missing here
	        // would stay at its initial value.
	        builder.SetMapAction( objectMapper =>
	            {
	             objectMapper.MapColumn(ref _clssubdoctypenum, Columns.CLSSUBDOCTYPENUM);
	objectMapper.MapColumn(ref _clsdoctypenum, Columns.CLSDOCTYPENUM);
	objectMapper.MapColumn(ref _clssubdoctypename, Columns.CLSSUBDOCTYPENAME);
	objectMapper.MapColumn(ref _clssubdoctypeequation, Columns.CLSSUBDOCTYPEEQUATION);
	objectMapper.MapColumn(ref _clsystemnum, Columns.CLSYSTEMNUM);
	
	            } );
	}
	
	public override void SetMaxnumKey(string dataSourceName)
		{
			// A new row with key 0 gets a key drawn for dataSourceName using
			// LegacyKeys.ClassifySubDocTypeNum. A row already holding, say, 812 is left alone, so
			// a second call does not replace the key.
			if (clssubdoctypenum == 0)
				{
		//determine by legacy background process.
				
				  clssubdoctypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ClassifySubDocTypeNum);
				}
		}
	public override bool UseNonStandardKeyGeneration
		{
		    get { return false; }
		}

	#endregion
      }
}
