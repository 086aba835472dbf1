using System;
using System.Collections.Generic;
using System.Data.Common;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
/// <summary>
/// An auto-generated object class that represents records in the table 'rcmcapturecodes'.
/// </summary>
[Serializable]
public sealed class rcmcapturecodes : DataObject
{
	#region Table Definition

	/// <summary>
	/// Returns the static object 'table definition instance' of the class 'rcmcapturecodes'.
	/// </summary>
	/// <returns>
	/// The object of type 'TableDefinition' that represents the table 'rcmcapturecodes'.
	/// </returns>
	/// <remarks>
	/// A TableDefinition object contains metadata about a given table.
	/// It defines the columns and indexes and also describes the partition space for the table.
	/// </remarks>
	protected internal override TableDefinition GetTableDefinition()
	{
		// Returns the one shared definition built once by the static initializer below, so every
		// instance of this class reports the same columns, indexes and space.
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
		/// Column 'codeitemnum'.
		/// </summary>
		public static readonly IntegerColumn CODEITEMNUM = 
			DatabaseColumn.Create<IntegerColumn>("codeitemnum", _tableDef); 
		/// <summary>
		/// Column 'claimitemnum'.
		/// </summary>
		public static readonly IntegerColumn CLAIMITEMNUM = 
			DatabaseColumn.Create<IntegerColumn>("claimitemnum", _tableDef); 
		/// <summary>
		/// Column 'clmdetailitemnum'.
		/// </summary>
		public static readonly IntegerColumn CLMDETAILITEMNUM = 
			DatabaseColumn.Create<IntegerColumn>("clmdetailitemnum", _tableDef); 
		/// <summary>
		/// Column 'codetype'.
		/// </summary>
		public static readonly IntegerColumn CODETYPE = 
			DatabaseColumn.Create<IntegerColumn>("codetype", _tableDef); 
		/// <summary>
		/// Column 'codeabbreviation'.
		/// </summary>
		public static readonly CharColumn CODEABBREVIATION = 
			DatabaseColumn.Create<CharColumn>("codeabbreviation", _tableDef); 
		/// <summary>
		/// Column 'codedefinition'.
		/// </summary>
		public static readonly CharColumn CODEDEFINITION = 
			DatabaseColumn.Create<CharColumn>("codedefinition", _tableDef); 
		/// <summary>
		/// All columns in a list.
		/// </summary>	
		public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{CODEITEMNUM,CLAIMITEMNUM,CLMDETAILITEMNUM,CODETYPE,CODEABBREVIATION,CODEDEFINITION});

	 }
	
	/// <summary>
	///	Static class that defines the names of the columns in this object's table.
	/// </summary>
	public static class ColumnNames
	{ 	
		/// <summary>
		/// String that defines the name of Column 'codeitemnum'.
		/// </summary>		
		public const string CODEITEMNUM = "codeitemnum";
		/// <summary>
		/// String that defines the name of Column 'claimitemnum'.
		/// </summary>		
		public const string CLAIMITEMNUM = "claimitemnum";
		/// <summary>
		/// String that defines the name of Column 'clmdetailitemnum'.
		/// </summary>		
		public const string CLMDETAILITEMNUM = "clmdetailitemnum";
		/// <summary>
		/// String that defines the name of Column 'codetype'.
		/// </summary>		
		public const string CODETYPE = "codetype";
		/// <summary>
		/// String that defines the name of Column 'codeabbreviation'.
		/// </summary>		
		public const string CODEABBREVIATION = "codeabbreviation";
		/// <summary>
		/// String that defines the name of Column 'codedefinition'.
		/// </summary>		
		public const string CODEDEFINITION = "codedefinition";
	}
	#endregion
	
	#region Table Definition Factory Method

	/// <summary>
	/// The shared definition stays out of serialized instances and is rebuilt by the type
	/// initializer in each process. The Columns fields below read _tableDef; Columns is a separate
	/// nested type, so its first use runs this class's initializer before any column is created
	/// from the definition.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef(); 
	/// <summary>
	/// Builds the column and index metadata for 'rcmcapturecodes' in the 'dranerel' schema. The indexes
	/// below pick columns by their position in this array, so reordering, inserting or removing an
	/// entry changes which column each index covers.
	/// </summary>
	internal static TableDefinition initTableDef()
	 {
		// Create column definitions
		ColumnDefinition[] columns = new ColumnDefinition[]
		{
			#region codeitemnum
			new ColumnDefinition(ColumnNames.CODEITEMNUM, DataType.Number)
			{
				// Property must match the name of the backing field declared under Object Fields,
				// so renaming a field means changing this string as well. Only this column is
				// primary, and only it carries a nonzero MaxNumKey, which ties it to key
				// generation in SetMaxnumKey.
				Property = "_codeitemnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 1084
			}
			#endregion

			#region claimitemnum
			,new ColumnDefinition(ColumnNames.CLAIMITEMNUM, DataType.Number)
			{
				Property = "_claimitemnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion

			#region clmdetailitemnum
			,new ColumnDefinition(ColumnNames.CLMDETAILITEMNUM, DataType.Number)
			{
				Property = "_clmdetailitemnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion

			#region codetype
			,new ColumnDefinition(ColumnNames.CODETYPE, DataType.Number)
			{
				Property = "_codetype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion

			#region codeabbreviation
			,new ColumnDefinition(ColumnNames.CODEABBREVIATION, DataType.Char, 15)
			{
				Property = "_codeabbreviation",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion

			#region codedefinition
			,new ColumnDefinition(ColumnNames.CODEDEFINITION, DataType.Char, 255)
			{
				Property = "_codedefinition",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion
		};

		// Create index definitions
		IndexDefinition[] indexes = new IndexDefinition[]
		{
			  new IndexDefinition("rcmcapturecodes1", new ColumnDefinition[]{columns[0]}, DbSpace.Current){ IsUnique = true},
			  new IndexDefinition("rcmcapturecodes2", new ColumnDefinition[]{columns[1]}, DbSpace.Current),
			  new IndexDefinition("rcmcapturecodes3", new ColumnDefinition[]{columns[2]}, DbSpace.Current)
		};

		// Create and return the resulting table definition
		// Index 1 is unique on codeitemnum (columns[0]). Indexes 2 and 3 are non-unique on
		// claimitemnum (columns[1]) and clmdetailitemnum (columns[2]). The other columns have no
		// index here.
		return new TableDefinition("rcmcapturecodes", columns, indexes, DbSpace.Current, typeof(rcmcapturecodes), /*schema*/"dranerel");
	 }	
	#endregion


	#region Object Properties
	#region codeitemnum
	/// <summary>
	/// Gets or sets the 'codeitemnum' column value.
	/// </summary>
	/// <value>The 'codeitemnum' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public long codeitemnum 
	{
		get { return _codeitemnum; }
		set 
		{
			// A change is recorded only when the new value differs from the current one; setting
			// the same key again does nothing. Zero is read by SetMaxnumKey as "no key yet".
			this.setFieldIfDifferent(ref _codeitemnum, value, ColumnNames.CODEITEMNUM);
		}
	}
	#endregion

	#region claimitemnum
	/// <summary>
	/// Gets or sets the 'claimitemnum' column value.
	/// </summary>
	/// <value>The 'claimitemnum' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public long claimitemnum 
	{
		get { return _claimitemnum; }
		set 
		{
			this.setFieldIfDifferent(ref _claimitemnum, value, ColumnNames.CLAIMITEMNUM);
		}
	}
	#endregion

	#region clmdetailitemnum
	/// <summary>
	/// Gets or sets the 'clmdetailitemnum' column value.
	/// </summary>
	/// <value>The 'clmdetailitemnum' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public long clmdetailitemnum 
	{
		get { return _clmdetailitemnum; }
		set 
		{
			this.setFieldIfDifferent(ref _clmdetailitemnum, value, ColumnNames.CLMDETAILITEMNUM);
		}
	}
	#endregion

	#region codetype
	/// <summary>
	/// Gets or sets the 'codetype' column value.
	/// </summary>
	/// <value>The 'codetype' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public long codetype 
	{
		get { return _codetype; }
		set 
		{
			this.setFieldIfDifferent(ref _codetype, value, ColumnNames.CODETYPE);
		}
	}
	#endregion

	#region codeabbreviation
	/// <summary>
	/// Gets or sets the 'codeabbreviation' column value.
	/// </summary>
	/// <value>The 'codeabbreviation' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public string codeabbreviation 
	{
		get { return _codeabbreviation; }
		set 
		{
			// The column is declared as Char with length 15, so a longer abbreviation does not fit
			// the column as defined.
			this.setFieldIfDifferent(ref _codeabbreviation, value, ColumnNames.CODEABBREVIATION);
		}
	}
	#endregion

	#region codedefinition
	/// <summary>
	/// Gets or sets the 'codedefinition' column value.
	/// </summary>
	/// <value>The 'codedefinition' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public string codedefinition 
	{
		get { return _codedefinition; }
		set 
		{
			// The column is declared as Char with length 255.
			this.setFieldIfDifferent(ref _codedefinition, value, ColumnNames.CODEDEFINITION);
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
			// Filled lazily from the class name, which is the same as the table name given to the
			// definition. If two threads race here, both write the same string.
			if(null==_tableName) _tableName = typeof(rcmcapturecodes).Name;
			return _tableName;
		}
	}
	#endregion

	#endregion


	#region Object Fields

	private long _codeitemnum; 
	private long _claimitemnum; 
	private long _clmdetailitemnum; 
	private long _codetype; 
	/// <summary>
	/// Both string fields start at the library's default string rather than null, so a new,
	/// unmapped instance never returns null from these getters.
	/// </summary>
	private string _codeabbreviation = Common.Default.ONBASE_DEFAULT_STRING; 
	private string _codedefinition = Common.Default.ONBASE_DEFAULT_STRING; 
	#endregion


	#region Initialization

	/// <summary>
	/// Initializes the columns for this table.
	/// </summary>
	/// <param name="builder">The column builder.</param>
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		// The map action binds each backing field by reference to its column. Every column in
		// Columns.All has an entry here; a new column needs a field, a property, a column
		// definition and a line here.
		builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
		{
			objectMapper.MapColumn(ref _codeitemnum, Columns.CODEITEMNUM);  
			objectMapper.MapColumn(ref _claimitemnum, Columns.CLAIMITEMNUM);  
			objectMapper.MapColumn(ref _clmdetailitemnum, Columns.CLMDETAILITEMNUM);  
			objectMapper.MapColumn(ref _codetype, Columns.CODETYPE);  
			objectMapper.MapColumn(ref _codeabbreviation, Columns.CODEABBREVIATION);  
			objectMapper.MapColumn(ref _codedefinition, Columns.CODEDEFINITION);  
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
	   // Zero means unassigned: a key already set by the caller or loaded from the database is
	   // kept, and only a zero key gets a new one. For example, an instance with codeitemnum 0
	   // gets a generated key, while one with 42 stays 42.
	   if(this.codeitemnum == 0)
		{
		    // The key comes from the legacy key generator for CodeItemNum in the given data
		    // source, not from the database, because the column is declared with IsIdentity false.
            this.codeitemnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.CodeItemNum);
		}
    }
	/// <summary>
	/// If false, this DataObject uses <see cref="SetMaxnumKey"/> to assign key values.
	/// </summary>
	public override bool UseNonStandardKeyGeneration { get { return false; } }

	#endregion

	#endregion


	#region Ctor
	/// <summary>
	/// Create a new <see cref='rcmcapturecodes'/> instance that is not associated with a database.
	/// </summary>
	public rcmcapturecodes ()
	{
	}

	#endregion


}
}
