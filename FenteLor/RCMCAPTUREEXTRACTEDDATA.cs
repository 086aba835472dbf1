using System;
using System.Collections.Generic;
using System.Data.Common;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
/// <summary>
/// An auto-generated object class that represents records in the table 'rcmcaptureextracteddata'.
/// </summary>
[Serializable]
public sealed class rcmcaptureextracteddata : DataObject
{
	#region Table Definition

	/// <summary>
	/// Returns the static object 'table definition instance' of the class 'rcmcaptureextracteddata'.
	/// </summary>
	/// <returns>
	/// The object of type 'TableDefinition' that represents the table 'rcmcaptureextracteddata'.
	/// </returns>
	/// <remarks>
	/// A TableDefinition object contains metadata about a given table.
	/// It defines the columns and indexes and also describes the partition space for the table.
	/// </remarks>
	protected internal override TableDefinition GetTableDefinition()
	{
		// Returns the one shared definition built by the static initializer below.
		return _tableDef;
	}

	#endregion


	#region Columns Struct

	/// <summary>
	/// An auto-generated class that provides easy-access references to the columns of this object's table.
	/// </summary>
	/// <remarks>
	/// This class is populated with references one-to-one for each column present in this object's table.
	/// Alternatively, columns can be referenced in queries using strings but that approach is less safe and does not get IntelliSense.
	/// </remarks>
	public static class Columns 
	{
		/// <summary>
		/// Column 'itemnum'.
		/// </summary>
		public static readonly IntegerColumn ITEMNUM = 
			DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef); 
		/// <summary>
		/// Column 'batchnum'.
		/// </summary>
		public static readonly IntegerColumn BATCHNUM = 
			DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef); 
		/// <summary>
		/// Column 'obblobnum'.
		/// </summary>
		public static readonly IntegerColumn OBBLOBNUM = 
			DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef); 
		/// <summary>
		/// All columns in a list.
		/// </summary>	
		public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{ITEMNUM,BATCHNUM,OBBLOBNUM});

	 }
	
	/// <summary>
	///	Static class that defines the names of the columns in this object's table.
	/// </summary>
	public static class ColumnNames
	{ 	
		/// <summary>
		/// String that defines the name of Column 'itemnum'.
		/// </summary>		
		public const string ITEMNUM = "itemnum";
		/// <summary>
		/// String that defines the name of Column 'batchnum'.
		/// </summary>		
		public const string BATCHNUM = "batchnum";
		/// <summary>
		/// String that defines the name of Column 'obblobnum'.
		/// </summary>		
		public const string OBBLOBNUM = "obblobnum";
	}
	#endregion
	
	#region Table Definition Factory Method

	/// <summary>
	/// Not serialized; rebuilt by the type initializer in each process. The Columns fields depend
	/// on it being set before they are first read.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef(); 
	/// <summary>
	/// Builds the metadata for 'rcmcaptureextracteddata' in the 'dranerel' schema. No column is primary
	/// and every MaxNumKey is 0, so no column here takes part in generated keys.
	/// </summary>
	internal static TableDefinition initTableDef()
	 {
		// Create column definitions
		ColumnDefinition[] columns = new ColumnDefinition[]
		{
			#region itemnum
			new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Number)
			{
				// Property must equal the backing field's name. The indexes below take itemnum as
				// columns[0] and batchnum as columns[1] by position.
				Property = "_itemnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion

			#region batchnum
			,new ColumnDefinition(ColumnNames.BATCHNUM, DataType.Number)
			{
				Property = "_batchnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion

			#region obblobnum
			,new ColumnDefinition(ColumnNames.OBBLOBNUM, DataType.Number)
			{
				Property = "_obblobnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion
		};

		// Create index definitions
		IndexDefinition[] indexes = new IndexDefinition[]
		{
			  new IndexDefinition("rcmcaptureextracteddata1", new ColumnDefinition[]{columns[0]}, DbSpace.Current),
			  new IndexDefinition("rcmcaptureextracteddata2", new ColumnDefinition[]{columns[1]}, DbSpace.Current)
		};

		// Create and return the resulting table definition
		// Both indexes are non-unique: one on itemnum and one on batchnum. obblobnum has no index,
		// so lookups by blob number are not served by these definitions.
		return new TableDefinition("rcmcaptureextracteddata", columns, indexes, DbSpace.Current, typeof(rcmcaptureextracteddata), /*schema*/"dranerel");
	 }	
	#endregion


	#region Object Properties
	#region itemnum
	/// <summary>
	/// Gets or sets the 'itemnum' column value.
	/// </summary>
	/// <value>The 'itemnum' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public long itemnum 
	{
		get { return _itemnum; }
		set 
		{
			// A change is recorded only when the value differs. None of these three values is
			// generated, so every one must be set by the caller.
			this.setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM);
		}
	}
	#endregion

	#region batchnum
	/// <summary>
	/// Gets or sets the 'batchnum' column value.
	/// </summary>
	/// <value>The 'batchnum' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public long batchnum 
	{
		get { return _batchnum; }
		set 
		{
			this.setFieldIfDifferent(ref _batchnum, value, ColumnNames.BATCHNUM);
		}
	}
	#endregion

	#region obblobnum
	/// <summary>
	/// Gets or sets the 'obblobnum' column value.
	/// </summary>
	/// <value>The 'obblobnum' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public long obblobnum 
	{
		get { return _obblobnum; }
		set 
		{
			this.setFieldIfDifferent(ref _obblobnum, value, ColumnNames.OBBLOBNUM);
		}
	}
	#endregion

	#region TableName

	private static string _tableName;
	/// <summary>
	/// The name of this DataObject's corresponding database table.
	/// </summary>
	public static string TableName
	{
		get
		{
			// Filled lazily from the class name, which matches the table name. A race writes the
			// same string.
			if(null==_tableName) _tableName = typeof(rcmcaptureextracteddata).Name;
			return _tableName;
		}
	}
	#endregion

	#endregion


	#region Object Fields

	/// <summary>
	/// All three fields start at zero, and nothing in this class replaces a zero before insert.
	/// </summary>
	private long _itemnum; 
	private long _batchnum; 
	private long _obblobnum; 
	#endregion


	#region Initialization

	/// <summary>
	/// Initializes the columns for this table.
	/// </summary>
	/// <param name="builder">The column builder.</param>
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		// Maps the three backing fields by reference to their columns, matching Columns.All one to
		// one.
		builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
		{
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);  
			objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);  
			objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);  
		});
	}
	#endregion


	#region Database Table Properties

	#region SetMaxnumKey


	/// <summary>
	/// Prepares this instance to be inserted into datasource by setting its keys to maxnum at runtime.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
	   
    }
	/// <summary>
	/// If false, this DataObject uses <see cref="SetMaxnumKey"/> to assign key values.
	/// </summary>
	public override bool UseNonStandardKeyGeneration { get { return false; } }

	#endregion

	#endregion


	#region Ctor
	/// <summary>
	/// Create a new <see cref='rcmcaptureextracteddata'/> instance that is not associated with a database.
	/// </summary>
	public rcmcaptureextracteddata ()
	{
	}

	#endregion


}
}
