using System;
using System.Collections.Generic;
using System.Data.Common;
using Meldanix.ADCU;
using Meldanix.Data;

namespace FenteLor
{
/// <summary>
/// An auto-generated object class that represents records in the table 'rcmcaptureeob'.
/// </summary>
[Serializable]
public sealed class rcmcaptureeob : DataObject
{
	#region Table Definition

	/// <summary>
	/// Returns the static object 'table definition instance' of the class 'rcmcaptureeob'.
	/// </summary>
	/// <returns>
	/// The object of type 'TableDefinition' that represents the table 'rcmcaptureeob'.
	/// </returns>
	/// <remarks>
	/// A TableDefinition object contains metadata about a given table.
	/// It defines the columns and indexes and also describes the partition space for the table.
	/// </remarks>
	protected internal override TableDefinition GetTableDefinition()
	{
		// Returns the one shared definition built once by the static initializer below.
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
		/// Column 'rcmcaptureeobnum'.
		/// </summary>
		public static readonly IntegerColumn RCMCAPTUREEOBNUM = 
			DatabaseColumn.Create<IntegerColumn>("rcmcaptureeobnum", _tableDef); 
		/// <summary>
		/// Column 'payoritemnum'.
		/// </summary>
		public static readonly IntegerColumn PAYORITEMNUM = 
			DatabaseColumn.Create<IntegerColumn>("payoritemnum", _tableDef); 
		/// <summary>
		/// Column 'batchnum'.
		/// </summary>
		public static readonly IntegerColumn BATCHNUM = 
			DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef); 
		/// <summary>
		/// Column 'itemnum'.
		/// </summary>
		public static readonly IntegerColumn ITEMNUM = 
			DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef); 
		/// <summary>
		/// Column 'itempagenum'.
		/// </summary>
		public static readonly IntegerColumn ITEMPAGENUM = 
			DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef); 
		/// <summary>
		/// Column 'eobpagecount'.
		/// </summary>
		public static readonly IntegerColumn EOBPAGECOUNT = 
			DatabaseColumn.Create<IntegerColumn>("eobpagecount", _tableDef); 
		/// <summary>
		/// Column 'originalitemnum'.
		/// </summary>
		public static readonly IntegerColumn ORIGINALITEMNUM = 
			DatabaseColumn.Create<IntegerColumn>("originalitemnum", _tableDef); 
		/// <summary>
		/// Column 'originalpagenum'.
		/// </summary>
		public static readonly IntegerColumn ORIGINALPAGENUM = 
			DatabaseColumn.Create<IntegerColumn>("originalpagenum", _tableDef); 
		/// <summary>
		/// Column 'checkamount'.
		/// </summary>
		public static readonly CurrencyColumn CHECKAMOUNT = 
			DatabaseColumn.Create<CurrencyColumn>("checkamount", _tableDef); 
		/// <summary>
		/// Column 'checkdate'.
		/// </summary>
		public static readonly DateTimeColumn CHECKDATE = 
			DatabaseColumn.Create<DateTimeColumn>("checkdate", _tableDef); 
		/// <summary>
		/// Column 'checknumber'.
		/// </summary>
		public static readonly CharColumn CHECKNUMBER = 
			DatabaseColumn.Create<CharColumn>("checknumber", _tableDef); 
		/// <summary>
		/// Column 'billdate'.
		/// </summary>
		public static readonly DateTimeColumn BILLDATE = 
			DatabaseColumn.Create<DateTimeColumn>("billdate", _tableDef); 
		/// <summary>
		/// Column 'eobcreateddate'.
		/// </summary>
		public static readonly DateTimeColumn EOBCREATEDDATE = 
			DatabaseColumn.Create<DateTimeColumn>("eobcreateddate", _tableDef); 
		/// <summary>
		/// All columns in a list.
		/// </summary>	
		public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{RCMCAPTUREEOBNUM,PAYORITEMNUM,BATCHNUM,ITEMNUM,ITEMPAGENUM,EOBPAGECOUNT,ORIGINALITEMNUM,ORIGINALPAGENUM,CHECKAMOUNT,CHECKDATE,CHECKNUMBER,BILLDATE,EOBCREATEDDATE});

	 }
	
	/// <summary>
	///	Static class that defines the names of the columns in this object's table.
	/// </summary>
	public static class ColumnNames
	{ 	
		/// <summary>
		/// String that defines the name of Column 'rcmcaptureeobnum'.
		/// </summary>		
		public const string RCMCAPTUREEOBNUM = "rcmcaptureeobnum";
		/// <summary>
		/// String that defines the name of Column 'payoritemnum'.
		/// </summary>		
		public const string PAYORITEMNUM = "payoritemnum";
		/// <summary>
		/// String that defines the name of Column 'batchnum'.
		/// </summary>		
		public const string BATCHNUM = "batchnum";
		/// <summary>
		/// String that defines the name of Column 'itemnum'.
		/// </summary>		
		public const string ITEMNUM = "itemnum";
		/// <summary>
		/// String that defines the name of Column 'itempagenum'.
		/// </summary>		
		public const string ITEMPAGENUM = "itempagenum";
		/// <summary>
		/// String that defines the name of Column 'eobpagecount'.
		/// </summary>		
		public const string EOBPAGECOUNT = "eobpagecount";
		/// <summary>
		/// String that defines the name of Column 'originalitemnum'.
		/// </summary>		
		public const string ORIGINALITEMNUM = "originalitemnum";
		/// <summary>
		/// String that defines the name of Column 'originalpagenum'.
		/// </summary>		
		public const string ORIGINALPAGENUM = "originalpagenum";
		/// <summary>
		/// String that defines the name of Column 'checkamount'.
		/// </summary>		
		public const string CHECKAMOUNT = "checkamount";
		/// <summary>
		/// String that defines the name of Column 'checkdate'.
		/// </summary>		
		public const string CHECKDATE = "checkdate";
		/// <summary>
		/// String that defines the name of Column 'checknumber'.
		/// </summary>		
		public const string CHECKNUMBER = "checknumber";
		/// <summary>
		/// String that defines the name of Column 'billdate'.
		/// </summary>		
		public const string BILLDATE = "billdate";
		/// <summary>
		/// String that defines the name of Column 'eobcreateddate'.
		/// </summary>		
		public const string EOBCREATEDDATE = "eobcreateddate";
	}
	#endregion
	
	#region Table Definition Factory Method

	/// <summary>
	/// The definition is left out of serialization and rebuilt per process by the type initializer.
	/// The Columns fields read _tableDef, and reading it from the nested type runs this class's
	/// initializer first.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef(); 
	/// <summary>
	/// Builds the metadata for 'rcmcaptureeob' in the 'dranerel' schema. The indexes pick columns by
	/// position in this array, so the order of entries must be kept in step with the index list
	/// below.
	/// </summary>
	internal static TableDefinition initTableDef()
	 {
		// Create column definitions
		ColumnDefinition[] columns = new ColumnDefinition[]
		{
			#region rcmcaptureeobnum
			new ColumnDefinition(ColumnNames.RCMCAPTUREEOBNUM, DataType.Number)
			{
				// Property must equal the name of the backing field. This is the only primary
				// column and the only one with a nonzero MaxNumKey; SetMaxnumKey fills it.
				Property = "_rcmcaptureeobnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 1103
			}
			#endregion

			#region payoritemnum
			,new ColumnDefinition(ColumnNames.PAYORITEMNUM, DataType.Number)
			{
				Property = "_payoritemnum",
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

			#region itemnum
			,new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Number)
			{
				Property = "_itemnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion

			#region itempagenum
			,new ColumnDefinition(ColumnNames.ITEMPAGENUM, DataType.Number)
			{
				Property = "_itempagenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion

			#region eobpagecount
			,new ColumnDefinition(ColumnNames.EOBPAGECOUNT, DataType.Number)
			{
				Property = "_eobpagecount",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion

			#region originalitemnum
			,new ColumnDefinition(ColumnNames.ORIGINALITEMNUM, DataType.Number)
			{
				Property = "_originalitemnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion

			#region originalpagenum
			,new ColumnDefinition(ColumnNames.ORIGINALPAGENUM, DataType.Number)
			{
				Property = "_originalpagenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion

			#region checkamount
			,new ColumnDefinition(ColumnNames.CHECKAMOUNT, DataType.Currency)
			{
				Property = "_checkamount",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion

			#region checkdate
			,new ColumnDefinition(ColumnNames.CHECKDATE, DataType.DateTime)
			{
				Property = "_checkdate",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion

			#region checknumber
			,new ColumnDefinition(ColumnNames.CHECKNUMBER, DataType.Char, 50)
			{
				Property = "_checknumber",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion

			#region billdate
			,new ColumnDefinition(ColumnNames.BILLDATE, DataType.DateTime)
			{
				Property = "_billdate",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion

			#region eobcreateddate
			,new ColumnDefinition(ColumnNames.EOBCREATEDDATE, DataType.DateTime)
			{
				Property = "_eobcreateddate",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			}
			#endregion
		};

		// Create index definitions
		IndexDefinition[] indexes = new IndexDefinition[]
		{
			  new IndexDefinition("rcmcaptureeob1", new ColumnDefinition[]{columns[0]}, DbSpace.Current){ IsUnique = true},
			  new IndexDefinition("rcmcaptureeob2", new ColumnDefinition[]{columns[2]}, DbSpace.Current),
			  new IndexDefinition("rcmcaptureeob3", new ColumnDefinition[]{columns[3]}, DbSpace.Current)
		};

		// Create and return the resulting table definition
		// Index 1 is unique on rcmcaptureeobnum (columns[0]). Index 2 covers batchnum (columns[2])
		// and index 3 covers itemnum (columns[3]). payoritemnum (columns[1]) is skipped by
		// position, and the page, check and date columns have no index.
		return new TableDefinition("rcmcaptureeob", columns, indexes, DbSpace.Current, typeof(rcmcaptureeob), /*schema*/"dranerel");
	 }	
	#endregion


	#region Object Properties
	#region rcmcaptureeobnum
	/// <summary>
	/// Gets or sets the 'rcmcaptureeobnum' column value.
	/// </summary>
	/// <value>The 'rcmcaptureeobnum' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public long rcmcaptureeobnum 
	{
		get { return _rcmcaptureeobnum; }
		set 
		{
			// Zero is treated as "no key yet" by SetMaxnumKey. A change is recorded only when the
			// value differs from the current one.
			this.setFieldIfDifferent(ref _rcmcaptureeobnum, value, ColumnNames.RCMCAPTUREEOBNUM);
		}
	}
	#endregion

	#region payoritemnum
	/// <summary>
	/// Gets or sets the 'payoritemnum' column value.
	/// </summary>
	/// <value>The 'payoritemnum' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public long payoritemnum 
	{
		get { return _payoritemnum; }
		set 
		{
			this.setFieldIfDifferent(ref _payoritemnum, value, ColumnNames.PAYORITEMNUM);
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
			this.setFieldIfDifferent(ref _itemnum, value, ColumnNames.ITEMNUM);
		}
	}
	#endregion

	#region itempagenum
	/// <summary>
	/// Gets or sets the 'itempagenum' column value.
	/// </summary>
	/// <value>The 'itempagenum' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public long itempagenum 
	{
		get { return _itempagenum; }
		set 
		{
			this.setFieldIfDifferent(ref _itempagenum, value, ColumnNames.ITEMPAGENUM);
		}
	}
	#endregion

	#region eobpagecount
	/// <summary>
	/// Gets or sets the 'eobpagecount' column value.
	/// </summary>
	/// <value>The 'eobpagecount' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public long eobpagecount 
	{
		get { return _eobpagecount; }
		set 
		{
			this.setFieldIfDifferent(ref _eobpagecount, value, ColumnNames.EOBPAGECOUNT);
		}
	}
	#endregion

	#region originalitemnum
	/// <summary>
	/// Gets or sets the 'originalitemnum' column value.
	/// </summary>
	/// <value>The 'originalitemnum' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public long originalitemnum 
	{
		get { return _originalitemnum; }
		set 
		{
			this.setFieldIfDifferent(ref _originalitemnum, value, ColumnNames.ORIGINALITEMNUM);
		}
	}
	#endregion

	#region originalpagenum
	/// <summary>
	/// Gets or sets the 'originalpagenum' column value.
	/// </summary>
	/// <value>The 'originalpagenum' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public long originalpagenum 
	{
		get { return _originalpagenum; }
		set 
		{
			this.setFieldIfDifferent(ref _originalpagenum, value, ColumnNames.ORIGINALPAGENUM);
		}
	}
	#endregion

	#region checkamount
	/// <summary>
	/// Gets or sets the 'checkamount' column value.
	/// </summary>
	/// <value>The 'checkamount' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public decimal checkamount 
	{
		get { return _checkamount; }
		set 
		{
			// Declared as a Currency column and held as decimal. A new instance starts at 0
			// because the field has no initializer.
			this.setFieldIfDifferent(ref _checkamount, value, ColumnNames.CHECKAMOUNT);
		}
	}
	#endregion

	#region checkdate
	/// <summary>
	/// Gets or sets the 'checkdate' column value.
	/// </summary>
	/// <value>The 'checkdate' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public DateTime checkdate 
	{
		get { return _checkdate; }
		set 
		{
			// A new instance starts at the library's default DateTime rather than
			// DateTime.MinValue, as do billdate and eobcreateddate.
			this.setFieldIfDifferent(ref _checkdate, value, ColumnNames.CHECKDATE);
		}
	}
	#endregion

	#region checknumber
	/// <summary>
	/// Gets or sets the 'checknumber' column value.
	/// </summary>
	/// <value>The 'checknumber' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public string checknumber 
	{
		get { return _checknumber; }
		set 
		{
			// The column is declared as Char with length 50.
			this.setFieldIfDifferent(ref _checknumber, value, ColumnNames.CHECKNUMBER);
		}
	}
	#endregion

	#region billdate
	/// <summary>
	/// Gets or sets the 'billdate' column value.
	/// </summary>
	/// <value>The 'billdate' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public DateTime billdate 
	{
		get { return _billdate; }
		set 
		{
			this.setFieldIfDifferent(ref _billdate, value, ColumnNames.BILLDATE);
		}
	}
	#endregion

	#region eobcreateddate
	/// <summary>
	/// Gets or sets the 'eobcreateddate' column value.
	/// </summary>
	/// <value>The 'eobcreateddate' column value.</value>
	/// <remarks>
	/// No description is available in the metadata repository.
	/// </remarks>
	public DateTime eobcreateddate 
	{
		get { return _eobcreateddate; }
		set 
		{
			this.setFieldIfDifferent(ref _eobcreateddate, value, ColumnNames.EOBCREATEDDATE);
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
			// Filled lazily from the class name, which matches the table name used in the
			// definition. A race only writes the same value twice.
			if(null==_tableName) _tableName = typeof(rcmcaptureeob).Name;
			return _tableName;
		}
	}
	#endregion

	#endregion


	#region Object Fields

	private long _rcmcaptureeobnum; 
	private long _payoritemnum; 
	private long _batchnum; 
	private long _itemnum; 
	private long _itempagenum; 
	private long _eobpagecount; 
	private long _originalitemnum; 
	private long _originalpagenum; 
	/// <summary>
	/// The long fields and checkamount start at zero. The three dates and checknumber start at the
	/// library defaults, so an unmapped instance never holds a null check number.
	/// </summary>
	private decimal _checkamount; 
	private DateTime _checkdate = Common.Default.ONBASE_DEFAULT_DATETIME; 
	private string _checknumber = Common.Default.ONBASE_DEFAULT_STRING; 
	private DateTime _billdate = Common.Default.ONBASE_DEFAULT_DATETIME; 
	private DateTime _eobcreateddate = Common.Default.ONBASE_DEFAULT_DATETIME; 
	#endregion


	#region Initialization

	/// <summary>
	/// Initializes the columns for this table.
	/// </summary>
	/// <param name="builder">The column builder.</param>
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		// Binds each backing field by reference to its column, one entry for each of the 13
		// columns in Columns.All. A new column needs a matching entry here.
		builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
		{
			objectMapper.MapColumn(ref _rcmcaptureeobnum, Columns.RCMCAPTUREEOBNUM);  
			objectMapper.MapColumn(ref _payoritemnum, Columns.PAYORITEMNUM);  
			objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);  
			objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);  
			objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);  
			objectMapper.MapColumn(ref _eobpagecount, Columns.EOBPAGECOUNT);  
			objectMapper.MapColumn(ref _originalitemnum, Columns.ORIGINALITEMNUM);  
			objectMapper.MapColumn(ref _originalpagenum, Columns.ORIGINALPAGENUM);  
			objectMapper.MapColumn(ref _checkamount, Columns.CHECKAMOUNT);  
			objectMapper.MapColumn(ref _checkdate, Columns.CHECKDATE);  
			objectMapper.MapColumn(ref _checknumber, Columns.CHECKNUMBER);  
			objectMapper.MapColumn(ref _billdate, Columns.BILLDATE);  
			objectMapper.MapColumn(ref _eobcreateddate, Columns.EOBCREATEDDATE);  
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
	   // A nonzero key, whether loaded or set by the caller, is left alone. Only zero triggers
	   // generation, so calling this twice on one instance assigns a key at most once.
	   if(this.rcmcaptureeobnum == 0)
		{
		    // Takes the next value from the legacy key generator for this data source; the column
		    // is not an identity column, so the database does not supply it.
            this.rcmcaptureeobnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementCaptureEobNum);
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
	/// Create a new <see cref='rcmcaptureeob'/> instance that is not associated with a database.
	/// </summary>
	public rcmcaptureeob ()
	{
	}

	#endregion


}
}
