/*
 * Maps rows of the classifystopwords table onto a DataObject with a two-character languagecode, a
 * 32-character clstopword and a long stopwordnum key. The static definition lists the key last,
 * and the two indexes pick their columns from that list by position. Both string fields start at
 * the shared default string from SchemaCommon.Default. SetMaxnumKey generates stopwordnum through
 * KeyGenerator only while it is still zero.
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
/// Class mapping that corresponds to the classifystopwords table
/// </summary>
[Serializable]
public sealed class classifystopwords : DataObject
	{
	#region Member Variables
	
	/// <summary>
	/// Primary key, stored as long. Zero means unassigned for SetMaxnumKey.
	/// </summary>
	private		long	_stopwordnum;
	
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();
	internal static TableDefinition initTableDef()
		{
        ColumnDefinition[] columns = new ColumnDefinition[]
		    {
 		  	      new ColumnDefinition("languagecode",DataType.CHAR,2)
		  	    {
		  	        Property = "_languagecode",
									IsPrimary = false,
									IsIdentity = false,
									MaxNumKey = 0
		    },
 		  		      new ColumnDefinition("clstopword",DataType.CHAR,32)
		  	    {
		  	        Property = "_clstopword",
									IsPrimary = false,
									IsIdentity = false,
									MaxNumKey = 0
		    },
		    new ColumnDefinition("stopwordnum",DataType.INTEGER)
		  	    {
		  	        Property = "_stopwordnum",
									IsPrimary = true,
									IsIdentity = false,
									MaxNumKey = 1135
		    },
		    };
		
		// classifystopwords1 indexes languagecode at columns[0], and classifystopwords2 indexes
		// stopwordnum at columns[2] because the key comes third. Neither index sets IsUnique,
		// unlike the key indexes of classifyreports and classifysubdoctypes.
		IndexDefinition[] indices = new IndexDefinition[]
		    {
		        new IndexDefinition("classifystopwords1", new ColumnDefinition[] {columns[0]}, DbSpace.TABLE),
		        new IndexDefinition("classifystopwords2", new ColumnDefinition[] {columns[2]}, DbSpace.TABLE),
		       };
		
		    return new TableDefinition( "classifystopwords", columns, indices, DbSpace.TABLE, typeof(classifystopwords), "dranerel");
		}
	public static class Columns
	    {
		    public static readonly CharColumn LANGUAGECODE = DatabaseColumn.Create<CharColumn>("languagecode", _tableDef);
		    public static readonly CharColumn CLSTOPWORD = DatabaseColumn.Create<CharColumn>("clstopword", _tableDef);
		    public static readonly IntegerColumn STOPWORDNUM = DatabaseColumn.Create<IntegerColumn>("stopwordnum", _tableDef);
		    public static readonly AllColumns All = DatabaseColumn.Create(LANGUAGECODE, CLSTOPWORD, STOPWORDNUM);
		}
	
	public static class ColumnNames
		{
		    public const string LANGUAGECODE = "languagecode";
		    public const string CLSTOPWORD = "clstopword";
		    public const string STOPWORDNUM = "stopwordnum";
		}
	
	/// <summary>
	/// These start at the SchemaCommon.Default string rather than null, so a fresh object already
	/// holds a value in both string fields.
	/// </summary>
	private string _languagecode = SchemaCommon.Default.ONBASE_DEFAULT_STRING;
	private string _clstopword = SchemaCommon.Default.ONBASE_DEFAULT_STRING;

	#endregion

	#region Properties
		
	public string languagecode
		{
		      set {setFieldIfDifferent(ref _languagecode, value, "languagecode"); }
			  get{return _languagecode;}
		}
	public string clstopword
		{
		      set {setFieldIfDifferent(ref _clstopword, value, "clstopword"); }
			  get{return _clstopword;}
		}
	public long stopwordnum
		{
		      set {setFieldIfDifferent(ref _stopwordnum, value, "stopwordnum"); }
			  get{return _stopwordnum;}
		}
	/// <summary>
	/// Returns the name of the table this object represents
	/// </summary>
	public static string TableName
		{
		    get { return _tableName ?? (_tableName = typeof(classifystopwords).Name); }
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
	public classifystopwords()
		{}
	
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	    {
	        builder.SetMapAction( objectMapper =>
	            {
	             // Mapping follows definition order with the key last, so this list and the column
	             // array stay easy to compare.
	             objectMapper.MapColumn(ref _languagecode, Columns.LANGUAGECODE);
	objectMapper.MapColumn(ref _clstopword, Columns.CLSTOPWORD);
	objectMapper.MapColumn(ref _stopwordnum, Columns.STOPWORDNUM);
	
	            } );
	}
	
	public override void SetMaxnumKey(string dataSourceName)
		{
			// A new stopword with stopwordnum 0 gets a key drawn for dataSourceName using
			// LegacyKeys.StopWordNum. A row that already has a number keeps it.
			if (stopwordnum == 0)
				{
		//determine by legacy background process.
				
				  stopwordnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.StopWordNum);
				}
		}
	public override bool UseNonStandardKeyGeneration
		{
		    get { return false; }
		}

	#endregion
      }
}
