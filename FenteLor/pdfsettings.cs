/*
 * Maps a four-column table holding pdfnetlicensekey, flags, initvectordata and cryptotype onto a
 * serializable data object. The layout matches pdfencryption except for the first column and the
 * DbSpace.Config placement. A static TableDefinition from initTableDef is the object every Columns
 * handle is created against. Setters pass changes to setFieldIfDifferent by column name, and
 * InitializeColumns binds each field by reference, so schema, handles, names and mapping must
 * change together.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{   //start class 

   [Serializable]
   public sealed class pdfsettings : Meldanix.Data.DataObject //start class pdfsettings
   {   

	#region Class Members

	/// <summary>
	/// Both string fields start at the shared default string constant, and the two long fields
	/// start at 0 until assigned.
	/// </summary>
	private string _pdfnetlicensekey = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
	private string _initvectordata = Common.Default.ONBASE_DEFAULT_STRING;
		private long _cryptotype;
	#endregion

	#region Public Interface

	public pdfsettings() //pdfsettings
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
    /// handle sees a built definition; the name literals must match the ColumnNames constants.
    /// </summary>
    public static class Columns //start colclass
    {
        public static readonly CharColumn PDFNETLICENSEKEY = DatabaseColumn.Create<CharColumn>("pdfnetlicensekey", _tableDef);

        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

        public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);

        public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);

        /// <exclude/>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
			PDFNETLICENSEKEY, 
			FLAGS, 
			INITVECTORDATA, 
			CRYPTOTYPE			});
    } //end colclass

    public static class ColumnNames //start colnameclass
    {
        public const string PDFNETLICENSEKEY = "pdfnetlicensekey";

        public const string FLAGS = "flags";

        public const string INITVECTORDATA = "initvectordata";

        public const string CRYPTOTYPE = "cryptotype";

    } //end colnameclass

    #endregion //Public Interface

    #region Public Properties

	
	#region pdfnetlicensekey
	
	/// <summary>
	/// Readable/Writeable public property 'pdfnetlicensekey'.
	/// </summary>
	public string pdfnetlicensekey
	{
		set 
		{
			
			// The field goes by reference to setFieldIfDifferent with its column name, the same
			// pattern every setter in this class uses.
			setFieldIfDifferent<string>(ref _pdfnetlicensekey, value, "pdfnetlicensekey");
		}
		get 
		{
			return _pdfnetlicensekey;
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
			// Computed from the runtime type name on first read and cached, so it yields
			// "pdfsettings", matching the name given to the TableDefinition.
			if (_tableName == null)
			{
				_tableName = typeof(pdfsettings).Name;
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
								// All four fields are mapped in schema order; dropping one here
								// would stop this callback from filling or writing that column.
								objectMapper.MapColumn(ref _pdfnetlicensekey ,pdfsettings.Columns.PDFNETLICENSEKEY);
								objectMapper.MapColumn(ref _flags ,pdfsettings.Columns.FLAGS);
								objectMapper.MapColumn(ref _initvectordata ,pdfsettings.Columns.INITVECTORDATA);
								objectMapper.MapColumn(ref _cryptotype ,pdfsettings.Columns.CRYPTOTYPE);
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
				new ColumnDefinition(ColumnNames.PDFNETLICENSEKEY, DataType.CHAR, 255) { Property = "_pdfnetlicensekey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.FLAGS, DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.INITVECTORDATA, DataType.CHAR, 255) { Property = "_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.CRYPTOTYPE, DataType.INTEGER) { Property = "_cryptotype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

			// No index is defined and no column is marked primary, so this schema declares no key,
			// and SetMaxnumKey stays empty.
			var indexes = new IndexDefinition[] {};

            // DbSpace.Config is the one schema difference from pdfencryption, which otherwise
            // builds the same four columns in DbSpace.Table.
            return new TableDefinition(nameof(pdfsettings), columns, indexes, DbSpace.Config, typeof(pdfsettings), "dranerel");
        }
	#endregion
    }   //end class
}   // end namespace
