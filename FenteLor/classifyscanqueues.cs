/*
 * Maps rows of the classifyscanqueues table, with two long columns queuenum and clsystemnum, onto
 * a DataObject. It uses the same pattern as the other table classes here: a static definition
 * built once, typed Columns handles read from it, and a map action that binds each field to its
 * handle. Neither column is flagged primary and no index is declared. SetMaxnumKey is empty, so
 * both fields keep whatever the caller assigns.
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
/// Class mapping that corresponds to the classifyscanqueues table
/// </summary>
[Serializable]
public sealed class classifyscanqueues : DataObject
	{
	#region Member Variables
	
	private		long	_queuenum;
	private		long	_clsystemnum;
	
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();
	internal static TableDefinition initTableDef()
		{
        ColumnDefinition[] columns = new ColumnDefinition[]
		    {
 		  	      new ColumnDefinition("queuenum",DataType.INTEGER)
		  	    {
		  	        // Neither column is primary and both have MaxNumKey 0. Each other table class
		  	        // in this document has exactly one primary column with a nonzero MaxNumKey.
		  	        Property = "_queuenum",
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
		
		// No indexes are declared in this definition for either column.
		IndexDefinition[] indices = new IndexDefinition[]
		    {
		       };
		
		    // Passes DbSpace.NONE where the tables with indexes pass DbSpace.TABLE.
		    return new TableDefinition( "classifyscanqueues", columns, indices, DbSpace.NONE, typeof(classifyscanqueues), "dranerel");
		}
	public static class Columns
	    {
		    public static readonly IntegerColumn QUEUENUM = DatabaseColumn.Create<IntegerColumn>("queuenum", _tableDef);
		    public static readonly IntegerColumn CLSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("clsystemnum", _tableDef);
		    public static readonly AllColumns All = DatabaseColumn.Create(QUEUENUM, CLSYSTEMNUM);
		}
	
	public static class ColumnNames
		{
		    public const string QUEUENUM = "queuenum";
		    public const string CLSYSTEMNUM = "clsystemnum";
		}
	
	#endregion

	#region Properties
		
	public long queuenum
		{
		      set {setFieldIfDifferent(ref _queuenum, value, "queuenum"); }
			  get{return _queuenum;}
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
		    // The first read caches the class name "classifyscanqueues", which matches the table
		    // name only because the class is named after it.
		    get { return _tableName ?? (_tableName = typeof(classifyscanqueues).Name); }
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
	public classifyscanqueues()
		{}
	
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	    {
	        builder.SetMapAction( objectMapper =>
	            {
	             // There are two fields and two MapColumn lines, in definition order.
	             objectMapper.MapColumn(ref _queuenum, Columns.QUEUENUM);
	objectMapper.MapColumn(ref _clsystemnum, Columns.CLSYSTEMNUM);
	
	            } );
	}
	
	/// <summary>
	/// With no primary column there is no key to generate here. Both fields stay at the caller's
	/// values, or zero if never set.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
		{
		}
	public override bool UseNonStandardKeyGeneration
		{
		    get { return false; }
		}

	#endregion
      }
}
