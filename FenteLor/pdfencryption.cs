/*
 * Maps a four-column table holding pdfownerpassword, flags, initvectordata and cryptotype onto a
 * serializable data object. A static TableDefinition from initTableDef sets each column's type and
 * size and is the object every Columns handle is created against. Setters pass changes to
 * setFieldIfDifferent by column name, and InitializeColumns binds each private field by reference
 * to its column. The definitions, the handles, the name constants and the mapping list must
 * therefore change together.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{   //start class 

   [Serializable]
   public sealed class pdfencryption : Meldanix.Data.DataObject //start class pdfencryption
   {   

	#region Class Members

	/// <summary>
	/// Both string fields start at the shared default string constant, and the two long fields
	/// start at 0 until assigned.
	/// </summary>
	private string _pdfownerpassword = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
	private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING;
		private long _cryptotype;
	#endregion

	#region Public Interface

	public pdfencryption() //pdfencryption
	{
	}

	/// <summary>
	/// Built once during static initialization and shared by all instances; NonSerialized keeps it
	/// out of any serialized instance.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}
	
    /// <summary>
    /// Reading _tableDef here triggers the outer class's static initialization first, so each
    /// handle is created against a built definition; each name literal must match its ColumnNames
    /// constant.
    /// </summary>
    public static class Columns //start colclass
    {
        public static readonly CharColumn PDFOWNERPASSWORD = DatabaseColumn.Create<CharColumn>("pdfownerpassword", _tableDef);

        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

        public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);

        public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);

        /// <exclude/>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
			PDFOWNERPASSWORD, 
			FLAGS, 
			INITVECTORDATA, 
			CRYPTOTYPE			});
    } //end colclass

    public static class ColumnNames //start colnameclass
    {
        public const string PDFOWNERPASSWORD = "pdfownerpassword";

        public const string FLAGS = "flags";

        public const string INITVECTORDATA = "initvectordata";

        public const string CRYPTOTYPE = "cryptotype";

    } //end colnameclass

    #endregion //Public Interface

    #region Public Properties

	
	#region pdfownerpassword
	
	/// <summary>
	/// Readable/Writeable public property 'pdfownerpassword'.
	/// </summary>
	public string pdfownerpassword
	{
		set 
		{
			
			// As in every setter here, the field goes by reference to setFieldIfDifferent along
			// with the column name, which must match the schema's column name.
			setFieldIfDifferent<string>(ref _pdfownerpassword, value, "pdfownerpassword");
		}
		get 
		{
			return _pdfownerpassword;
		} //end get
	} 
	#endregion

	
	#region flags
	
	/// <summary>
	/// Readable/Writeable public property 'flags'.
	/// </summary>
	public long flags
	{
		set 
		{
			
			setFieldIfDifferent<long>(ref _flags, value, "flags");
		}
		get 
		{
			return _flags;
		} //end get
	} 
	#endregion

	
	#region initvectordata
	
	/// <summary>
	/// Readable/Writeable public property 'initvectordata'.
	/// </summary>
	public string initvectordata
	{
		set 
		{
			
			setFieldIfDifferent<string>(ref _initvectordata, value, "initvectordata");
		}
		get 
		{
			return _initvectordata;
		} //end get
	} 
	#endregion

	
	#region cryptotype
	
	/// <summary>
	/// Readable/Writeable public property 'cryptotype'.
	/// </summary>
	public long cryptotype
	{
		set 
		{
			
			setFieldIfDifferent<long>(ref _cryptotype, value, "cryptotype");
		}
		get 
		{
			return _cryptotype;
		} //end get
	} 
	#endregion

	private static string _tableName;
	public static string TableName
	{
		get
		{
			// Computed from the runtime type name on first read and then cached, so it yields
			// "pdfencryption", matching the name given to the TableDefinition.
			if (_tableName == null)
			{
				_tableName = typeof(pdfencryption).Name;
			}
			return _tableName;
		}
	}

    #endregion //Public Properties

	#region Methods
	
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{

builder.SetMapAction((objectMapper)  =>
{
								// The four fields are mapped in schema order; a field missing here
								// would not be filled from or written to its column through this
								// callback.
								objectMapper.MapColumn(ref _pdfownerpassword ,pdfencryption.Columns.PDFOWNERPASSWORD);
								objectMapper.MapColumn(ref _flags ,pdfencryption.Columns.FLAGS);
								objectMapper.MapColumn(ref _initvectordata ,pdfencryption.Columns.INITVECTORDATA);
								objectMapper.MapColumn(ref _cryptotype ,pdfencryption.Columns.CRYPTOTYPE);
	});
	}

	/// <exclude/>
	public override void SetMaxnumKey(string dataSourceName)
	{
		// not implemented for this type
	}

	/// <exclude/>
	public override bool UseNonStandardKeyGeneration 
	{ 
		get { return false; } 
	} 
        
        internal static TableDefinition initTableDef()
        {
			// Both string columns are 255-character CHAR columns; each Property string must equal
			// its private field's name exactly.
			var columns = new ColumnDefinition[] {
				new ColumnDefinition(ColumnNames.PDFOWNERPASSWORD, DataType.CHAR, 255) { Property = "_pdfownerpassword", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.FLAGS, DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.INITVECTORDATA, DataType.CHAR, 255) { Property = "_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.CRYPTOTYPE, DataType.INTEGER) { Property = "_cryptotype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			// No index is defined and no column is marked primary, so this schema declares no key;
			// SetMaxnumKey is also empty.
			var indexes = new IndexDefinition[] {};

            // Uses DbSpace.Table, while pdfsettings has the same four-column layout but
            // DbSpace.Config, so the two classes are not interchangeable.
            return new TableDefinition(nameof(pdfencryption), columns, indexes, DbSpace.Table, typeof(pdfencryption), "dranerel");
        }
	#endregion
    }   //end class
}   // end namespace
